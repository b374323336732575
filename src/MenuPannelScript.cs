using UnityEngine;
using System.Collections;
using System;
using System.Runtime.InteropServices;
using UnityEngine.UI;

[Guid("119E5EE8-77F6-43D2-9493-56B1DC88613E")]
//code for manu pannel that shows on first screen. shows social links and other things
public class MenuPannelScript : MonoBehaviour
{
    public Image soundImg;// "sound button image"
    private static Action<bool, string> bk;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame

    void Update()
    {
        // Escape quits only from the menu, when neither the selection panel nor the points panel
        // is active.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!UIManagerScript.instance.selectionPannel.activeSelf && !UIManagerScript.instance.pointsPannel.activeSelf)
            {
                Application.Quit();
            }
        }
    }

    //event for button click
    public void PlayButton()
    {
        UIManagerScript.instance.SetActivePannel(UIManagerScript.instance.selectionPannel);
    }
    //event for button click
    public void MillionTheGameButton()
    {
        Application.OpenURL(UIManagerScript.millionTheGameLink);
    }

    //event for button click
    public void MillionTheMovieButton()
    {
        Application.OpenURL(UIManagerScript.millionTheMovieLink);

    }
    //event for button click
    public void RemoveAdsButton()
    {
        // Purchaser reports the product id with the result, so ads are removed only when this
        // product succeeds, not when some other purchase does.
        Purchaser.instance.BuyConsumable(Purchaser.removeAdsConsumable, (bool sucess, string id) =>
        {
            if (sucess && id == Purchaser.removeAdsConsumable)
            {
                GameManagerScript.RemoveADs();
            }
        });
    }
    //event for button click
    public void GiftButton()
    {
        Application.OpenURL(UIManagerScript.TalbeRenLink);
    }
    //event for button click
    public void CreditButton()
    {
        Application.OpenURL(UIManagerScript.millionTheGameLink);
    }
    //event for button click
    public void LeadersBoardButton()
    {

    }
    //event for button click
    public void ArchievementsButton()
    {

    }
    //event for button click
    public void FaceBookButton()
    {

    }
    //event for button click
    public void TwitterButton()
    {

    }
    //event for button click
    public void MailButton()
    {
        GameManagerScript.ShareViaMail();
    }
    //event for button click
    public void SoundButton()
    {
        // The sprite below is read back from the saved audioStr value, not from isAudio.
        GameManagerScript.instance.isAudio = !GameManagerScript.instance.isAudio;
        UpdateSoundSprites();
    }
    //event for button click
    public void PurchaseButton()
    {
        UIManagerScript.instance.pointsPannel.GetComponent<PointsPannelScript>().Activate(PointsPannelScript.BackState.MENU);
    }

    void UpdateSoundSprites()
    {
        // A missing key defaults to 1, which picks soundSpriteSet[1]. Any other stored value picks
        // soundSpriteSet[0].
        if (!PlayerPrefs.HasKey(GameManagerScript.audioStr))
        {
            PlayerPrefs.SetInt(GameManagerScript.audioStr, 1);
        }

        soundImg.sprite = PlayerPrefs.GetInt(GameManagerScript.audioStr) == 1 ? UIManagerScript.instance.soundSpriteSet[1] : UIManagerScript.instance.soundSpriteSet[0];
    }


    IEnumerator UpdateSprtieAtStart()
    {
        // Poll each frame until UIManagerScript.instance is set, so enabling this panel early
        // doesn't dereference a null instance.
        while (UIManagerScript.instance == null)
        {
            yield return null;
        }
        if (!PlayerPrefs.HasKey(GameManagerScript.audioStr))
        {
            PlayerPrefs.SetInt(GameManagerScript.audioStr, 1);
        }

        soundImg.sprite = PlayerPrefs.GetInt(GameManagerScript.audioStr) == 1 ? UIManagerScript.instance.soundSpriteSet[1] : UIManagerScript.instance.soundSpriteSet[0];
    }

    void OnEnable()
    {
        StartCoroutine(UpdateSprtieAtStart());
    }
}
