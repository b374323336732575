/*
 * Drives a horizontally scrolling world-space level carousel from mouse or touch input. A press on
 * a "LevelUI" collider that is released within clickCheckTime counts as a tap, which loads the
 * level or opens the unlock popup. Otherwise the holder follows horizontal drags, and a drag past
 * minMovementForMoveNext slides one page. Slides are coroutines that lerp uiHolderTrans toward the
 * target page's rest position, and isMoving blocks input until a slide ends.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

public class TouchScriptForLevelUI : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; the most recently awakened instance wins.
	/// </summary>
	public static TouchScriptForLevelUI instance;
		    
		
	/// <summary>
	/// World-space horizontal distance a drag must exceed to trigger a one-page slide.
	/// </summary>
	public float minMovementForMoveNext;
	public Transform uiHolderTrans;
	public float moveLerbRate;
	public int currentIndex = 0;
	public int maxIndex;
	public int minIndex;
	/// <summary>
	/// Seconds a press may last and still count as a tap.
	/// </summary>
	public float clickCheckTime;

	#region private
	private bool isMoveStep = false;
	private bool isCheckMoveStart = false;
	private Vector3 targetPos;

	private bool isResetPos = false;


	private Vector3 clickStartPos;
	private Vector3 uiHolderPosAtStart;
	private bool isCheckClick = false;
	private bool isMoving = false;
	private float clickTime = 0f;
	private int targetLev;

	private SelectionPannelScript selectionPannelScript;

	#endregion

	#region Proprites

	public bool _isInputEnable = true;

	public bool IsInputEnable {
		get {
			// Reports false during a slide even while input is enabled, so Update ignores all
			// input until MoveTOVec finishes.
			return _isInputEnable && !isMoving;
		}
		private set {
			_isInputEnable = value;
		}
	}

	#endregion

	private void Awake()
	{
		instance = this;
	}

	void Start ()
	{
		IsInputEnable = true;
		selectionPannelScript = UIManagerScript.instance.selectionPannel.GetComponent<SelectionPannelScript>();

		// Rest position of page 0; each page's rest position is this minus
		// LevelUIManager.PosForIndex for that index.
		uiHolderPosAtStart = LevelUIManager.instance.uiHolderGO.transform.position;
	}

	void Update ()
	{

		if(!IsInputEnable) return;

		// Presses over uGUI elements are ignored, so buttons above the carousel start neither
		// drags nor taps.
		if(Input.GetMouseButtonDown(0) &&!EventSystem.current.IsPointerOverGameObject())
		{
			isCheckMoveStart = true;
			clickStartPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit rayCastHit;						//Shoot a raycast
			// Tap detection uses a 3D physics ray limited to 100 units, while drag tracking starts
			// for any press outside uGUI.
			if (Physics.Raycast (ray, out rayCastHit, 100.0f)&&rayCastHit.collider.tag == "LevelUI") {
				isCheckClick = true;
				clickTime = clickCheckTime;

				ShowNumbersViaSpriteRen showNumSpc = rayCastHit.collider.GetComponentInChildren<ShowNumbersViaSpriteRen>();
				targetLev = showNumSpc.currentLev;
			}
		}

		if(isCheckClick)
		{
			clickTime-=Time.deltaTime;
		}

		if(Input.GetMouseButtonUp(0))
		{
			
			if(isCheckClick)
			{
				isCheckClick = false;

				// clickTime starts at clickCheckTime and drops by frame time, so it stays
				// non-negative only when the release comes within clickCheckTime seconds.
				if(clickTime >=0)
				{
					bool isLocked = true;
					string unlockKey = LevelUIManager.unlockedLevStr + targetLev;
					if(PlayerPrefs.HasKey(unlockKey))
					{
						// Same unlock rule as the digit display: only a stored 1 unlocks.
						isLocked = PlayerPrefs.GetInt(unlockKey) ==1 ? false:true;
					}

					if(!isLocked)
					{
						LoadLevel(targetLev);
					}
					else
					{
						selectionPannelScript.PopUP(targetLev);
					}

				}
			}
			if(isCheckMoveStart)
			{
				// Releasing without a completed swipe slides the holder back to the current page's
				// rest position.
				StartCoroutine(ResetPos());
			}
			isCheckMoveStart = false;
		}

		if(isCheckMoveStart)
		{
			//Move LEft
			if(Camera.main.ScreenToWorldPoint(Input.mousePosition).x - clickStartPos.x < -minMovementForMoveNext )
			{
				// With minMovementForMoveNext = 1, a drag from x 0 to x -1.5 gives -1.5 < -1 and
				// advances one page; clearing isCheckMoveStart limits each press to one slide.
				if(currentIndex < maxIndex)
				{
					isCheckMoveStart = false;
					StartCoroutine(MoveToIndex(true));
				}
			}
			else if(Camera.main.ScreenToWorldPoint(Input.mousePosition).x - clickStartPos.x > minMovementForMoveNext )
			{

				//Move Right
				if(currentIndex > minIndex)
				{
					isCheckMoveStart = false;
					StartCoroutine(MoveToIndex(false));
				}
			}
			else
			{
				// Inside the threshold the holder just follows the finger.
				MoveByTouch(Camera.main.ScreenToWorldPoint(Input.mousePosition));
			}

		}
	}

	public void MoveRight(bool isMoveRight, System.Action OnComplete = null)
	{
		isCheckMoveStart = false;
		// Step used from code; at either end OnComplete runs at once, so callers get their
		// callback even when no slide happens.
		if(isMoving) return;

		if(isMoveRight)
		{
			if(currentIndex < maxIndex)
			{
				StartCoroutine(MoveToIndex(true, OnComplete));
			}
			else
			{
				if(OnComplete !=null) OnComplete();
			}
		}
		else if(currentIndex > minIndex)
		{
			StartCoroutine(MoveToIndex(false, OnComplete));
		}
		else
		{
			if(OnComplete !=null) OnComplete();
		}
	}

	void LoadLevel(int lv)
	{
		LevelManager.instance.LoadLevel(lv);
	}

	IEnumerator MoveTOVec(Vector3 target, System.Action callback = null)
	{
		// Direction is fixed once; each 0.03 s step moves x by 0.03 × moveLerbRate of the
		// remaining gap until it is within 0.05. With moveLerbRate 10 a gap of 3 becomes 2.1, then
		// 1.47, and so on.
		bool isRight = target.x < uiHolderTrans.localPosition.x;
		if(isRight)
		{

			while(uiHolderTrans.localPosition.x - target.x > 0.05f)
			{
				isMoving = true;
				uiHolderTrans.localPosition = new Vector3(Mathf.Lerp(uiHolderTrans.localPosition.x,target.x,0.03f * moveLerbRate),uiHolderTrans.localPosition.y,uiHolderTrans.localPosition.z);
				yield return new WaitForSeconds(0.03f);
			}
		}
		else
		{
			while(uiHolderTrans.localPosition.x - target.x < -0.05f)
			{
				isMoving = true;
				uiHolderTrans.localPosition = new Vector3(Mathf.Lerp(uiHolderTrans.localPosition.x,target.x,0.03f * moveLerbRate),uiHolderTrans.localPosition.y,uiHolderTrans.localPosition.z);
				yield return new WaitForSeconds(0.03f);
			}
		}
		isMoving = false;

		// The snap removes the leftover gap of under 0.05 before the callback runs.
		uiHolderTrans.localPosition =target;	

		if(callback !=null)
			callback();
	}



	private void MoveByTouch(Vector3 pos)
	{
		// Current page's rest position plus the horizontal finger offset scaled by the holder's x
		// scale; the drag's y and z are dropped.
		Vector3 finalPos = uiHolderPosAtStart -LevelUIManager.instance.PosForIndex(currentIndex) + ((new Vector3(pos.x,0f,0f) - new Vector3(clickStartPos.x,0f,0f)) * (uiHolderTrans.localScale.x));

		uiHolderTrans.localPosition = finalPos;

	}

	/// <summary>
	/// Pending drags and slides are dropped so nothing keeps moving while the object is disabled;
	/// a dropped slide no longer holds back input.
	/// </summary>
	void OnDisable()
	{
		isCheckMoveStart = false;
		isMoving = false;
		StopAllCoroutines();
	}

	IEnumerator MoveToIndex(bool isRight, System.Action callback = null)
	{
		isMoving = true;
		int targetIndex;
		Vector3 traPos;
		if(isRight)
		{
			targetIndex = currentIndex + 1;
			traPos = uiHolderPosAtStart - LevelUIManager.instance.PosForIndex(targetIndex);
		}
		else
		{
			 targetIndex = currentIndex - 1;
			traPos = uiHolderPosAtStart - LevelUIManager.instance.PosForIndex(targetIndex);
		}

		// Both coroutines start in the same frame; the callback fires from MoveTOVec when the
		// slide arrives.
		StartCoroutine(LevelUIManager.instance.SetForCurrentUI(targetIndex));
		StartCoroutine(MoveTOVec(traPos,callback));

		yield return null;

		// currentIndex changes one frame after the slide starts; MoveTOVec clears isMoving when the
		// slide finishes.
		if(isRight && currentIndex < maxIndex)
		{
			currentIndex++;
		}
		else if(currentIndex > minIndex)
		{
			currentIndex--;
		}
	}

	IEnumerator ResetPos()
	{
		// Reached after a drag that didn't pass the swipe threshold.
		targetPos = uiHolderPosAtStart - LevelUIManager.instance.PosForIndex(currentIndex);

		StartCoroutine(MoveTOVec(targetPos, null));

		yield return null;
	}
}
