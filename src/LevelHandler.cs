using System.Collections.Generic;
using UnityEngine;
using System.Xml;


/// <summary>
/// Level handler class
/// </summary>
public class LevelHandler : MonoBehaviour
{

    public static LevelHandler instance;//Instace of the level handler

    /// <summary>
    /// Level details document
    /// </summary>
    private XmlDocument levelDoc;

    /// <summary>
    /// List of XML nodes
    /// </summary>
    private XmlNodeList levelList;

    /// <summary>
    /// List of level sets
    /// </summary>
    public List<LevelSet> levelSetList
    {
        get;
        private set;
    }

    // Use this for initialization
    void Awake()
    {
        instance = this;
        levelSetList = new List<LevelSet>();
        levelDoc = new XmlDocument();
        LoadLevelFromXML();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// To get level set
    /// </summary>
    /// <param name="i">level nu</param>
    /// <returns>Level set</returns>
    public LevelSet GetLevSet(int i) 
    {
        // Linear search by id; returns null when no level has id i.
        for (int j = 0; j < levelSetList.Count; j++)
        {
            if (levelSetList[j].id == i) { return levelSetList[j]; }
        }
        return null;
    }

    /// <summary>
    /// Loading the levels from XML 
    /// </summary>
    private void LoadLevelFromXML() {
        // Reads the "Levels" text asset from a Resources folder; if it is missing, the cast yields
        // null and reading its text throws.
        TextAsset textAsset = (TextAsset)Resources.Load("Levels", typeof(TextAsset));//Loading form
        levelDoc.LoadXml(textAsset.text);//Loading form
        levelSetList.Clear();
        // Every "level" element anywhere in the document becomes one LevelSet, in document order;
        // unknown child elements are ignored.
        levelList = levelDoc.GetElementsByTagName("level");//Loading form
        foreach (XmlNode x in levelList)
        {
            XmlNodeList childNodeList = x.ChildNodes;
            LevelSet levSets = new LevelSet();
            foreach (XmlNode y in childNodeList)
            {
                if (y.Name == "levelName")
                {
                    // Throws on a non-numeric levelName, which aborts loading of every level after
                    // it.
                    levSets.id = int.Parse(y.InnerText);

                }
                else if (y.Name == "start")
                {
                    levSets.startStr = y.InnerText;
                }
                else if (y.Name == "finish")
                {
                    levSets.finishedStr = y.InnerText;
                }
                else if (y.Name == "size3D")
                {
                    levSets.SizeFromStr(y.InnerText);
                }
            }
            
            // Duplicate ids are kept as separate entries; GetLevSet returns the first match,
            // LoadLevel the last.
            levelSetList.Add(levSets);
        }
    }
}
