using UnityEngine;
using System.Collections.Generic;
using ButtonSystem;

//code for reusing chips and level tiles instead of making new ones
public class ObjectPoolScript : MonoBehaviour
{
    public static ObjectPoolScript instance;//"instance of this script"
    public GameObject tilePref;//"prefab of level tile"
    private Dictionary<GameObject, List<IPoolObj>> freeLists = new Dictionary<GameObject, List<IPoolObj>>();//"returned objects by prefab"
    private Dictionary<IPoolObj, GameObject> prefOfObj = new Dictionary<IPoolObj, GameObject>();//"prefab each object was made from"
    private List<IPoolObj> tileList = new List<IPoolObj>();//"tiles handed to the level list"

    void Awake()
    {
        instance = this;
        // The tiles come back whenever the level list closes: by its Back or a level opened from it.
        SelectionUIPannelScript.OnDisableMe += ReturnTiles;
        LevelManager.LevelLoaded += ReturnTiles;
    }

    void OnDestroy()
    {
        SelectionUIPannelScript.OnDisableMe -= ReturnTiles;
        LevelManager.LevelLoaded -= ReturnTiles;
    }

    //chip of that colour, gray or not
    public IPoolObj GetGO(ChipsType type, bool isGray)
    {
        LevelManager lm = LevelManager.instance;
        ChipsGroup[] groups = { null, lm.blueGr, lm.ceruleanGr, lm.greenGr, lm.orangeGr, lm.pinkGr, lm.whiteGr, lm.yellowGr };
        return GetGO(isGray ? groups[(int)type].grayGO : groups[(int)type].go);
    }

    //level tile, the only IPoolUIObj
    public IPoolObj GetGO(System.Type type)
    {
        IPoolObj tile = GetGO(tilePref);
        tileList.Add(tile);
        return tile;
    }

    private IPoolObj GetGO(GameObject pref)
    {
        List<IPoolObj> free;
        IPoolObj obj;
        if (freeLists.TryGetValue(pref, out free) && free.Count > 0)
        {
            obj = free[free.Count - 1];
            free.RemoveAt(free.Count - 1);
            obj.gameObject.SetActive(true);
        }
        else
        {
            obj = Instantiate(pref).GetComponent<IPoolObj>();
            prefOfObj[obj] = pref;
        }
        // Comes as a new one would, whatever was changed while it was out.
        if (obj.collider != null)
        {
            obj.collider.enabled = true;
        }
        if (obj.spriteRender != null)
        {
            obj.spriteRender.color = Color.white;
        }
        return obj;
    }

    //sets it inactive under the pool, to be handed out again
    public void ReturnGO(IPoolObj obj)
    {
        obj.gameObject.SetActive(false);
        obj.transform.parent = transform;
        GameObject pref = prefOfObj[obj];
        if (!freeLists.ContainsKey(pref))
        {
            freeLists[pref] = new List<IPoolObj>();
        }
        freeLists[pref].Add(obj);
        tileList.Remove(obj);
    }

    private void ReturnTiles()
    {
        foreach (IPoolObj tile in tileList.ToArray())
        {
            tile.gameObject.GetComponent<LevelTileUI>().Reset();
            tile.DestroyPool();
        }
    }
}
