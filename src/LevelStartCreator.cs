/*
 * Scrambles a finished 3D chip stack into a start layout by moving chips on one side of a mirror
 * line and then rebuilding the other side to match. Initilize copies the scene chips into chipList
 * and records the finished layout in finishArray, one layer lower than chips3DList, so it must run
 * before LevelGenerator. LevelGenerator repeatedly moves a weighted-random top chip into a
 * weighted-random landing cell until iterationNo or HardNess is reached. FillOpposite then mirrors
 * that side, and SwapMidBalls moves same-type pairs off the line. Each move updates both chipList
 * and LevelManager.chips3DList.
 */
using UnityEngine;


using System.Collections.Generic;



public class LevelStartCreator : MonoBehaviour

{
    /// <summary>
    /// Assigned in Awake, so it holds the most recently awakened instance.
    /// </summary>
    public static LevelStartCreator instance;



    /// <summary>
    /// Line the board is mirrored across: the middle row along y, the middle column along x, the
    /// diagonal where x equals y, or the diagonal where x plus y equals fieldCol minus one.
    /// </summary>
    public enum MidOfFinish

    {

        yHalf,

        xHalf,

        firstCross,

        secCross



    }



    /// <summary>
    /// Read by GetOppositeIndex: the value matching midOfFinish gives a reflection across that
    /// line, and any other value gives a reflection through the board centre instead.
    /// </summary>
    public enum TragetStart

    {

        yHalf, yHalfOpp, xHalf, xHalfOpp, FirstCross,FirstCrossOpp,SecCross,SecCrossOpp

    }



    /// <summary>
    /// Chip type of the finished layout for each cell, indexed [x, y, z] with z one lower than in
    /// chips3DList; DepthFromFinish treats zero as empty.
    /// </summary>
    public int[,,] finishArray;



    public MidOfFinish midOfFinish;



    /// <summary>
    /// Flat list of cells laid out x fastest, then y, then z (index = x + y*sizeX + z*sizeX*sizeY);
    /// null marks an empty cell.
    /// </summary>
    public List<GameObject> chipList;



    /// <summary>
    /// Flat indices of the cells on the side that gets shuffled; each LevelGenerator call rebuilds
    /// this list.
    /// </summary>
    private List<int> indexOfNormalListForCurrentList = new List<int>();

    /// <summary>
    /// Flat indices of the cells lying on the mirror line itself; for a half split with an even
    /// fieldCol this list stays empty.
    /// </summary>
    private List<int> indexOfMidListForCurrentList = new List<int>();



    /// <summary>
    /// Chips on the shuffled side that have nothing above them, which are the only chips that may
    /// move in this pass.
    /// </summary>
    private List<GameObject> topList = new List<GameObject>();



    /// <summary>
    /// Empty cells on the shuffled side where a chip could land: cells on the bottom layer or cells
    /// resting on a chip.
    /// </summary>
    private List<int> nullList = new List<int>();

    /// <summary>
    /// nullList with each cell repeated by its selNullProb weight, so a uniform pick from this list
    /// is a weighted pick.
    /// </summary>
    private List<int> avaliableNullList = new List<int>();



    /// <summary>
    /// Candidate chips repeated by their weights, picked from uniformly in the same way as
    /// avaliableNullList.
    /// </summary>
    private List<GameObject> targetGOList = new List<GameObject>();

    /// <summary>
    /// Chips found on the mirrored cells before shuffling; FillOpposite places them again and uses
    /// up the list.
    /// </summary>
    private List<GameObject> oppositeGOList = new List<GameObject>();



    private LevelManager levelManager ;



    public TragetStart traStart;



    /// <summary>
    /// Upper bound on move attempts; attempts that find no cell or no chip still count.
    /// </summary>
    public int iterationNo;



    /// <summary>
    /// Weights for landing cells, indexed by the cell's DepthFromFinish; cells of depth six or more
    /// get weight zero.
    /// </summary>
    public int[] selNullProb = new int[6];

    /// <summary>
    /// Weights for chips by how many times they have moved; only entries up to the landing cell's
    /// depth are used, and the rest stay zero.
    /// </summary>
    public int[] selGOProb = new int[6];



    /// <summary>
    /// Target for the sum of per-move scores kept in currentHardNess; generation stops once the sum
    /// reaches it.
    /// </summary>
    public float HardNess;

    private float currentHardNess;

    



    private void Awake()

    {

        instance = this;

    }



    // Use this for initialization

    void Start()

    {

        levelManager = LevelManager.instance;

    }



    /// <summary>
    /// Must run before LevelGenerator. Entries tagged FieldChip are skipped, and so is every cell
    /// on the bottom layer; the rest are appended in order. Example: a chip at z 2 in chips3DList
    /// is recorded in finishArray at z 1.
    /// </summary>
    public void Initilize(LevelDetails det,List<GameObject> chips3DList)

    {

        chipList = new List<GameObject>();

        if (levelManager == null)

        {

            levelManager = LevelManager.instance;

        }

        // Entries stay zero, which counts as empty, for every cell the loop below does not fill.
        finishArray = new int[Mathf.FloorToInt(LevelManager.instance.current3DSize.x), Mathf.FloorToInt(LevelManager.instance.current3DSize.y), Mathf.FloorToInt(LevelManager.instance.current3DSize.z)];

        for (int i = 0; i < chips3DList.Count; i++)

        {

            // Null entries pass this test too, so empty cells still take a slot in chipList.
            if (chips3DList[i] == null || chips3DList[i].tag != "FieldChip")

            {

                



                Vector3 ind = LevelManager.GetIndex(i, det);



                if (ind.z > 0)

                {

                    // Shifts the cell down one layer so the copied cells start at z 0.
                    ind -= new Vector3(0, 0, 1);

                    chipList.Add(chips3DList[i]);

                    finishArray[Mathf.FloorToInt(ind.x), Mathf.FloorToInt(ind.y), Mathf.FloorToInt(ind.z)] = (int)LevelManager.GetChipTypeFromGO(chips3DList[i]);

                }

            }

        }

    }



    /// <summary>
    /// Resets hardness, the index lists and the move counts, but starts from whatever chipList
    /// holds now.
    /// </summary>
    public void LevelGenerator()

    {

        currentHardNess = 0;

        indexOfNormalListForCurrentList.Clear();

        indexOfMidListForCurrentList.Clear();

        // Each branch fills the side list and the line list for a board of fieldCol by fieldCol
        // cells, over all layers.
        if (midOfFinish == MidOfFinish.yHalf)

        {

            // Example fieldCol 5: hafCol is 2, so rows y 0 and 1 are shuffled, row 2 goes to the
            // line list, and rows 3 and 4 are their mirror.
            int hafCol = levelManager.currentLevelDetails.fieldCol/2;

            int fCol = levelManager.currentLevelDetails.fieldCol;

            int zCount =Mathf.FloorToInt(levelManager.current3DSize.z);

            for (int z = 0; z < zCount; z++)

            {

                for (int x = 0; x < fCol; x++)

                {

                    for (int y = 0; y < hafCol; y++)

                    {



                        indexOfNormalListForCurrentList.Add(GetIToIndexP(new Vector3(x, y, z)));



                    }

                }

            }

            // Only an odd width has a middle row; with an even width each row lies on one side or
            // on its mirror.
            if (levelManager.currentLevelDetails.fieldCol%2 ==1 )

            {

                for (int z = 0; z < zCount; z++)

                {

                    for (int x = 0; x < fCol; x++)
                    {

                        indexOfMidListForCurrentList.Add(GetIToIndexP(new Vector3(x, hafCol, z)));

                    }

                }

            }



        }

        else if (midOfFinish == MidOfFinish.xHalf)

        {

            int fCol = levelManager.currentLevelDetails.fieldCol;

            int hafCol = levelManager.currentLevelDetails.fieldCol / 2;

            int zCount = Mathf.FloorToInt(levelManager.current3DSize.z);

            for (int z = 0; z < zCount; z++)

            {

                for (int x = 0; x < hafCol; x++)

                {

                    for (int y = 0; y < fCol; y++)
                    {

                        indexOfNormalListForCurrentList.Add(GetIToIndexP(new Vector3(x, y, z)));

                    }

                }

            }

            if (levelManager.currentLevelDetails.fieldCol % 2 == 1)

            {

                for (int z = 0; z < zCount; z++)

                {

                    for (int y = 0; y < fCol; y++)

                    {

                        indexOfMidListForCurrentList.Add(GetIToIndexP(new Vector3(hafCol, y, z)));

                    }

                }

            }



        }

        else if (midOfFinish == MidOfFinish.firstCross)

        {

            int fCol = levelManager.currentLevelDetails.fieldCol;

            int zCount = Mathf.FloorToInt(levelManager.current3DSize.z);

            for (int z = 0; z < zCount; z++)

            {

                for (int x = 0; x < fCol; x++)

                {

                    // y below x keeps the cells under the diagonal, and the diagonal cells where x
                    // equals y go to the line list.
                    for (int y = 0; y < x; y++)
                    {

                        indexOfNormalListForCurrentList.Add(GetIToIndexP(new Vector3(x, y, z)));

                    }

                }

            }

            for (int z = 0; z < zCount; z++)

            {

                for (int x = 0; x < fCol; x++)
                {

                    indexOfMidListForCurrentList.Add(GetIToIndexP(new Vector3(x, x, z)));

                }

            }

        }

        else if (midOfFinish == MidOfFinish.secCross)

        {

            int fCol = levelManager.currentLevelDetails.fieldCol;

            int zCount = Mathf.FloorToInt(levelManager.current3DSize.z);

            for (int z = 0; z < zCount; z++)

            {

                for (int x = 0; x < fCol; x++)
                {

                    // The cell built is (y, x), and y plus x stays below fCol minus one, so these
                    // are the cells before the other diagonal. Example fCol 4: x 0 gives y 0 to 2,
                    // x 2 gives y 0 only, and x 3 gives none.
                    for (int y = 0; y <( fCol -1-x ); y++)
                    {

                        indexOfNormalListForCurrentList.Add(GetIToIndexP(new Vector3(y, x, z)));

                    }

                }

            }

            for (int z = 0; z < zCount; z++)

            {

                for (int x = 0; x < fCol; x++)
                {

                    // Cells whose two coordinates sum to fCol minus one.
                    indexOfMidListForCurrentList.Add(GetIToIndexP(new Vector3(x, fCol-x-1, z)));

                }

            }

        }



        oppositeGOList.Clear();



        // Records the chips on the mirrored cells before any move, because FillOpposite later
        // empties those cells and places these chips again.
        for (int i = 0; i < indexOfNormalListForCurrentList.Count; i++)

        {

            VecInt3D oppositeIndex = GetOppositeIndex(GetIndexToI(indexOfNormalListForCurrentList[i]), midOfFinish, traStart, levelManager.currentLevelDetails);

            GameObject go = chipList[GetIToIndex(new Vector3(oppositeIndex.x, oppositeIndex.y, oppositeIndex.z), levelManager.current3DSize)];

            // Empty mirrored cells add nothing, so this list can be shorter than the side list.
            if (go != null)

            {

                oppositeGOList.Add(go);

            }

        }



        // Move counts for each chip: a chip sits in at most one of these lists and moves up one
        // list per move. The lists are local, so counts start fresh on each call.
        List<GameObject> movedOnceGOList = new List<GameObject>();

        List<GameObject> movedTwiceGOList = new List<GameObject>();

        List<GameObject> movedThriceGOList = new List<GameObject>();

        List<GameObject> movedFourTimesGOList = new List<GameObject>();

        List<GameObject> movedFiveTimesGOList = new List<GameObject>();

        for (int i = 0; i < iterationNo; i++)

        {

            // Recomputed on every pass because the previous move changed which chips are on top
            // and which cells are free.
            RefreshTopAndNullList();

            avaliableNullList.Clear();

            targetGOList.Clear();



            for (int k = 0; k < nullList.Count; k++)

            {

                int currentPExp = 0;

                // A depth above five matches no case and leaves weight zero, so such a cell is
                // never chosen. Example selNullProb {1,3,…}: a depth 1 cell is added three times
                // and a depth 0 cell once.
                switch (DepthFromFinish(GetIndexToI(nullList[k])))

                {

                    case 0:currentPExp = selNullProb[0];

                        break;

                    case 1: currentPExp = selNullProb[1];

                        break;

                    case 2: currentPExp = selNullProb[2];

                        break;

                    case 3: currentPExp = selNullProb[3];

                        break;

                    case 4: currentPExp = selNullProb[4];

                        break;

                    case 5: currentPExp = selNullProb[5];

                        break;

                }



                for (int j = 0; j < currentPExp; j++)

                {

                    avaliableNullList.Add(nullList[k]);

                }



            }

            

           

            // -1 means that no landing cell had a positive weight.
            int selOfNull = avaliableNullList.Count > 0 ? avaliableNullList[Random.Range(0, avaliableNullList.Count)] : -1;





            

                    if (selOfNull == -1)

                    {

                        continue;

                    }



            // A deeper landing cell gives weights to more move counts. Example depth 2: entries 0
            // to 2 are filled, so a chip already moved three or more times cannot land there.
            int depthOfSel = DepthFromFinish(GetIndexToI(selOfNull));
            int [] currentPExpRow = new int[6];

            VecInt3D indexselOfNull = GetIndexToI(selOfNull);
            // True when every chip below the landing cell already matches finishArray.
            bool canCheck = IsCheckForColor(indexselOfNull);

           

            switch (depthOfSel)

            {

                case 0:currentPExpRow[0] = selGOProb[0];

                    break;

                case 1:

                    currentPExpRow[0] = selGOProb[0];

                    currentPExpRow[1] = selGOProb[1];



                    break;
                case 2:

                    currentPExpRow[0] = selGOProb[0];

                    currentPExpRow[1] = selGOProb[1];

                    currentPExpRow[2] = selGOProb[2];
                    break;
                case 3:

                    currentPExpRow[0] = selGOProb[0];

                    currentPExpRow[1] = selGOProb[1];

                    currentPExpRow[2] = selGOProb[2];

                    currentPExpRow[3] = selGOProb[3];
                    break;
                case 4:
                    currentPExpRow[0] = selGOProb[0];

                    currentPExpRow[1] = selGOProb[1];

                    currentPExpRow[2] = selGOProb[2];

                    currentPExpRow[3] = selGOProb[3];

                    currentPExpRow[4] = selGOProb[4];

                    break;
                case 5:

                    currentPExpRow[0] = selGOProb[0];

                    currentPExpRow[1] = selGOProb[1];

                    currentPExpRow[2] = selGOProb[2];

                    currentPExpRow[3] = selGOProb[3];

                    currentPExpRow[4] = selGOProb[4];

                    currentPExpRow[5] = selGOProb[5];
                    break;





            }



            for (int j = 0; j < topList.Count; j++)
            {

                GameObject currentTopGO = topList[j];

                // When the column below is already correct, a chip of the finished type for this
                // cell is skipped, so the move does not rebuild the finished stack.
                if (canCheck && LevelManager.GetChipTypeFromGO(currentTopGO) == (ChipsType)finishArray[indexselOfNull.x, indexselOfNull.y, indexselOfNull.z])

                {

                    continue;

                }

                // The chip directly under the landing cell is skipped, because lifting it would
                // leave the cell with nothing beneath it.
                if (indexselOfNull.z > 0 && GetGOToIndexP(new VecInt3D(indexselOfNull.x, indexselOfNull.y, indexselOfNull.z - 1)) == currentTopGO)

                {

                    continue;

                }

                // The list a chip is in tells how often it has moved, the last one five or more
                // times. The move count picks which weight from currentPExpRow the chip gets.
                if (movedFiveTimesGOList.Contains(currentTopGO))

                {

                    for (int t = 0; t < currentPExpRow[5]; t++)

                    {

                        targetGOList.Add(currentTopGO);

                    }

                }

                else if (movedFourTimesGOList.Contains(currentTopGO))

                {

                    for (int t = 0; t < currentPExpRow[4]; t++)

                    {

                        targetGOList.Add(currentTopGO);

                    }

                }

                else if (movedThriceGOList.Contains(currentTopGO))

                {

                    for (int t = 0; t < currentPExpRow[3]; t++)

                    {

                        targetGOList.Add(currentTopGO);

                    }

                }

                else if (movedTwiceGOList.Contains(currentTopGO))

                {

                    for (int t = 0; t < currentPExpRow[2]; t++)

                    {

                        targetGOList.Add(currentTopGO);

                    }

                }

                else if (movedOnceGOList.Contains(currentTopGO))

                {

                    for (int t = 0; t < currentPExpRow[1]; t++)

                    {

                        targetGOList.Add(currentTopGO);

                    }

                }

                else

                {

                    for (int t = 0; t < currentPExpRow[0]; t++)

                    {

                        targetGOList.Add(currentTopGO);

                    }

                }

            }

            Debug.Log("Check");

            // Repeated entries make the chance of each chip proportional to its weight.
            GameObject targetGO = targetGOList.Count > 0 ? targetGOList[Random.Range(0, targetGOList.Count)] : null;

            // No chip had a positive weight, so the pass is used up without a move.
            if (targetGO == null)

            {

                continue;

            }


            // Moves are scored 1 for the first, 0.5 for the second, 0.7 for the third, 0.8 for the
            // fourth and fifth, and 1 for any later one. Example HardNess 3: three first moves sum
            // to 3 and end the loop.
            if (movedFiveTimesGOList.Contains(targetGO))

            {

                currentHardNess += 1f;

            }

            else if (movedFourTimesGOList.Contains(targetGO))

            {
                movedFiveTimesGOList.Add(targetGO);

                movedFourTimesGOList.Remove(targetGO);

                currentHardNess += 0.8f;
            }

            else if (movedThriceGOList.Contains(targetGO))

            {
                movedFourTimesGOList.Add(targetGO);

                movedThriceGOList.Remove(targetGO);

                currentHardNess += 0.8f;
            }

            else if (movedTwiceGOList.Contains(targetGO))

            {
                movedThriceGOList.Add(targetGO);

                movedTwiceGOList.Remove(targetGO);

                currentHardNess += 0.7f;
            }

            else if (movedOnceGOList.Contains(targetGO))

            {

                movedTwiceGOList.Add(targetGO);



                movedOnceGOList.Remove(targetGO);

                currentHardNess += 0.5f;

            }

            else

            {

                movedOnceGOList.Add(targetGO);

                currentHardNess += 1f;

            }

            Debug.Log("traget Index vec " + indexselOfNull.x + " " + indexselOfNull.y + " " + indexselOfNull.z);

            // Moves the chip and clears its old cell in both lists.
            PlaceTheChipAndClearCurrentP(indexselOfNull, targetGO);

            // currentHardNess starts from zero on each call, so each generation moves up to HardNess.
            if (currentHardNess>=HardNess)

            {

                break;

            }



        }

        // The mirror fill comes after all moves, and the line swaps come last so they work on the
        // mirrored board.
        FillOpposite();

        SwapMidBalls();

    }



    /// <summary>
    /// Scans only the shuffled side. An empty cell goes into nullList when it is on the bottom
    /// layer or the cell below it holds a chip.
    /// </summary>
    private void RefreshTopAndNullList()

    {

        topList.Clear();

        nullList.Clear();

        for (int i = 0; i < indexOfNormalListForCurrentList.Count; i++)
        {

            GameObject go = chipList[indexOfNormalListForCurrentList[i]];

            if (IsTop(go))

            {

                topList.Add(go);

            }

            if (go == null)

            {

              

                VecInt3D ind = GetIndexToI(indexOfNormalListForCurrentList[i]);

                if (ind.z <= 0)

                {

                    nullList.Add(indexOfNormalListForCurrentList[i]);

                }

                else if (GetGOToIndexP(new VecInt3D(ind.x, ind.y, ind.z - 1)) != null)

                {

                    nullList.Add(indexOfNormalListForCurrentList[i]);

                }

            }

        }

    }



    /// <summary>
    /// Finds pairs of same-type chips on the mirror line and hands each pair to SwapWithNormal; a
    /// chip with no partner stays where it is.
    /// </summary>
    private void SwapMidBalls()

    {

        Debug.Log("Mid List Count :" + indexOfMidListForCurrentList.Count);

        if (indexOfMidListForCurrentList.Count > 0)

        {

            List<GameObject> midballList = new List<GameObject>();



            foreach (int index in indexOfMidListForCurrentList)

            {

                GameObject go = chipList[index];

                if (go != null)

                {

                    midballList.Add(go);

                }

            }

            Debug.Log("Mid ball List Count :" + midballList.Count);

            for (int i = 0; i < midballList.Count; i++)

            {

                GameObject mbgo1 = midballList[i];

                ChipsType type = LevelManager.GetChipTypeFromGO(mbgo1);

                Debug.Log(type);

                GameObject mbgo2 = null;

                for (int j = 0; j < midballList.Count; j++)

                {

                    if (j != i && LevelManager.GetChipTypeFromGO(midballList[j]) == type)

                    {

                        mbgo2 = midballList[j];

                        break;

                    }

                }

                if (mbgo1 != null && mbgo2 != null)
                {

                    // mbgo1 sat at index i and is removed, so i steps back to revisit the entry
                    // that slides into its slot.
                    i--;

                    midballList.Remove(mbgo1);

                    midballList.Remove(mbgo2);

                    SwapWithNormal(mbgo1, mbgo2);

                }







            }
        }

    }



    /// <summary>
    /// Trades go1 and go2 for a chip on the shuffled side and the chip on its mirrored cell, so the
    /// pair ends up on two mirrored cells. Nothing moves if that mirrored cell is empty.
    /// </summary>
    private void SwapWithNormal(GameObject go1,GameObject go2)

    {

        Debug.Log("Swap With Normals");

        int indexN=0;

        // With no chip on the shuffled side there is none to swap with, and the pair stays on the
        // middle line.
        if (!indexOfNormalListForCurrentList.Exists(i => chipList[i] != null))
        {
            return;
        }

        // Keeps drawing random cells on the shuffled side until it finds one holding a chip.
        do

        {

            indexN = indexOfNormalListForCurrentList[ Random.Range(0, indexOfNormalListForCurrentList.Count)];

        } while (chipList[indexN] == null);



       

        VecInt3D selInd = GetIndexToI(indexN);

        VecInt3D selOpInd = GetOppositeIndex(selInd, midOfFinish, traStart, levelManager.currentLevelDetails);



        if(GetGOToIndexP(selOpInd)!=null)

        {           

            GameObject localGo1 = chipList[indexN];

            GameObject localGo2 = GetGOToIndexP(selOpInd);



            // Both line positions are read before any placement, because after the first placement
            // go1's slot holds localGo1 and go1 could no longer be found.
            VecInt3D gInd1 = GetIndexForGOP(go1);

            VecInt3D gInd2 = GetIndexForGOP(go2);



            // The variant that does not clear the source is enough here, because each of the four
            // cells receives a new chip.
            PlaceTheChipAndClearCurrentAtEditStart(localGo1, new Vector3(gInd1.x, gInd1.y, gInd1.z), levelManager.currentLevelDetails);

            PlaceTheChipAndClearCurrentAtEditStart(localGo2, new Vector3(gInd2.x, gInd2.y, gInd2.z), levelManager.currentLevelDetails);

            PlaceTheChipAndClearCurrentAtEditStart(go1, new Vector3(selInd.x, selInd.y, selInd.z), levelManager.currentLevelDetails);

            PlaceTheChipAndClearCurrentAtEditStart(go2, new Vector3(selOpInd.x, selOpInd.y, selOpInd.z), levelManager.currentLevelDetails);



            Debug.Log("Ball Swaped");



        }



    }



    /// <summary>
    /// Returns the mirror cell of vec on the same layer. Example fieldCol 5, yHalf with traStart
    /// yHalf: hafCol is 2 and (1,0) maps to (1,4); with any other traStart it maps to (3,4).
    /// </summary>
    private VecInt3D GetOppositeIndex(VecInt3D vec, MidOfFinish midFin, TragetStart trSt, LevelDetails det)

    {

        if (midFin == MidOfFinish.yHalf)

        {

            // 2*hafCol - y equals fieldCol - 1 - y, a whole number even when hafCol is a half, so
            // FloorToInt only converts it to an int.
            float hafCol = (det.fieldCol - 1) / 2f;

            if (trSt == TragetStart.yHalf)

            {

                return new VecInt3D(vec.x, Mathf.FloorToInt(hafCol - vec.y + hafCol), vec.z);

            }

            else

            {

                return new VecInt3D(det.fieldCol-1-vec.x, Mathf.FloorToInt(hafCol - vec.y + hafCol), vec.z);

            }

        }

        else if (midFin == MidOfFinish.xHalf)

        {

            float hafCol = (det.fieldCol-1) / 2f;

            if (trSt == TragetStart.xHalf)

            {
                Debug.Log("sel " + vec.x + " " + vec.y + " " + vec.z + " Opposite Index " + (hafCol - vec.x + hafCol) + " " + vec.y + " " + vec.z);

                return new VecInt3D(Mathf.FloorToInt(hafCol - vec.x + hafCol), vec.y, vec.z);

            }

            else

            {

                return new VecInt3D(Mathf.FloorToInt(hafCol - vec.x + hafCol), det.fieldCol - 1 - vec.y, vec.z);

            }

        }

        else if (midFin == MidOfFinish.firstCross)

        {

            if (trSt == TragetStart.FirstCross)

            {

                // Swapping the coordinates reflects across the diagonal where x equals y.
                return new VecInt3D(vec.y,vec.x , vec.z);

            }

            else

            {

                return new VecInt3D(det.fieldCol-1-vec.x , det.fieldCol-1-vec.y , vec.z);

            }

        }

        else if (midFin == MidOfFinish.secCross)

        {

            if (trSt == TragetStart.SecCross)

            {

                // Example fieldCol 4: (0,1) maps to (2,3), a reflection across the other diagonal.
                return new VecInt3D(det.fieldCol - 1 - vec.y, det.fieldCol - 1 - vec.x,vec.z);

            }

            else

            {

                return new VecInt3D(det.fieldCol - 1 - vec.x, det.fieldCol - 1 - vec.y, vec.z);

            }

        }

        else

        {

            return new VecInt3D(0, 0, 0);

        }

    }



    /// <summary>
    /// First empties every mirrored cell in both lists, while oppositeGOList still holds the chips.
    /// Then, for each chip on the shuffled side, it places a same-type chip from that list on the
    /// mirror cell, and cells with no match are filled at random at the end.
    /// </summary>
    private void FillOpposite()

    {

        for (int i = 0; i < indexOfNormalListForCurrentList.Count; i++)

        {

            VecInt3D oppositeIndex = GetOppositeIndex(GetIndexToI(indexOfNormalListForCurrentList[i]), midOfFinish, traStart, levelManager.currentLevelDetails);

            LevelManager.ChangeValToList(null, new Vector3(oppositeIndex.x, oppositeIndex.y, oppositeIndex.z), levelManager.current3DSize, chipList);

            // chips3DList sits one layer higher, which is why z is raised by one.
            LevelManager.ChangeValToList(null, new Vector3(oppositeIndex.x, oppositeIndex.y, oppositeIndex.z + 1), levelManager.current3DSize, levelManager.chips3DList);
        }

        Debug.Log("Null Initilization To ChipList is Finish");

        List<VecInt3D> nullIndexPos = new List<VecInt3D>();

        for (int i = 0; i < indexOfNormalListForCurrentList.Count; i++)

        {

            GameObject go = chipList[indexOfNormalListForCurrentList[i]];

            if (go != null)

            {

                VecInt3D oppositeIndex = GetOppositeIndex(GetIndexToI(indexOfNormalListForCurrentList[i]), midOfFinish, traStart, levelManager.currentLevelDetails);

                ChipsType type = LevelManager.GetChipTypeFromGO(go);

                if (oppositeGOList.Count > 0)

                {

                    int count = 0;

                    int oppositeCount = oppositeGOList.Count;

                    for (count = 0; count < oppositeCount; count++)

                    {

                        if (LevelManager.GetChipTypeFromGO(oppositeGOList[count]) == type)

                        {

                            PlaceTheChipAndClearCurrentAtEditStart(oppositeGOList[count], new Vector3(oppositeIndex.x, oppositeIndex.y, oppositeIndex.z), levelManager.currentLevelDetails);

                            oppositeGOList.RemoveAt(count); break;

                        }



                    }

                    // The inner loop only runs out to oppositeCount when no type matched.
                    if (count >= oppositeCount)

                    {

                        nullIndexPos.Add(oppositeIndex);

                    }



                    // Stops matching once the chips left are no more than the cells waiting for
                    // one.
                    if (oppositeGOList.Count <= nullIndexPos.Count)

                    {

                        break;

                    }



                }

                else

                {

                    Debug.Log("Opposit Count is Less Than Zero");

                }

                    

            }

        }

        // Leftover chips fill the unmatched cells at random, whatever their type; any cells beyond
        // the number of leftovers stay empty.
        foreach (VecInt3D pos in nullIndexPos)

        {

            if (oppositeGOList.Count > 0)

            {

                int currIndex = Random.Range(0, oppositeGOList.Count);

                PlaceTheChipAndClearCurrentAtEditStart(oppositeGOList[currIndex], new Vector3(pos.x, pos.y, pos.z), levelManager.currentLevelDetails);

                oppositeGOList.RemoveAt(currIndex);

            }

        }



    }

    /// <summary>
    /// Counts the finished cells in the column from vec.z up to the top layer. Example: with a
    /// column finished at z 0 to 2, vec.z 1 gives 2.
    /// </summary>
    private int DepthFromFinish(VecInt3D vec)

    {



        int count = 0;

        for (int i = vec.z; i < Mathf.FloorToInt(levelManager.current3DSize.z); i++)

        {

            if (finishArray[vec.x, vec.y, i] != 0)

            {

                ++count;

            }

        }

        return count;

    }



    /// <summary>
    /// Position of the first occurrence of go in chipList.
    /// </summary>
    public VecInt3D GetIndexForGOP(GameObject go)

    {

        Vector3 ind = GetIndexToGO(go, levelManager.current3DSize, chipList);

        return new VecInt3D(Mathf.FloorToInt(ind.x), Mathf.FloorToInt(ind.y), Mathf.FloorToInt(ind.z));

    }



    /// <summary>
    /// Chip at the given coordinates, or null for an empty cell.
    /// </summary>
    public GameObject GetGOToIndexP(VecInt3D vec)

    {

        return GetGOTOIndex(new Vector3(vec.x, vec.y, vec.z), levelManager.current3DSize, chipList);

    }



    public void PlaceTheChipAndClearCurrentP(VecInt3D index, GameObject chip)

    {

        PlaceTheChipAndClearCurrent(chip, new Vector3(index.x, index.y, index.z), levelManager.currentLevelDetails);

    }

    public int GetIToIndexP(Vector3 ind)

    {

        return GetIToIndex(ind, levelManager.current3DSize);

    }





    /// <summary>
    /// Compares each layer below the cell with finishArray; a cell on the bottom layer has nothing
    /// below it and gives true.
    /// </summary>
    private bool IsCheckForColor(VecInt3D indexselOfNull)

    {

        for (int k = 0; k < indexselOfNull.z; k++)

        {

            if (LevelManager.GetChipTypeFromGO(GetGOToIndexP(new VecInt3D(indexselOfNull.x, indexselOfNull.y, k))) != (ChipsType)finishArray[indexselOfNull.x, indexselOfNull.y, k])

            {

                return false;

            }

        }

        return true;

    }



    /// <summary>
    /// A chip that is null or not in chipList never counts as top.
    /// </summary>
    private bool IsTop(GameObject go)

    {

        if (go != null)

        {

            if (chipList.Contains(go))

            {

                VecInt3D ind = GetIndexForGOP(go);

                // Checked before reading the cell above, which would lie past the last layer.
                if (ind.z >= levelManager.current3DSize.z - 1)

                {

                    return true;

                }

                GameObject topGO = GetGOToIndexP(new VecInt3D(ind.x, ind.y, ind.z + 1));

                if (topGO == null)

                {

                    return true;

                }

                return false;

            }

            else

            {

                return false;

            }

        }

        else

        {



            return false;

        }

    }







    /// <summary>
    /// Inverse of GetGOTOIndex. Example size 5x5x3 and index 36: z = 36/25 = 1, remainder 11, y =
    /// 11/5 = 2, x = 1.
    /// </summary>
    private Vector3 GetIndexToGO(GameObject go, Vector3 size3D, List<GameObject> chipLis)

    {

        int ind = chipLis.IndexOf(go);

        int z = ind / Mathf.FloorToInt(size3D.x * size3D.y);

        int indInLayer = ind % Mathf.FloorToInt(size3D.x * size3D.y);

        int y = indInLayer / Mathf.FloorToInt(size3D.x);

        int x = indInLayer % Mathf.FloorToInt(size3D.x);



        

        

        return new Vector3(x, y, z);

    }

    private GameObject GetGOTOIndex(Vector3 idex, Vector3 size3D, List<GameObject> chipList)

    {

        // Example size 5x5x3 and cell (1,2,1): 1 + 10 + 25 = 36.
        int ind = Mathf.FloorToInt(idex.x) + Mathf.FloorToInt(idex.y * size3D.x) + Mathf.FloorToInt(idex.z * size3D.x * size3D.y);

        return chipList[ind];

    }



    /// <summary>
    /// Does nothing when chip is null.
    /// </summary>
    private void PlaceTheChipAndClearCurrent(GameObject chip, Vector3 indexVec, LevelDetails det)

    {

        if (chip != null)

        {

            // Converts the cell to a local position: x steps along moveRight, y along moveLeft and
            // z along moveUp, starting from startPoint.
            Vector3 destination = det.startPoint + (indexVec.x * det.moveRight) + (indexVec.y * det.moveLeft) + (indexVec.z * det.moveUp);

            // The source cell is read before the lists change, because the lookup goes through
            // IndexOf.
            VecInt3D ind = GetIndexForGOP(chip);

            Vector3 sourceInd = new Vector3(ind.x, ind.y, ind.z);

            chip.transform.localPosition = destination;

            LevelManager.ChangeValToList(chip, indexVec, levelManager.current3DSize, chipList);

            LevelManager.ChangeValToList(null, sourceInd, levelManager.current3DSize, chipList);

            LevelManager.ChangeValToList(chip, indexVec + new Vector3(0, 0, 1), levelManager.current3DSize, levelManager.chips3DList);

            LevelManager.ChangeValToList(null, sourceInd + new Vector3(0, 0, 1), levelManager.current3DSize, levelManager.chips3DList);

            // Draw order is 2*fieldCol - 2 - x - y within a layer plus 2*fieldCol - 1 per layer,
            // so each higher layer draws above all lower ones. Example fieldCol 5: one layer spans
            // 0 to 8 and the next starts at 9.
            int sortingNum = 2 * det.fieldCol - 2 - Mathf.FloorToInt(indexVec.x) - Mathf.FloorToInt(indexVec.y) + (2 * det.fieldCol - 2 + 1) * Mathf.FloorToInt(indexVec.z);

            chip.GetComponent<SpriteRenderer>().sortingOrder = sortingNum;

        }



    }



    /// <summary>
    /// Same placement and draw order as PlaceTheChipAndClearCurrent, but the source cell is left as
    /// it is, so callers must already have cleared or refilled it.
    /// </summary>
    private void PlaceTheChipAndClearCurrentAtEditStart(GameObject chip, Vector3 indexVec, LevelDetails det)

    {

        Vector3 destination = det.startPoint + (indexVec.x * det.moveRight) + (indexVec.y * det.moveLeft) + (indexVec.z * det.moveUp);

        chip.transform.localPosition = destination;

        LevelManager.ChangeValToList(chip, indexVec, levelManager.current3DSize, chipList);

        LevelManager.ChangeValToList(chip, indexVec + new Vector3(0, 0, 1), levelManager.current3DSize, levelManager.chips3DList);

        int sortingNum = 2 * det.fieldCol - 2 - Mathf.FloorToInt(indexVec.x) - Mathf.FloorToInt(indexVec.y) + (2 * det.fieldCol - 2 + 1) * Mathf.FloorToInt(indexVec.z);

        chip.GetComponent<SpriteRenderer>().sortingOrder = sortingNum;

    }



    private int GetIToIndex(Vector3 index, Vector3 size3D)

    {

        // Uses the same flat layout as GetGOTOIndex.
        return Mathf.FloorToInt(index.x) + Mathf.FloorToInt(index.y * size3D.x) + Mathf.FloorToInt(index.z * size3D.x * size3D.y);

    }



    /// <summary>
    /// Turns a flat index into integer coordinates through LevelManager.GetIndex with the current
    /// level details.
    /// </summary>
    private VecInt3D GetIndexToI(int i)

    {

        Vector3 ind = LevelManager.GetIndex(i, levelManager.currentLevelDetails);

        return new VecInt3D(Mathf.FloorToInt(ind.x), Mathf.FloorToInt(ind.y), Mathf.FloorToInt(ind.z));

    }



}
