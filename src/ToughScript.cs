/*
 * Handles taps on a stacked chip board. Each press finds the chips under the pointer and picks the
 * topmost visible one. The first tap selects a non-field chip; a second tap on another chip with
 * room above moves the selected chip one layer on top of it. In edit-start mode the move goes to
 * LevelStartCreator, and once EditButton arms placement the next tap drops a new copy of the
 * chosen colour's chip above the tapped one.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class ToughScript : MonoBehaviour
{
	public LayerMask chipsLayer;

	#region Private
	LevelManager levelManager;

	public Color selectedCol;

	bool isChipSel;

	GameObject selChipGO;

	#endregion

	#region Edit Mode

	public bool isPlaceAtEditMode;

	GameObject selChipGOAtEditMode;

	#endregion

	#region  Tach
	
	void Start ()
	{
		levelManager = LevelManager.instance;
	}

	void Update ()
	{		
		if(Input.GetMouseButtonDown(0))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);			//Send a ray from the mouse into the screen
			
			Vector3 tappedScr = Camera.main.ScreenToWorldPoint(Input.mousePosition);	//Convert the mouse position to 3D world coordinates
			tappedScr.z = 0;

			// Collects all chipsLayer colliders at the tap point within depth -1 to 5; several
			// stacked chips can match at once.
			Collider2D[] other2D = Physics2D.OverlapPointAll(new Vector2(tappedScr.x,tappedScr.y),chipsLayer,-1,5f);

			if(other2D.Length != 0)
			{
				GameObject targetGO = GetCorrectGO(other2D);

				if(targetGO != null)
				{

					Debug.Log("PlaceAtEditMode");

						if(!isChipSel)
						{
							// Field chips can be placement targets but are never picked up.
							if(targetGO.tag != "FieldChip")
							{
								targetGO.GetComponent<SpriteRenderer>().color = selectedCol;
								isChipSel = true;
								selChipGO = targetGO;
								
								SoundManager.instance.SelChipSound();
							}
						}
						else if(!isPlaceAtEditMode)
						{
							if(!levelManager.isEditStartMode)
							{
								
								Vector3 targetIndex = levelManager.GetIndexToGOP(targetGO,levelManager.current3DSize);
								
								// targetIndex.z below the grid depth means a layer exists above
								// the tapped chip, so the selected chip goes one step higher in z.
								// Tapping the selected chip again only deselects it, and any other
								// blocked tap plays the denied sound.
								if(targetIndex.z<levelManager.current3DSize.z && targetGO != selChipGO)
								{	
									isChipSel = false;
									selChipGO.GetComponent<SpriteRenderer>().color = Color.white;
									levelManager.PlaceTheChipAndClearCurrentP(selChipGO,targetIndex + new Vector3(0f,0f,1f));
									
									SoundManager.instance.PlaySoundForChipType(selChipGO);
									
									// Only this normal-play move counts; edit-start placements and
									// edit-mode drops leave move unchanged.
									levelManager.move ++;
								}
								else if(targetGO != selChipGO)
								{
									SoundManager.instance.DeniedSound();
								}
								else
								{
									isChipSel = false;
									selChipGO.GetComponent<SpriteRenderer>().color = Color.white;
								}
								
							}
							else
							{
								Vector3 targetIndex = levelManager.GetIndexToGOP(targetGO,levelManager.current3DSize);
								if(targetIndex.z<levelManager.current3DSize.z && targetGO != selChipGO)
								{
									isChipSel = false;
									selChipGO.GetComponent<SpriteRenderer>().color = Color.white;

									// LevelStartCreator takes an integer cell, so the float index
									// is floored, and it receives the tapped cell itself rather
									// than the one above.
									LevelStartCreator.instance.PlaceTheChipAndClearCurrentP(new VecInt3D(Mathf.FloorToInt(targetIndex.x),Mathf.FloorToInt(targetIndex.y),Mathf.FloorToInt(targetIndex.z)),selChipGO);
								}
							}
						}
						else if(isPlaceAtEditMode)
						{
							Debug.Log("PlaceAtEditMode");
							Vector3 targetIndex = levelManager.GetIndexToGOP(targetGO,levelManager.current3DSize);
							if(targetIndex.z<levelManager.current3DSize.z)
							{
								isPlaceAtEditMode = false;
								isChipSel = false;
								// A fresh copy is placed, so the template chip chosen in
								// EditButton stays untouched and can be placed again after
								// re-arming.
								GameObject newChip = Instantiate(selChipGOAtEditMode);
								levelManager.PlaceTheChipAtEditModeP(newChip,targetIndex + new Vector3(0f,0f,1f));
							}
						}

					
				}
			}

		}
	}

	/// <summary>
	/// Keeps the hits with the greatest z, then the smallest y, then the smallest x, and returns
	/// the first one with an empty cell above. For hits at (2,3,0), (2,3,1) and (1,4,1), z = 1 and
	/// then y = 3 leave (2,3,1), which is returned if (2,3,2) is empty. Equality tests compare
	/// whole numbers with the float index, so only integral indices match.
	/// </summary>
	GameObject GetCorrectGO(Collider2D[] other2D)
	{
		IndexAndGO[] indexAndGOs = new IndexAndGO[other2D.Length];
		for(int i = 0; i<other2D.Length;i++)
		{
			indexAndGOs[i] = new IndexAndGO(other2D[i].gameObject,levelManager.GetIndexToGOP(other2D[i].gameObject,levelManager.current3DSize));
		}

		int maxZ = 0;
		List<IndexAndGO> zyList = new List<IndexAndGO>();
		foreach(IndexAndGO t in indexAndGOs)
		{
			if(t.index.z >maxZ)
			{
				maxZ = Mathf.FloorToInt(t.index.z);
			}
		}
		
		foreach(IndexAndGO t in indexAndGOs)
		{
			if(maxZ == t.index.z)
			{
				zyList.Add(t);
			}
		}
		
		int minY = 100;
		List<IndexAndGO> zxList = new List<IndexAndGO>();
		foreach(IndexAndGO t in zyList)
		{
			if(t.index.y <minY)
			{
				minY = Mathf.FloorToInt(t.index.y);
			}
		}
		
		foreach(IndexAndGO t in zyList)
		{
			if(minY == t.index.y)
			{
				zxList.Add(t);
			}
		}
		
		int minX = 100;
		foreach(IndexAndGO t in zxList)
		{
			if(t.index.x <minX)
			{
				minX =Mathf.FloorToInt(t.index.x);
			}
		}
		
		foreach(IndexAndGO t in zxList)
		{
			Debug.Log("zyList " + t.go.name);
			
			if(minX == t.index.x && checkIsTOP(t.index))
			{
				return t.go;
			}
		}
		return null;
	}

	/// <summary>
	/// A chip at or beyond the top layer has nothing above it; otherwise it is on top when the cell
	/// directly above holds no object.
	/// </summary>
	bool checkIsTOP(Vector3 index)
	{
		if(index.z >= levelManager.current3DSize.z)
		{
			return true;
		}

		GameObject go = levelManager.GetGOTOIndexP(new Vector3(index.x,index.y,index.z + 1),levelManager.current3DSize);

		if(go == null)
		{
			return true;
		}
		return false;
	}

	#endregion

	#region Edit Mode

	/// <summary>
	/// Pairs a hit object with its grid index for the filtering in GetCorrectGO.
	/// </summary>
	public class IndexAndGO
	{
		public GameObject go;
		public Vector3 index;

		public IndexAndGO(GameObject g,Vector3 ind)
		{
			go = g;
			index = ind;
		}
	}

	/// <summary>
	/// Null keeps the previously chosen template but still arms placement. Setting isChipSel skips
	/// Update's select branch, so the next tap reaches the placement branch.
	/// </summary>
	public void EditButton(ChipsType ty)
	{
		switch(ty)
		{

		case ChipsType.Null:
			break;
		case ChipsType.Blue:
			selChipGOAtEditMode = levelManager.blueGr.go;
			break;
		case ChipsType.Cerulean:
			selChipGOAtEditMode = levelManager.ceruleanGr.go;
			break;
		case ChipsType.Green:
			selChipGOAtEditMode = levelManager.greenGr.go;	
			break;
		case ChipsType.Orange:
			selChipGOAtEditMode = levelManager.orangeGr.go;	
			break;
		case ChipsType.Pink:
			selChipGOAtEditMode = levelManager.pinkGr.go;	
			break;
		case ChipsType.White:
			selChipGOAtEditMode = levelManager.whiteGr.go;	
			break;
		case ChipsType.Yellow:
			selChipGOAtEditMode = levelManager.yellowGr.go;	
			break;
		}

		isPlaceAtEditMode = true;
		isChipSel = true;

		Debug.Log("Edit Button");
	}

	public void DeleteButtonInEditMode()
	{
		// While EditButton's placement is pending, isChipSel is set with no chip selected.
		if(isChipSel && !isPlaceAtEditMode)
		{
			// The slot is set to null rather than removed, so the other chips keep their list
			// indexes; the chip must be in the list, since IndexOf returns -1 otherwise and the
			// indexer throws.
			int indexNo = levelManager.chips3DList.IndexOf(selChipGO);
			levelManager.chips3DList[indexNo] = null;

			Destroy(selChipGO);

			isChipSel = false;
			selChipGO = null;
			isPlaceAtEditMode = false;
		}

	}

	#endregion
}
