/*
 * Level-selection panel that, each time it is enabled, lays out one pooled tile per level set in
 * list order, shows the player's points and polls for a rewarded video. Tapping an unlocked tile
 * loads its level, while a locked one opens the unlock popup. Loading a level, the back button and
 * Escape all leave through DisableMe, which raises the static OnDisableMe event before
 * deactivating. A finished rewarded video grants 2 points while game time is paused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using ButtonSystem;

public class SelectionUIPannelScript : MonoBehaviour
{
	[SerializeField]
	private Transform contentParent;
	[SerializeField]
	private GameObject tilePrefab;
	[SerializeField]
	private PopUpForUnlockPoints popUpForUnlockPoints;

	[SerializeField]
	private GameObject rewardSucessGO;
	[SerializeField]
	private GameObject rewardButtonGO;
	[SerializeField]
	private ShowNumbers showNumberPoints;

	public static event System.Action OnDisableMe;

	private void Start ()
	{
	}

	private void OnEnable()
	{
		// Points are drawn once here and then kept current through the event; OnDisable removes
		// the handler, so each enable holds a single subscription.
		showNumberPoints.ShowNumber(GameManagerScript.GetPoints());
		GameManagerScript.OnPointsChanged += OnPointsChanged;
		StartCoroutine(CheckForAdsReady());

		List<LevelSet> levelToSpawn = LevelHandler.instance.levelSetList;
		
		for (int i = 0;i< levelToSpawn.Count;i++)
		{
			LevelSet levSet = levelToSpawn[i];
			
			string unlockKey = LevelUIManager.unlockedLevStr + levSet.id;
			// A missing key reads as 0, so a level stays locked until its key holds a nonzero
			// value.
			bool isLock = PlayerPrefs.GetInt(unlockKey, 0) == 0;
			
			IPoolObj pObj = ObjectPoolScript.instance.GetGO(typeof(IPoolUIObj));
			ITileButton uiTile = (pObj as IPoolUIObj).tileBtn;
			
			if(uiTile.transform.parent != contentParent)
			{
				Debug.Log("Setting UITile Parent:" + (uiTile.transform.parent == null ?"": uiTile.transform.parent.name));
				uiTile.transform.parent = contentParent;
			}
			else
			{
				Debug.Log("Already UITile Parent:" + (uiTile.transform.parent == null ?"": uiTile.transform.parent.name));
			}
			
			// Pooled tiles can come back in any order; the sibling index puts tile i at position i
			// under the content parent.
			uiTile.transform.SetSiblingIndex(i);
			
			// levSet, isLock and uiTile are declared inside the loop, so each tile's callback
			// captures its own values rather than the last iteration's.
			uiTile.Init(new LevelTileUI.LevelTile(levSet.id,isLock), ()=>{
				if(isLock)
				{
					PopUP(levSet.id,((bool sucess) =>
                	{
                		if(!sucess)return;
                        
						// After a successful unlock the tile is reinitialised as unlocked; the
						// level loads only on a later tap through this new callback.
						uiTile.Init(new LevelTileUI.LevelTile(levSet.id, false), () =>
						{
							LevelManager.instance.LoadLevel(levSet.id);
							DisableMe();
						});
                	}));
                }
                else
                {
					LevelManager.instance.LoadLevel(levSet.id);                    				
				    DisableMe();
				}
            });

			// Assigning transform.parent keeps the world scale, so the local scale is reset after
			// reparenting.
			uiTile.transform.localScale = Vector3.one;
		}
		
	}

	private IEnumerator CheckForAdsReady()
	{
		// Polls every 3 seconds, hiding the reward button until the rewarded video placement is
		// ready; StopAllCoroutines in OnDisable ends the loop.
		while (!Advertisement.IsReady("rewardedVideo"))
		{
			rewardButtonGO.SetActive(false);
			yield return new WaitForSeconds(3f);
		}
		rewardButtonGO.SetActive(true);
	}

	private void OnDisable()
	{

		StopAllCoroutines();

		GameManagerScript.OnPointsChanged -= OnPointsChanged;
	}

	private void OnPointsChanged(int points)
	{
		showNumberPoints.ShowNumber(points);
	}

	public void PopUP(int points, System.Action<bool> callback = null)
	{
		popUpForUnlockPoints.SetPointsAndActivate(points, callback);
	}

	public void UnLockPointButton()
	{
		UIManagerScript.instance.pointsPannel.GetComponent<PointsPannelScript>().Activate(PointsPannelScript.BackState.LEVELS);
	}

	private void DisableMe()
	{
		if(OnDisableMe != null)
		{
			OnDisableMe();
		}
		gameObject.SetActive(false);
	}

	public void BackButton()
	{
		UIManagerScript.instance.SetActivePannel(UIManagerScript.instance.menuPannel);
		
		// Range with int arguments excludes the upper bound, giving 0 to 4, so an interstitial
		// shows on about one back press in five.
		if(UnityEngine.Random.Range(0,5) ==0)
		{
			AdmobController.instance.ShowInterstial();
		}

		DisableMe();
	}

	public void ShowRewardedAd()
	{
		if (Advertisement.IsReady("rewardedVideo"))
		{
			var options = new ShowOptions { resultCallback = (ShowResult result) => {
                
				if(result == ShowResult.Finished)
				{
					GameManagerScript.AddPoints(2);

					rewardSucessGO.SetActive(true);
				}

				// Time was frozen when the ad started; it resumes whatever the result, and only a
				// Finished result grants points.
				Time.timeScale = 1f;
				isShowingAds = false;
			} };
			Advertisement.Show("rewardedVideo", options);
			isShowingAds = true;
			Time.timeScale =0f;

			Debug.Log("Showing Ads");
		}
	}

	bool isShowingAds;

	void Update()
	{
		// While an ad is showing Escape is ignored; otherwise it acts as Back unless the points
		// panel is open.
		if(isShowingAds) return;
		
		if(Input.GetKeyDown(KeyCode.Escape) && !UIManagerScript.instance.pointsPannel.activeSelf)
		{
			BackButton();
		}
	}
}
