using UnityEngine;

/// <summary>
/// One level read from the level file: its id, its size and the start and finish layouts
/// </summary>
public class LevelSet
{
    public int id;//Level number
    public string startStr;//Comma separated chip types at start
    public string finishedStr;//Comma separated chip types when finished
    public Vector3 size3D;//Board side in x and y, number of chip layers in z

    /// <summary>
    /// Chips at start, one per cell after the base layer
    /// </summary>
    public int[] startInts
    {
        get { return ToInts(startStr); }
    }

    /// <summary>
    /// Chips when finished, one per cell after the base layer
    /// </summary>
    public int[] finishedInts
    {
        get { return ToInts(finishedStr); }
    }

    /// <summary>
    /// Reads the size from "x,y,z"
    /// </summary>
    public void SizeFromStr(string str)
    {
        int[] size = ToInts(str);
        size3D = new Vector3(size[0], size[1], size[2]);
    }

    private static int[] ToInts(string str)
    {
        string[] parts = str.Split(',');
        int[] ints = new int[parts.Length];
        for (int i = 0; i < parts.Length; i++)
        {
            ints[i] = int.Parse(parts[i].Trim());
        }
        return ints;
    }
}
