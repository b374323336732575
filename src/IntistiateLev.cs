using UnityEngine;
using System.Collections.Generic;

//code for the preview of a level on its level page
public class IntistiateLev : MonoBehaviour
{
    public ShowNumbersViaSpriteRen showNumbers;//"shows the level number"
    public Transform finishTrans;//"position of the finished chips"
    public Transform startTrans;//"position of the chips at start"
    public IPoolObj[] childGOList = new IPoolObj[0];//"pooled chips of the preview"

    //page i shows level i + 1
    public void InstiateByI(int i)
    {
        // Page i shows level i + 1, so page 0 shows level 1.
        showNumbers.ShowNumberAndUpDateSprite(i + 1);
        LevelSet levSet = LevelHandler.instance.GetLevSet(i + 1);
        // Without a level set only the number is shown, and the chip list keeps what it held.
        if (levSet == null)
        {
            return;
        }
        LevelDetails det = null;
        // The last detail whose side matches the level's x size is used.
        foreach (LevelDetails d in LevelManager.instance.levelDetails)
        {
            if (d.fieldCol == levSet.size3D.x)
            {
                det = d;
            }
        }
        List<IPoolObj> chips = new List<IPoolObj>(LevelManager.instance.InstiateChipsForUIByString(levSet.finishedInts, det, finishTrans, ChipColorType.gray));
        chips.AddRange(LevelManager.instance.InstiateChipsForUIByString(levSet.startInts, det, startTrans, ChipColorType.normal));
        childGOList = chips.ToArray();
    }
}
