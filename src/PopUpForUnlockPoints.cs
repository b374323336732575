using UnityEngine;

//popup that unlocks a level for as many points as its number
public class PopUpForUnlockPoints : SimplePopUp
{
    public ShowNumbers showNumbers;//"shows the cost"
    private int level;//"level to unlock, also its cost"
    private System.Action<bool> callback;//"told if the level was unlocked"

    public void SetPointsAndActivate(int points, System.Action<bool> callback = null)
    {
        level = points;
        this.callback = callback;
        showNumbers.ShowNumber(points);
        gameObject.SetActive(true);
    }

    //event for button click
    public void UnlockButton()
    {
        bool sucess = GameManagerScript.GetPoints() >= level;
        if (sucess)
        {
            GameManagerScript.AddPoints(-level);
            PlayerPrefs.SetInt(LevelUIManager.unlockedLevStr + level, 1);
        }
        Close(sucess);
    }

    //event for button click
    public void CloseButton()
    {
        Close(false);
    }

    private void Close(bool sucess)
    {
        OkButton();
        if (callback != null)
        {
            callback(sucess);
        }
    }
}
