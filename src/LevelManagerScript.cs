using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

/// <summary>
/// Level manager class
/// </summary>
public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// Instace of level manager
    /// </summary>
    public static LevelManager instance;

    /// <summary>
    /// Level events manager
    /// </summary>
    public delegate void OneAction();
    public static OneAction LevelLoaded;//Level loaded event manager
  


    /// <summary>
    /// Different prefs
    /// </summary>
    public LevelDetails[] levelDetails;
    public ChipsGroup blueGr, ceruleanGr, greenGr, orangeGr, pinkGr, whiteGr, yellowGr;
    private float startLevTime;//Level started time
    public GameObject testParent;
    public GameObject basePref;
    private LevelHandler levelHandler;
    public Transform fieldPos;
    public Transform grayFieldTrans;



    public List<GameObject> chips3DList;//Main chip list
    public List<GameObject> grayChipsList;//Gray chips list
    private List<GameObject> misPlacmentGOList;//Misplaced chip list
    public int move;
    public GameObject testPerGO;
    public bool isEditMode;

    public bool isEditStartMode;
    public int currentLev;//Current level number
    public Vector3 current3DSize;
    public LevelDetails currentLevelDetails;


    // Use this for initialization
    void Awake()
    {
        instance = this;
        // Level 1 is always unlocked, so the first level stays playable even with no saved
        // progress.
        PlayerPrefs.SetInt(LevelUIManager.unlockedLevStr + 1, 1);
        }

    // Use this for initialization
    void Start()
    {
        levelHandler = LevelHandler.instance;
        chips3DList = new List<GameObject>();
        grayChipsList = new List<GameObject>();
        misPlacmentGOList = new List<GameObject>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            Rotate(currentLevelDetails, true);
        }
        if (Input.GetKeyDown(KeyCode.B))
        {
            Rotate(currentLevelDetails, false);
        }
    }

    /// <summary>
    /// Instiate the base chips for each player
    /// </summary>
    /// <param name="det">Details of level</param>
    /// <param name="parent">Parent of the field</param>
    public void InstiateBaseLayer(LevelDetails det, Transform parent) {
        for (int i = 0; i < det.fieldCol; i++)
        {
            for (int j = 0; j < det.fieldCol; j++)
            {
                // Base tiles use z = 0, the layer below the chips, which start at z = 1.
                Vector3 indexVec = new Vector3(i, j, 0);//Indec of base
                GameObject go = InstiateChipsByGameObj(basePref, det, indexVec, parent, false);//Tnstiate the base

                // Base tiles occupy the first fieldCol*fieldCol slots of chips3DList, so SetSize
                // must run first to size the list.
                ChangeValToList(go, indexVec, current3DSize, chips3DList);//Change value to list
            }
        }

    }

    /// <summary>
    /// Instiate the chips by the int array
    /// </summary>
    /// <param name="idArray">Int array</param>
    /// <param name="det">Detail for the field</param>
    /// <param name="fieldPos">Field postion</param>
    public void InstiateChipsByInt(Vector3 Size3D, int[] idArray,LevelDetails det, Transform fieldPos)
    {
        GameObject fieldGO = Object.Instantiate(det.pref, fieldPos.position, Quaternion.identity);//Instiate the particular field
        fieldGO.transform.parent = fieldPos;//Field is parent of the chip
        fieldGO.transform.localScale = Vector3.one;//Field should be in scale 1 if size changes , then the localscale sud be chnaged based on size
        // The first layer of slots belongs to the base, so array entry 0 maps to z = 1. With
        // fieldCol 3, limitStart is 9 and entry 0 lands at (0,0,1).
        int limitStart = det.fieldCol * det.fieldCol;//gets teh limit base layer
        // Base tiles must be placed before chips so CheckPlacmentAtStart finds each chip by its
        // slot.
        InstiateBaseLayer(currentLevelDetails, fieldGO.transform);//Instiate base layer

        for (int i = 0; i < idArray.Length; i++)
        {
            InstiateChips((ChipsType)idArray[i], det, GetIndex(i + limitStart, det), fieldGO.transform, ChipColorType.normal);//Initstiate instiate the chips on tha fiels

        }
    }

    //Instiate gray chips by int
    public void InstiateGrayChipsByInt(int[] idArray, LevelDetails det, Transform fieldPos)
    {
        GameObject fieldGO = Object.Instantiate(det.pref, fieldPos.position, Quaternion.identity);//Instiate the particular field
        fieldGO.transform.parent = fieldPos;//Field is parent of the chip
        fieldGO.transform.localScale = Vector3.one;//Field should be in scale 1 if size changes , then the localscale sud be chnaged based on size
        // The gray layout uses the same offset as the playable layout, so matching entries land in
        // matching slots.
        int limitStart = det.fieldCol * det.fieldCol;
        for (int i = 0; i < idArray.Length; i++)
        {
            InstiateChips((ChipsType)idArray[i], det, GetIndex(i + limitStart, det), fieldGO.transform, ChipColorType.gray);//Initstiate instiate the chips on tha fiels

        }
    }

    /// <summary>
    /// To instiate the chips for UI by array
    /// </summary>
    /// <param name="idArray">Int array</param>
    /// <param name="det">Detals of the field</param>
    /// <param name="fieldPos">Field position of the chip </param>
    /// <param name="ty">Type of the chip</param>
    /// <returns></returns>
    public IPoolObj[] InstiateChipsForUIByString(int[] idArray,LevelDetails det, Transform fieldPos, ChipColorType ty)
    {
        List<IPoolObj> goList = new List<IPoolObj>();
        GameObject fieldGO = Object.Instantiate(det.pref, fieldPos.position, Quaternion.identity);
        fieldGO.transform.parent = fieldPos;
        fieldGO.transform.localScale = Vector3.one;
        int limitStart = det.fieldCol * det.fieldCol;

        for (int i = 0; i < idArray.Length; i++)
        {
            goList.Add(InstiateChipsForUI((ChipsType)idArray[i], det, GetIndex(i + limitStart, det), fieldGO.transform, ty));

        }
        return goList.ToArray();
    }

    /// <summary>
    /// Index of the game object based on index
    /// </summary>
    /// <param name="i">A number</param>
    /// <param name="det">Dettails of the level</param>
    /// <returns></returns>
    public static Vector3 GetIndex(int i, LevelDetails det)
    {
        // fieldCol must be non-zero or this divides by zero.
        int z = i / (det.fieldCol * det.fieldCol);
        int j = i % (det.fieldCol * det.fieldCol);
        int x = j % det.fieldCol;
        int y = j / det.fieldCol;
        return new Vector3(x, y, z);
    }

    /// <summary>
    /// Instiate the chips based on type
    /// </summary>
    /// <param name="ty">Type of the chips</param>
    /// <param name="det">Details of the level</param>
    /// <param name="indexVec">INdex z position of the chip</param>
    /// <param name="parent">Parent of the chip</param>
    /// <param name="colorTy">Color type of the chip</param>
    /// <param name="ch3D">Chips 3d group</param>
    public void InstiateChips(ChipsType ty ,LevelDetails det, Vector3 indexVec , Transform parent , ChipColorType colorTy, GameObject[][][] ch3D =null  )
    {
        // Stays null for ChipsType.Null and unlisted values, and then no chip is created.
        GameObject goPref=null;// Game object referedce
        switch (ty)
        {
            case ChipsType.Null:
                break;
            case ChipsType.Blue:
                goPref = blueGr.go;
                break;
            case ChipsType.Cerulean:
                goPref = ceruleanGr.go;
                break;
            case ChipsType.Green:
                goPref = greenGr.go;
                break;
            case ChipsType.Orange:
                goPref = orangeGr.go;
                break;
            case ChipsType.Pink:
                goPref = pinkGr.go;
                break;
            case ChipsType.White:
                goPref = whiteGr.go;
                break;
            case ChipsType.Yellow:
                goPref = yellowGr.go;
                break;
        }

        if (colorTy == ChipColorType.gray)
        {

            if (goPref != null)//Pref not equal to zero
            {
                // Chips are taken from the object pool, not instantiated, so they have to be
                // returned to the pool rather than destroyed.
                IPoolObj go = InstiateChipsByType(ty, det, indexVec, parent, true);
                ChangeValToList(go.gameObject, indexVec, current3DSize, grayChipsList);//Add to gray chips list
                Collider2D collider = go.collider;
                if (collider != null)
                {
                    // Gray chips only show the target, so their colliders are switched off and
                    // they cannot be picked.
                    collider.enabled = false;
                }

            }
        }
        else if (colorTy == ChipColorType.normal)
        {

            if (goPref != null)//Pref not equal to zero
            {
                IPoolObj go = InstiateChipsByType(ty, det, indexVec, parent, true);
                ChangeValToList(go.gameObject, indexVec, current3DSize, chips3DList);//Add to main chips list

                // Checks whether the prefab is tagged "FieldChip", not the pooled instance.
                if (goPref.tag != "FieldChip")
                {
                    // Compares with the gray layout, which must already be loaded; LoadLevel
                    // spawns the gray chips first for this reason.
                    CheckPlacmentAtStart(go.gameObject, currentLevelDetails);//Check placment at start
                }
            }
        }

    }

    //Instiate chips for UI
    public IPoolObj InstiateChipsForUI(ChipsType ty, LevelDetails det, Vector3 indexVec,Transform parent, ChipColorType colorTy, GameObject[][][] ch3D = null)
    {
        if (ty != ChipsType.Null)
        {
            IPoolObj go = null;//GameObject referedce
            if (colorTy == ChipColorType.gray)
            {
                // Returns null if the pool has nothing for this type, and then the caller gets
                // null back.
                go = InstiateChipsByGameObjForUI(ty, det, indexVec, parent, true);
                if (go == null)
                {
                    return null;
                }
                 Collider2D collider = go.collider;
                if (collider != null)
                {
                    collider.enabled = false;
                }
                
            }
            else if (colorTy == ChipColorType.normal)
            {
                go = InstiateChipsByGameObjForUI(ty, det, indexVec, parent, false);
                if (go == null)
                {
                    return null;
                }
                Collider2D collider = go.collider;
                if (collider != null)
                {
                    collider.enabled = false;
                }

            }
            return go;
        }
        return null;
       
    }

    /// <summary>
    /// Instiate the chips by game object
    /// </summary>
    /// <param name="pref">Prefeb of the chip</param>
    /// <param name="det">Level Detail</param>
    /// <param name="indexVec">Index Vector of the chip</param>
    /// <param name="parent">Parent of the chip</param>
    /// <param name="isChip">IS chip or not</param>
    /// <returns></returns>
   public static GameObject InstiateChipsByGameObj(GameObject pref , LevelDetails det, Vector3 indexVec, Transform parent , bool isChip)
    {
        GameObject go = null;//Grom object referedce
        if (isChip)
        {
            // Layer 1 sits at startPoint, so z - 1 lifts chips on higher layers by moveUp for each
            // layer.
            Vector3 chipPos = det.startPoint + indexVec.x * det.moveRight + indexVec.y * det.moveLeft + (indexVec.z - 1) * det.moveUp;//Chips pos
            go = Object.Instantiate(pref, Vector3.zero, Quaternion.identity);//Instiate
            go.transform.parent = parent;
            go.transform.localScale = det.localScale;
            go.transform.localPosition = chipPos;
            int valueCount = det.fieldCol;
            // Front cells, with lower x + y, draw above rear ones, and each layer adds a band of
            // 2*fieldCol - 1 orders. With fieldCol 3, (0,0,1) gets 4 and (2,2,1) gets 0, while
            // (0,0,2) gets 9.
            int sortingOrder = (valueCount * 2 - 2) - Mathf.FloorToInt(indexVec.x) - Mathf.FloorToInt(indexVec.y) + ((valueCount * 2 - 2) + 1) * Mathf.FloorToInt(indexVec.z - 1);
            go.GetComponent<SpriteRenderer>().sortingOrder = sortingOrder;
        }
        else
        {
            // Base tiles ignore z and moveUp, and their sorting order is left unchanged from the
            // prefab.
            Vector3 chipPos = det.startPoint + indexVec.x * det.moveRight + indexVec.y * det.moveLeft;//Chips pos
            go = Object.Instantiate(pref, Vector3.zero, Quaternion.identity);//Instiate
            go.transform.parent = parent;
            go.transform.localScale = det.localScale;
            go.transform.localPosition = chipPos;
        }
        return go;

    }

    //Instiate by chip type
    public static IPoolObj InstiateChipsByType(ChipsType cType, LevelDetails det, Vector3 indexVec, Transform parent, bool isChip)
    {
        IPoolObj go = null;//Grom object referedce
        if (isChip)
        {
            Vector3 chipPos = det.startPoint + indexVec.x * det.moveRight + indexVec.y * det.moveLeft + (indexVec.z - 1) * det.moveUp;//Chips pos
            go = ObjectPoolScript.instance.GetGO(cType,false);//Instiate
            go.transform.parent = parent;
            go.transform.localScale = det.localScale;
            go.transform.localPosition = chipPos;
            int valueCount = det.fieldCol;
            int sortingOrder = (valueCount * 2 - 2) - Mathf.FloorToInt(indexVec.x) - Mathf.FloorToInt(indexVec.y) + ((valueCount * 2 - 2) + 1) * Mathf.FloorToInt(indexVec.z - 1);
            go.spriteRender.sortingOrder = sortingOrder;
        }
        else
        {
            Vector3 chipPos = det.startPoint + indexVec.x * det.moveRight + indexVec.y * det.moveLeft;//Chips pos
            // The second GetGO argument is true for base tiles; here it does not stand for gray.
            go = ObjectPoolScript.instance.GetGO(cType, true);//Instiate
            go.transform.parent = parent;
            go.transform.localScale = det.localScale;
            go.transform.localPosition = chipPos;
        }
        return go;

    }

    /// <summary>
    /// Instiate the chips by game object
    /// </summary>
    /// <param name="ty">Type of the chip</param>
    /// <param name="det">Level Detail</param>
    /// <param name="indexVec">Index Vector of the chip</param>
    /// <param name="isGray">Is chip gray type</param>
    /// <param name="parent">Parent of the chip</param>
    /// <returns></returns>
    public IPoolObj InstiateChipsByGameObjForUI(ChipsType ty, LevelDetails det, Vector3 indexVec,Transform parent, bool isGray )
    {

        Vector3 chipPos = det.startPoint + indexVec.x * det.moveRight + indexVec.y * det.moveLeft + (indexVec.z - 1) * det.moveUp;//Chips pos
        IPoolObj go = ObjectPoolScript.instance.GetGO(ty, isGray);
        
        go.transform.parent = parent;
        go.transform.localScale = det.localScale;
        go.transform.localPosition = chipPos;
        int valueCount = det.fieldCol;
        int sortingOrder = (valueCount * 2 - 2) - Mathf.FloorToInt(indexVec.x) - Mathf.FloorToInt(indexVec.y) + ((valueCount * 2 - 2) + 1) * Mathf.FloorToInt(indexVec.z - 1);
        go.spriteRender.sortingOrder = sortingOrder;
        return go;

    }


    //Place the chip and clear current
    public void PlaceTheChipAndClearCurrentP(GameObject chip, Vector3 targetIndex)
    {
        PlaceTheChipAndClearCurrent(chip, targetIndex, currentLevelDetails);
    }


    //Place then chip and clear the current location
    void PlaceTheChip(GameObject chip , Vector3 indexVec, LevelDetails det, List<GameObject> chipList)
    {
        Vector3 chipPos = det.startPoint + indexVec.x * det.moveRight + indexVec.y * det.moveLeft + (indexVec.z - 1) * det.moveUp;
        chip.transform.localPosition = chipPos;
        // The source slot is not cleared here; Rotate relies on writing into a fresh list.
        ChangeValToList(chip, indexVec, current3DSize, chipList);//Add to main chips list
        int valueCount = det.fieldCol;
        int sortingOrder = (valueCount * 2 - 2) - Mathf.FloorToInt(indexVec.x) - Mathf.FloorToInt(indexVec.y) + ((valueCount * 2 - 2) + 1) * Mathf.FloorToInt(indexVec.z - 1);
        chip.GetComponent<SpriteRenderer>().sortingOrder = sortingOrder;
    }

    //Place then chip and clear the previous locations
    void PlaceTheChipAndClearCurrent(GameObject chip, Vector3 indexVec, LevelDetails det)
    {
        Vector3 chipPos = det.startPoint + indexVec.x * det.moveRight + indexVec.y * det.moveLeft + (indexVec.z - 1) * det.moveUp;
        // Read before the new slot is written. If the chip were stored first, IndexOf could return
        // the target slot instead.
        Vector3 currentIndex = GetIndexToGO(chip, current3DSize, chips3DList);//current index
        chip.transform.localPosition = chipPos;
        ChangeValToList(chip, indexVec, current3DSize, chips3DList);//Add to main chips list
        // Clears the old slot after the new one is set. If target and source are the same, this
        // leaves the slot empty.
        ChangeValToList(null, currentIndex, current3DSize, chips3DList);//Add to main chips list
        int valueCount = det.fieldCol;
        int sortingOrder = (valueCount * 2 - 2) - Mathf.FloorToInt(indexVec.x) - Mathf.FloorToInt(indexVec.y) + ((valueCount * 2 - 2) + 1) * Mathf.FloorToInt(indexVec.z - 1);
        chip.GetComponent<SpriteRenderer>().sortingOrder = sortingOrder;
        CheckPlacment(chip, currentLevelDetails);
    }

    /// <summary>
    /// Change value to the list based on indexes
    /// </summary>
    /// <param name="go">Reference to game object</param>
    /// <param name="idex">Index of the chip</param>
    /// <param name="size3D">Size of 3D</param>
    /// <param name="chipList">Chip list to add</param>
    public static void ChangeValToList(GameObject go, Vector3 idex, Vector3 size3D,List<GameObject> chipList)
    {
        // Flattens (x,y,z) into a list index as x + y*width + z*width*height. With size (3,3,_),
        // (1,2,1) gives 1 + 6 + 9 = 16.
        int number = Mathf.FloorToInt(idex.x) + Mathf.FloorToInt(idex.y * size3D.x) + Mathf.FloorToInt(idex.z * size3D.x * size3D.y);
        // Throws if the index is outside the list that SetSize allocated.
        chipList[number] = go;
    }

    //Get the game object in the index
    private GameObject GetGOTOIndex(Vector3 idex, Vector3 size3D, List<GameObject> chipList)
    {
        int number = Mathf.FloorToInt(idex.x) + Mathf.FloorToInt(idex.y * size3D.x) + Mathf.FloorToInt(idex.z * size3D.x * size3D.y);
        return chipList[number];
    }

    //Get the GO to index based on main chip list
    public GameObject GetGOTOIndexP(Vector3 idex, Vector3 size3D)
    {
        return GetGOTOIndex(idex, size3D, chips3DList);
    }

    /// <summary>
    /// Rotate the chips
    /// </summary>
    /// <param name="isClockWize">Rotate in clock wise or not</param>
    public void Rotate(LevelDetails det, bool isClockWize)
    {
        string EventName = "RotateBtn";
        Dictionary<string, object> myEvent = new Dictionary<string, object>
            {
                { "Clockwise", isClockWize },
                { "Level",currentLev }

        };
        Analytics.CustomEvent(EventName, myEvent);
        // Copies of the old lists are kept because the chips are written into fresh empty lists.
        // Moving them in place would overwrite chips that have not moved yet.
        List<GameObject> chips3DTempList = new List<GameObject>(chips3DList);//Temporary list
        List<GameObject> grayChips3DTempList = new List<GameObject>(grayChipsList);//Temporary list
        chips3DList.Clear();
        grayChipsList.Clear();
        chips3DList = new List<GameObject>(new GameObject[chips3DTempList.Count]);
        // Sized to the count of the main list, so both lists keep the same length.
        grayChipsList = new List<GameObject>(new GameObject[chips3DTempList.Count]);

        for (int i = 0; i < chips3DTempList.Count; i++)
        {
            if (chips3DTempList[i] != null)
            {
                // Field chips keep their slot; only real chips rotate.
                if (chips3DTempList[i].tag != "FieldChip")//Not the field chip
                {
                    // Turns the slot number back into a cell using fieldCol. This matches
                    // ChangeValToList only while size3D.x and size3D.y equal fieldCol.
                    Vector3 index = GetIndex(i, currentLevelDetails);//Index value
                    Vector3 targetIndex = IndexOfRot(index, det, isClockWize);//GetIndex The chips
                    PlaceTheChip(chips3DTempList[i], targetIndex, det, chips3DList);
               }
                else
                {
                    chips3DList[i] = chips3DTempList[i];//Assign to main list

                }
            }
            // Gray chips rotate together with the board, so the target turns along with it.
            if (grayChips3DTempList[i] != null)
            {
                {
                    Vector3 index = GetIndex(i, currentLevelDetails);//Index value
                    Vector3 targetIndex = IndexOfRot(index, det, isClockWize);
                    PlaceTheChip(grayChips3DTempList[i], targetIndex, det, grayChipsList);
                }
            }
        }
    }

    //Get index of the rotation
    private Vector3 IndexOfRot(Vector3 indexVec, LevelDetails det , bool isClockWise)
    {
        // Rotates about the board centre. With fieldCol 3 the centre is (1,1); with 4 it is
        // (1.5,1.5), so cells map to whole-number cells.
        Vector2 origin = new Vector2((det.fieldCol - 1) / 2.0f, (det.fieldCol - 1) / 2.0f);//Orign foe tha rotation
        Vector3 newIndexVec = new Vector3(indexVec.x - origin.x, indexVec.y - origin.y, indexVec.z);//New vector based on origin
        // The centre cell of an odd-sized board stays where it is.
        if (newIndexVec.x == 0 && newIndexVec.y == 0)//If position is zero return previous index
        {
            return indexVec;
        }
        Vector3[] rotVec = new Vector3[2];//Roataion directions
        // Both quarter turns are tried; the sign of the z of the cross product shows which one is
        // clockwise. A negative z means clockwise, with y pointing up.
        rotVec[0] = new Vector3(-(newIndexVec.y), newIndexVec.x, 0);
        rotVec[1] = new Vector3((newIndexVec.y), -(newIndexVec.x), 0);
        for (int i = 0; i < rotVec.Length; i++)
        {
            Vector3 flatIndexVec = new Vector3(newIndexVec.x, newIndexVec.y, 0);
            Vector3 cross = Vector3.Cross(flatIndexVec, rotVec[i]).normalized;
            if (isClockWise)
            {
                if (cross.z == -1)
                {
                    return new Vector3(rotVec[i].x + origin.x, rotVec[i].y + origin.y,indexVec.z);//New index vector
                }
            }
            else
            {
                if (cross.z == 1)
                {
                    return new Vector3(rotVec[i].x + origin.x, rotVec[i].y + origin.y, indexVec.z);//New index vector
                }
            }
        }
        // Reached only when the cross product does not come out exactly ±1.
        return Vector3.one;
        
    }

    /// <summary>
    /// Get index vector of the game object
    /// </summary>
    /// <param name="go">Game object</param>
    /// <param name="size3D">Size of the list</param>
    /// <returns></returns>
    private Vector3 GetIndexToGO(GameObject go, Vector3 size3D , List<GameObject> chipLis) {

        // Returns -1 if go is not in the list, which gives a negative index.
        int ind = chipLis.IndexOf(go);//Index of tha ba
        int z = ind / Mathf.FloorToInt(size3D.x * size3D.y);
        int indInLayer = ind % Mathf.FloorToInt(size3D.x * size3D.y);
        int y = indInLayer / Mathf.FloorToInt(size3D.x);
        int x = indInLayer % Mathf.FloorToInt(size3D.x);
        return new Vector3(x, y, z);
    }

    /// <summary>
    /// GetIndex to game object
    /// </summary>
    /// <param name="go">Desinate game object</param>
    /// <param name="size3D">Size of the list</param>
    /// <returns></returns>
    public Vector3 GetIndexToGOP(GameObject go, Vector3 size3D)
    {

        return GetIndexToGO(go, size3D, chips3DList);
    }



    //Clock wise button 
    public void ClockDirButton()
    {
        Rotate(currentLevelDetails, true);
    }

    //Check placment
    private void CheckPlacment(GameObject go, LevelDetails det )
    {
        CheckPlacmentAtStart(go, det);
        // Only the moved chip is checked again, so the misplaced list stays correct only if every
        // other chip kept its status.
        if (CheckLeveLFinsh())
        {
            LevelFinished();
        }
    }

    //Check placment at level start
    private void CheckPlacmentAtStart(GameObject go, LevelDetails det)
    {
        if (go != null)
        {
            if (go.tag != "FieldChip")
            {
                // Slot numbers of the main and gray lists line up, so the same index names the
                // target cell.
                int indx = chips3DList.IndexOf(go);
                Debug.Log("Index of chip " + indx);
                if (grayChipsList[indx] != null)
                {
                    // A chip is correct when its tag matches the tag of the gray chip in the same
                    // cell; a cell with no target counts as misplaced.
                    if (grayChipsList[indx].tag != go.tag)
                    {
                        if (!misPlacmentGOList.Contains(go))
                        {
                            misPlacmentGOList.Add(go);
                        }
                    }
                    else
                    {
                        if (misPlacmentGOList.Contains(go))
                        {
                            misPlacmentGOList.Remove(go);
                        }
                    }
                }
                else
                {
                    if (!misPlacmentGOList.Contains(go))
                    {
                        misPlacmentGOList.Add(go);
                    }
                }
            }
           
        }
       
    }



    /// <summary>
    /// Check all chips is placed correctly
    /// </summary>
    /// <returns>Level finished flag</returns>
    bool CheckLeveLFinsh()
    {
        // The win sound plays in LevelFinished.
        if (misPlacmentGOList.Count <= 0)
        {
            //Level finished
            return true;
        }
        return false;
    }

    //Level finsied
    private void LevelFinished()
    {
        // Unlocks the next level id; ids are taken to be consecutive.
        PlayerPrefs.SetInt(LevelUIManager.unlockedLevStr + (currentLev + 1), 1);
        // Read before SetPlayedLev marks the level, so a repeat completion gives no score or high
        // score.
        bool isPlayedBefore = GameManagerScript.instance.IsLevelPlayed(currentLev);
        GameManagerScript.instance.SetPlayedLev(currentLev);
        Debug.Log("Level Finished");
        SoundManager.instance.WinSound();
        if (!isPlayedBefore)
        {
            GameManagerScript.CalculateScore(currentLev, move);
            if(PlayerPrefs.GetInt(GameManagerScript.highScoreStr) < GameManagerScript.score)
            {
                PlayerPrefs.SetInt(GameManagerScript.highScoreStr, GameManagerScript.score);
            }
        }
        string EventName = "GameOver";
        Dictionary<string, object> myEvent = new Dictionary<string, object>
            {
                { "Level",currentLev },
                { "IsFirstTime", !isPlayedBefore },
                {"TimeTaken",Time.time - startLevTime }

        };
        Analytics.CustomEvent(EventName, myEvent);
        // The game-over panel opens after half a second, by method name. Renaming LevelFinishedUI
        // breaks this silently.
        Invoke("LevelFinishedUI", 0.5f);
    }

    //Level finised UI
    private void LevelFinishedUI()
    {
        UIManagerScript.instance.SetActivePannel(UIManagerScript.instance.gameOverPannel);//GameOver pannel active 

    }

    // AntiClock wise button
    public void AntiClockDirButton()
    {
        Rotate(currentLevelDetails, false);
    }

    // Load the level by the level ID
    public bool LoadLevel(int id)
    {
        startLevTime = Time.time;
        LevelSet levSet = null;//Level set variable
        chips3DList.Clear();
        grayChipsList.Clear();
        misPlacmentGOList.Clear();
        currentLev = id;//Assign the current level number
        move = 0;
        if (fieldPos.childCount > 0)
        {
            // Destroy is deferred to the end of the frame, so the old field still counts as child
            // 0 for the rest of this frame.
            Destroy(fieldPos.GetChild(0).gameObject);//Destroy the previous field
        }
        if (grayFieldTrans.childCount > 0)
        {
            Destroy(grayFieldTrans.GetChild(0).gameObject);//Destroy the previous field
        }
        // Picks the last level with a matching id.
        for (int i = 0; i < levelHandler.levelSetList.Count; i++)
        {

            if (id == levelHandler.levelSetList[i].id)
            {
                levSet = levelHandler.levelSetList[i];
            }
        }
        if (levSet != null)
        {
            SetSize(levSet.size3D);//Set the level size and other parameters
            // The gray layout must come first, because placement checks on the playable chips read
            // it.
            InstiateGrayChipsByInt(levSet.finishedInts, currentLevelDetails, grayFieldTrans);//Instiate the gray chips
            InstiateChipsByInt(levSet.size3D, levSet.startInts, currentLevelDetails, fieldPos);//Instiate the chips

            if (isEditStartMode)//Edit mode is on
            {
                LevelStartCreator.instance.Initilize(currentLevelDetails, chips3DList);
            }
            if (LevelLoaded != null)
            {
                LevelLoaded();//Level loded event managerv
            }
            return true;
        }
        Debug.Log("Level Loaded");
        return false;
    }

    /// <summary>
    /// To load the level for editing
    /// </summary>
    /// <param name="id">Level number</param>
    /// <returns></returns>
    public bool LoadLevelForStartEdit(int id)
    {
        LevelSet levSet = null;//Level set variable
        chips3DList.Clear();
        grayChipsList.Clear();
        misPlacmentGOList.Clear();
        currentLev = id;//Assign the current level number
        if (fieldPos.childCount > 0)
        {
            Destroy(fieldPos.GetChild(0).gameObject);//Destroy the previous field
        }
        for (int i = 0; i < levelHandler.levelSetList.Count; i++)
        {

            if (id == levelHandler.levelSetList[i].id)
            {
                levSet = levelHandler.levelSetList[i];//Got the level
            }
        }
        if (levSet != null)
        {
            SetSize(levSet.size3D);//Set the level size and other parameters
            InstiateChipsByInt(levSet.size3D, levSet.finishedInts, currentLevelDetails, fieldPos);//Instiate the chips

            if (isEditStartMode)//Edit mode is on
            {
                LevelStartCreator.instance.Initilize(currentLevelDetails, chips3DList);
            }
            return true;
        }
        Debug.Log("Level Loaded");
        return false;
    }

    //Set the size
    private void SetSize(Vector3 siz3D)
    {
        current3DSize = siz3D;
        LevelDetails det = null;
        for (int i = 0; i < levelDetails.Length; i++)
        {
            // Chooses the LevelDetails whose fieldCol equals the width; if none matches it is
            // null, and later use throws.
            if (levelDetails[i].fieldCol == siz3D.x)
            {
                det = levelDetails[i];
                break;
            }
        }
        currentLevelDetails = det;
        chips3DList.Clear();
        grayChipsList.Clear();
        
        // The z + 1 covers the base layer at z = 0 plus layers 1 through z. With size (3,3,2),
        // that is 27 slots.
        for (int i = 0; i < current3DSize.x * current3DSize.y * (current3DSize.z + 1); i++)
        {
            chips3DList.Add(null);
            grayChipsList.Add(null);
        }
    }

    /// <summary>
    /// Place the chip in edit mode
    /// </summary>
    /// <param name="chip">Chip refernce</param>
    /// <param name="indexVec">Index of the chip</param>
    /// <param name="det">level details</param>
    private void PlaceTheChipAtEditMode(GameObject chip, Vector3 indexVec, LevelDetails det,Transform parent)
    {
        Vector3 chipPos = det.startPoint + indexVec.x * det.moveRight + indexVec.y * det.moveLeft + (indexVec.z - 1) * det.moveUp;
        chip.transform.parent = parent;
        chip.transform.localPosition = chipPos;
        chip.transform.localScale = det.localScale;
        ChangeValToList(chip, indexVec, current3DSize, chips3DList);//Add to main chips list
        int valueCount = det.fieldCol;
        int sortingOrder = (valueCount * 2 - 2) - Mathf.FloorToInt(indexVec.x) - Mathf.FloorToInt(indexVec.y) + ((valueCount * 2 - 2) + 1) * Mathf.FloorToInt(indexVec.z - 1);
        chip.GetComponent<SpriteRenderer>().sortingOrder = sortingOrder;
    }

    //Place the chip at edit mode
    public void PlaceTheChipAtEditModeP(GameObject chip, Vector3 indexVec)
    {
        // Assumes the field created by SetLevEditMode is child 0; a field still waiting to be
        // destroyed in the same frame would be returned instead.
        PlaceTheChipAtEditMode(chip, indexVec, currentLevelDetails, fieldPos.GetChild(0));
    }

    //Set the level to edit model
    public void SetLevEditMode(string xText ,string yText,string zText)
    {
        if (fieldPos.childCount > 0)
        {
            Destroy(fieldPos.GetChild(0).gameObject);//Destroy the previous field
        }
        // Throws a FormatException on non-numeric text.
        SetSize(new Vector3(int.Parse(xText),int.Parse(yText),int.Parse(zText)));
        GameObject fieldGO = Object.Instantiate(currentLevelDetails.pref, fieldPos.position, Quaternion.identity);//Instiate the particular field
        fieldGO.transform.parent = fieldPos;//Field is parent of the chip
        fieldGO.transform.localScale = Vector3.one;//Field should be in scale 1 if size changes , then the localscale sud be chnaged based on size
        InstiateBaseLayer(currentLevelDetails, fieldGO.transform);//Instiate base layer
        

    }

    /// <summary>
    /// Getting the chip type from game object
    /// </summary>
    /// <param name="go">Game object</param>
    /// <returns></returns>
    public static ChipsType GetChipTypeFromGO(GameObject go)
    {
        if (go != null)
        {
            if (go.tag == "Blue")
            {
                return ChipsType.Blue;
            }
            else if (go.tag == "Cerulean")
            {
                return ChipsType.Cerulean;
            }
            else if (go.tag == "Green")
            {
                return ChipsType.Green;
            }
            else if (go.tag == "Orange")
            {
                return ChipsType.Orange;
            }

            else if (go.tag == "Pink")
            {
                return ChipsType.Pink;
            }
            else if (go.tag == "White")
            {
                return ChipsType.White;
            }
            else if (go.tag == "Yellow")
            {
                return ChipsType.Yellow;
            }
        }
        else
        {
            return ChipsType.Null;
        }
        // Any tag not listed, including "FieldChip", maps to Null.
        return ChipsType.Null;
    }

    //Instiate the chips for UI by the level string
    public void InstiateUIChipsByString(string srt, LevelDetails det, Transform fieldPos)
    {
        string[] intAry = srt.Split(',');
        int[] intRealAry = new int[intAry.Length];
        // The UI chips are parented to grayFieldTrans, not the fieldPos argument.
        GameObject fieldGO = Object.Instantiate(det.pref, grayFieldTrans.position, Quaternion.identity);
        fieldGO.transform.parent = grayFieldTrans;
        fieldGO.transform.localScale = Vector3.one;
        int limitStart = det.fieldCol * det.fieldCol;//gets teh limit base layer
        for (int i = 0; i < intAry.Length; i++)
        {
            // Throws on any entry that is not an integer; an empty string gives one entry that
            // fails to parse.
            intRealAry[i] = int.Parse(intAry[i]);

            Debug.Log("," + intRealAry[i]);
        }

        for (int i = 0; i < intRealAry.Length; i++)
        {
            InstiateChips((ChipsType)intRealAry[i], det, GetIndex(i + limitStart, det), fieldGO.transform, ChipColorType.gray);//Initstiate instiate the chips on tha fiels

        }
    }
}

//To instiate the chips
[System.Serializable]
public class ChipsGroup
{
    /// <summary>
    /// Colour prefab for this chip type; a null here means that type is never spawned.
    /// </summary>
    public GameObject go;
    public GameObject grayGO;
}

//Level details
[System.Serializable]
public class LevelDetails
{
    public GameObject pref;
    public FieldType type;
    /// <summary>
    /// Side length of the square board. It drives indexing, the rotation centre and sorting order,
    /// and must match the width and depth of the level's size.
    /// </summary>
    public int fieldCol;
    public Vector3 localScale;
    public Vector3 moveRight;//Move direction rigth
    public Vector3 moveLeft; //Move direction left
    public Vector3 moveUp;//Move up
    public Vector3 startPoint;//Start point
}
