/*
 * Keeps references to the UI panels and switches between them: SetActivePannel shows one panel and
 * hides every other listed one, and a LevelManager.LevelLoaded handler switches to the gameplay
 * panel, turns on the play field objects and hides the level UI manager object.
 */
using UnityEngine;
using System.Collections.Generic;
using GoogleMobileAds.Api;

public class UIManagerScript : MonoBehaviour
{

	/// <summary>
	/// Assigned in Awake; the last instance to awaken wins.
	/// </summary>
	public static UIManagerScript instance;

    public GameObject graPosGO;
    public GameObject fieldPosGO;
    public GameObject levUIManagerGO;

	public GameObject gamePlayPannel;
	public GameObject gameOverPannel;
	public GameObject menuPannel;
	public GameObject selectionPannel;
	public GameObject pointsPannel;

	public Sprite[] soundSpriteSet;

	public static string TalbeRenLink = "http://www.publisher.example";
	public static string millionTheGameLink = "http://www.game-site.example";
	public static string millionTheMovieLink = "http://www.movie-site.example";
	public static string rateURL = "";



	public List<GameObject> pannelList = new List<GameObject>();

	private void Awake()
	{
		instance = this;
	}

	void Start ()
	{
		// The list is filled in Start, so a SetActivePannel call before then hides nothing.
		pannelList.Add(gamePlayPannel);
		pannelList.Add(gameOverPannel);
		pannelList.Add(menuPannel);
		pannelList.Add(selectionPannel);
		pannelList.Add(pointsPannel);

		// Subscribed here and removed in OnDestroy, so the static event stops calling this manager
		// once it is destroyed.
		LevelManager.LevelLoaded+= LevelLoaded;
	}

	void OnDestroy ()
	{
		LevelManager.LevelLoaded-= LevelLoaded;
	}

	void Update ()
	{	
	}

	public void SetActivePannel(GameObject go)
	{
		// The target is shown first, even if it isn't in pannelList.
		go.SetActive(true);
		foreach(GameObject goC in pannelList)
		{
			if(goC !=go)
			{
				if(goC.activeSelf)
				{
					goC.SetActive(false);
				}
			}
		}
	}

	void LevelLoaded()
	{
		if(!gamePlayPannel.activeSelf)
		{
			gamePlayPannel.SetActive(true);
		}

        if (!graPosGO.activeSelf)
        {
            graPosGO.SetActive(true);
        }
        if (!fieldPosGO.activeSelf)
        {
            fieldPosGO.SetActive(true);
        }
        if (levUIManagerGO.activeSelf)
        {
            levUIManagerGO.SetActive(false);
        }

		foreach(GameObject goC in pannelList)
		{
			if(goC !=gamePlayPannel)
			{
				if(goC.activeSelf)
				{
					goC.SetActive(false);
				}
			}
		}
	}

	public void ClickButt(Transform go)
	{
		// Buttons without an Animator are ignored.
		Animator anim = go.GetComponent<Animator>();
		if(anim != null)
		{
			anim.SetTrigger("IsClick");
		}
	}
}
