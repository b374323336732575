using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

//code for screen that shows ui element for each level
public class LevelUIManager : MonoBehaviour
{
    public static string unlockedLevStr = "UNLOCKED";//"key name of unlocked level"
    public static string unlockepointsStr = "UNLOCKED_POINTS";//"key name for points"
    public static string playedLvStr = "PLAYEDLEV";//"key for palyed levels"

    public static LevelUIManager instance;//"instance of this script"
    public List<Sprite> numSpriteList;// "list of numbers"
    public int currentI;// "index of current ui that half of it is shown on screen"
    private List<int> currentLevList;//"list of index of level previews that are shown on screen"
    public Transform startUITrans;//"position of level preview with index zero"
    public GameObject uiHolderGO;//"game object that is parent of all level previews"
    public float moveNextIndDis = 20f;//"distance along x axis from one level prebiew to the next one "
    public bool isRefereshPos = true;//"should position of uiHolderGO be referesh before calling start"
    private bool isStart = true;//"shows script just have been be started"
    public GameObject uiParentPref;//"prefab of each preview level"
    public List<GameObject> uiGOList;//"list that contains every level preview of scene"
    public LayerMask chipLay;//"layer mask of chip that are in level preview"
    public LayerMask grayLay;//"layer mask of level grey objects that are in level preview"

    void Awake()
    {
        instance = this;
        // Level 1 is saved as unlocked on first run, so the key "UNLOCKED1" always exists and at
        // least one level can be played.
        if (!PlayerPrefs.HasKey(unlockedLevStr + 1))
        {
            PlayerPrefs.SetInt(unlockedLevStr + 1, 1);
        }
        isStart = false;

        for (int i = uiHolderGO.transform.childCount; i > 0; i--)
        {
            Destroy(uiHolderGO.transform.GetChild(0).gameObject);
        }

        currentLevList = new List<int>();
        uiGOList = new List<GameObject>();
        // Fill the list with 50 null slots, one per level index 0..49, so later code can write
        // uiGOList[i] directly instead of calling Add.
        for (int i = 0; i <= 49; i++)
        {
            uiGOList.Add(null);
        }
    }

    void Start()
    {
    }

    private void OnEnable()
    {
        RefereshLevUI();
    }

    public void RefereshLevUI()
    {
        currentLevList.Clear();

        // GetComponentsInChildren also returns the holder's own Transform, which is why the holder
        // is skipped below.
        Transform[] childGo = uiHolderGO.GetComponentsInChildren<Transform>();
        foreach (var item in childGo)
        {
            if (item != uiHolderGO.transform)
            {
                Destroy(item.gameObject);
            }
        }
        for (int i = 0; i <= 49; i++)
        {
            uiGOList[i] = null;
        }

        // isRefereshPos is set back to true at the end of every refresh, so keeping the current
        // index needs it set to false again before each refresh.
        if (isRefereshPos)
        {
            uiHolderGO.transform.position = startUITrans.position;
            StartCoroutine(SetForCurrentUI(0));
            TouchScriptForLevelUI.instance.currentIndex = 0;
        }
        else
        {
            StartCoroutine(SetForCurrentUI(currentI));
        }

        isRefereshPos = true;
    }

    public IEnumerator SetForCurrentUI(int no)
    {
        // Keep a window of five previews around index no, limited to 0..49. For example, no = 0
        // builds 0..2 and no = 10 builds 8..12.
        int minInd = no - 2;
        int maxInd = no + 2;
        currentI = no;
        //CHECKING EACH ELEMENT IF THEY SHOULD BE INSTAIATED OR REMOVED
        for (int i = minInd; i <= maxInd; i++)
        {
            if (i >= 0 && i <= 49 && !currentLevList.Contains(i))
            {

                GameObject instGO = Instantiate(uiParentPref);

                instGO.transform.parent = uiHolderGO.transform;

                // Offset along x is moveNextIndDis * i from the start position. With 20, index 3
                // sits 60 units to the right.
                instGO.transform.localPosition = (new Vector3(moveNextIndDis, 0, 0)) * i + startUITrans.localPosition;

                uiGOList[i] = instGO;

                instGO.GetComponentInChildren<IntistiateLev>().InstiateByI(i);

                currentLevList.Add(i);
            }
        }
        // Removal waits one frame, so the new and old previews exist together for that frame.
        yield return null;

        for (int i = 0; i < currentLevList.Count; i++)
        {
            if (minInd > currentLevList[i] || maxInd < currentLevList[i])
            {
                int removedInd = currentLevList[i];
                currentLevList.RemoveAt(i);
                // Step back because RemoveAt shifts the next entry into slot i.
                i--;

                DestroyUIChip(uiGOList[removedInd]);
                uiGOList[removedInd] = null;
            }
        }
        yield return null;
    }

    private void LevelLoaded()
    {

    }

    //    destroy those childs for ui that we don't need with destroy pool or simple destroy
    private void DestroyUIChip(GameObject go)
    {
        // Objects on layers 8 and 9 go back to the pool, all others are destroyed, and null
        // entries are skipped.
        IPoolObj[] childGOList = go.GetComponentInChildren<IntistiateLev>().childGOList;

        List<GameObject> toDestroy = new List<GameObject>();

        foreach (var poolObj in childGOList)
        {
            if (poolObj == null)
            {
                continue;
            }
            if ((poolObj.gameObject.layer) == 8 || (poolObj.gameObject.layer) == 9)
            {
                poolObj.DestroyPool();
            }
            else
            {
                toDestroy.Add(poolObj.gameObject);
            }


        }
        foreach (var item in toDestroy)
        {
            Destroy(item);
        }

        Destroy(go);
    }

    void Update()
    {
    }

    public Vector3 PosForIndex(int no)
    {
        // Uses the world position of startUITrans, while the previews are placed from its
        // localPosition. With 20, index 2 is 40 units along x.
        return (new Vector3(moveNextIndDis, 0, 0)) * no + startUITrans.position;
    }
}
