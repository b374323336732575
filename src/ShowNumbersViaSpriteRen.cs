/*
 * Draws a level number with one sprite renderer per digit and hides the lock sprite once
 * PlayerPrefs marks the level unlocked. The number is kept in currentLev, which the level-screen
 * touch handler reads to learn which level was tapped.
 */
using UnityEngine;

public class ShowNumbersViaSpriteRen : MonoBehaviour {

	public Sprite[] numberSprites = null;

	public SpriteRenderer[] spriteRenArr;

	public SpriteRenderer lockSpRen;

	public int currentLev;
	public Collider parentCol;

	private void Awake()
	{
		
	}
	
	void Start ()
	{

	}

	public void ShowNumberAndUpDateSprite(int no)
	{

		bool isLocked = true;
		string unlockKey = LevelUIManager.unlockedLevStr + no;
		if(PlayerPrefs.HasKey(unlockKey))
		{
			// Only a stored value of exactly 1 unlocks; the lock sprite is hidden here but never
			// shown again.
			isLocked = PlayerPrefs.GetInt(unlockKey) ==1 ? false:true;
		}

		if(!isLocked)
		{
			lockSpRen.gameObject.SetActive(false);
		}


		currentLev = no;
		int digit;

		// Slot 3 holds thousands, 2 hundreds, 1 tens and 0 ones; digits index numberSprites, which
		// stay within 0 to 9 only for values up to 9999.
		if(no>=1000)
		{
			digit = no/1000;
			spriteRenArr[3].enabled = true;
			spriteRenArr[3].sprite = numberSprites[digit];
			no = no%1000;
		}
		else
		{
			if(spriteRenArr.Length >=4)
			{
				spriteRenArr[3].sprite = null;
				spriteRenArr[3].enabled = false;
			}
		}
	
		if(no>=100)
		{
			digit = no/100;
			spriteRenArr[2].enabled = true;
			spriteRenArr[2].sprite = numberSprites[digit];
			no = no%100;
		}
		else
		{
			if(spriteRenArr.Length >=3)
			{
				spriteRenArr[2].sprite = null;
				spriteRenArr[2].enabled = false;
			}
			// Inner zeros are kept: for 1005 slot 3 shows 1, slots 2 and 1 get the 0 sprite and
			// slot 0 shows 5, while for 42 both upper slots stay disabled.
			if(spriteRenArr.Length >=4 && spriteRenArr[3].sprite != null )
			{
				spriteRenArr[2].enabled = true;
				spriteRenArr[2].sprite = numberSprites[0];
			}
		}
		
		if(no>=10)
		{
			digit = no/10;
			spriteRenArr[1].enabled = true;
			spriteRenArr[1].sprite = numberSprites[digit];
			no = no%10;
		}
		else
		{
			if(spriteRenArr.Length >=2)
			{
				spriteRenArr[1].sprite = null;
				spriteRenArr[1].enabled = false;
			}
			if(spriteRenArr.Length >=3 && spriteRenArr[2].sprite != null )
			{
				spriteRenArr[1].enabled = true;
				spriteRenArr[1].sprite = numberSprites[0];
			}
		}

		if(no>=0)			
		{
			spriteRenArr[0].enabled = true;
			spriteRenArr[0].sprite = numberSprites[no];
			no = no%1;
		}
		else
		{

			if(spriteRenArr.Length >=1)
			{
				spriteRenArr[0].sprite = numberSprites[0];
			}
		}
	}

	void Update()
	{

	}
}
