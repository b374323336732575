using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

//code for levelselction screen contains left and right button to select screen of level
public class SelectionPannelScript : MonoBehaviour
{
    public PopUpForUnlockPoints popUpForUnlockPoints; // "popUp that shows comming"
    [SerializeField]
    private Button nexBtn; // "right button refrence"
    [SerializeField]
    private Button previousBtn;// "left button reference"

    // Use this for initialization
    void Start()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so OnEnable, which runs before Start,
        // already shows 0 before this default is written.
        if (!PlayerPrefs.HasKey(LevelUIManager.unlockepointsStr))
        {
            PlayerPrefs.SetInt(LevelUIManager.unlockepointsStr, 0);
        }
    }


    private void OnEnable()
    {
        RefereshUnlockPoints();
        // Activating this object runs LevelUIManager.OnEnable, which rebuilds the level previews.
        // OnDisable hides it again.
        UIManagerScript.instance.levUIManagerGO.SetActive(true);
    }

    // Update is called once per frame

    void Update()
    {

    }

    public void PopUP(int points)
    {
        popUpForUnlockPoints.SetPointsAndActivate(points);
    }

    //events for left button and its called when its clicked
    public void LeftMovButton()
    {
        if (!TouchScriptForLevelUI.instance.IsInputEnable)
        {
            return;
        }
        // The button stays disabled until the move finishes and its callback re-enables it, so
        // repeated clicks can't queue extra moves.
        previousBtn.enabled = false;
        // MoveRight(false) moves the other way, which is left.
        TouchScriptForLevelUI.instance.MoveRight(false, () => { previousBtn.enabled = true;});
    }

    private void OnDisable()
    {
        if (UIManagerScript.instance.levUIManagerGO.activeSelf)
        {
            UIManagerScript.instance.levUIManagerGO.SetActive(false);
        }

    }
    //event for right button and ts called when its clicked
    public void RightMovButton()
    {
        if (!TouchScriptForLevelUI.instance.IsInputEnable)
        {
            return;
        }
        nexBtn.enabled = false;
        TouchScriptForLevelUI.instance.MoveRight(true, () => { nexBtn.enabled = true; });
    }


    public void BackButton()
    {
        UIManagerScript.instance.SetActivePannel(UIManagerScript.instance.menuPannel);

        // Same one-in-three interstitial chance as the points panel's back button.
        if (UnityEngine.Random.Range(0, 3) == 0)
        {
            AdmobController.instance.ShowInterstial();
        }
    }

    public void UnLockPointButton()
    {
        UIManagerScript.instance.pointsPannel.GetComponent<PointsPannelScript>().Activate(PointsPannelScript.BackState.LEVELS);
    }


    private void RefereshUnlockPoints()
    {
        int pointsToShow = PlayerPrefs.GetInt(LevelUIManager.unlockepointsStr);
        transform.GetComponentInChildren<ShowNumbers>().ShowNumber(pointsToShow);
    }


}
