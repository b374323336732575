using UnityEngine;

//code for the game's settings: sound, points, played levels, score and ads
public class GameManagerScript : MonoBehaviour
{
    public static GameManagerScript instance;//"instance of this script"
    public static string audioStr = "AUDIO";//"key name of sound setting"
    public static string highScoreStr = "HIGHSCORE";//"key name of high score"
    public static string removeAdsStr = "REMOVEADS";//"key name of removed ads"
    public static int score;//"score of this play"
    public static event System.Action<int> OnPointsChanged;//"called with the new points"

    //sound on or off, kept in PlayerPrefs, on while unset
    public bool isAudio
    {
        get { return PlayerPrefs.GetInt(audioStr, 1) == 1; }
        set { PlayerPrefs.SetInt(audioStr, value ? 1 : 0); }
    }

    void Awake()
    {
        instance = this;
    }

    public bool IsLevelPlayed(int lev)
    {
        return PlayerPrefs.GetInt(LevelUIManager.playedLvStr + lev) == 1;
    }

    public void SetPlayedLev(int lev)
    {
        PlayerPrefs.SetInt(LevelUIManager.playedLvStr + lev, 1);
    }

    //adds the points of a finished level, fewer moves give more
    public static void CalculateScore(int lev, int move)
    {
        score += Mathf.Max(10, 100 * lev - 10 * move);
    }

    public static int GetPoints()
    {
        return PlayerPrefs.GetInt(LevelUIManager.unlockepointsStr);
    }

    //adds n points, or spends them when n is negative
    public static void AddPoints(int n)
    {
        int points = GetPoints() + n;
        PlayerPrefs.SetInt(LevelUIManager.unlockepointsStr, points);
        if (OnPointsChanged != null)
        {
            OnPointsChanged(points);
        }
    }

    public static void RemoveADs()
    {
        PlayerPrefs.SetInt(removeAdsStr, 1);
    }

    public static void ShareViaMail()
    {
        string subject = System.Uri.EscapeDataString("Play this puzzle game");
        string body = System.Uri.EscapeDataString(UIManagerScript.millionTheGameLink);
        Application.OpenURL("mailto:?subject=" + subject + "&body=" + body);
    }
}
