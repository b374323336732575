/*
 * Draws a number of up to four digits using sprites: imageArr[0] holds the ones, [1] the tens, [2]
 * the hundreds and [3] the thousands, and numberSprites is indexed by digit value. The highest
 * place is handled first and its digit is removed with modulo. A lower place that is zero is
 * hidden unless the place above it shows a sprite, in which case it shows zero. For 1005, [3]
 * shows 1 and leaves 5, [2] and [1] show zero, and [0] shows 5.
 */
using UnityEngine;
using UnityEngine.UI;

//code for showing numbers for points req to unlock next levels
public class ShowNumbers : MonoBehaviour
{
    public Sprite[] numberSprites;// "array of sprites for numbers"
    public Image[] imageArr;//"array of imageUi for numbers sprites"
    // Use this for initialization
    void Start()
    {

    }
    //shows number
    public void ShowNumber(int no)
    {

        // The thousands digit is no / 1000, so it indexes numberSprites correctly only for values
        // up to 9999.
        if (no >= 1000)
        {
            int digit = no / 1000;
            imageArr[3].enabled = true;
            imageArr[3].sprite = numberSprites[digit];
            no = no % 1000;

        }
        else
        {
            if (imageArr.Length >= 4)
            {
                imageArr[3].sprite = null;
                imageArr[3].enabled = false;

            }
        }

        if (no >= 100)
        {
            int digit = no / 100;
            imageArr[2].enabled = true;
            imageArr[2].sprite = numberSprites[digit];
            no = no % 100;

        }
        else
        {
            if (imageArr.Length >= 3)
            {
                imageArr[2].sprite = null;
                imageArr[2].enabled = false;


            }

            // Shows a zero in the hundreds when a thousands digit is visible, so that 1050 is not
            // drawn as 1 50.
            if (imageArr.Length >= 4 && imageArr[3].sprite != null)
            {
                imageArr[2].enabled = true;
                imageArr[2].sprite = numberSprites[0];

            }
        }

        if (no >= 10)
        {
            int digit = no / 10;
            imageArr[1].enabled = true;
            imageArr[1].sprite = numberSprites[digit];
            no = no % 10;

        }
        else
        {
            if (imageArr.Length >= 2)
            {
                imageArr[1].sprite = null;
                imageArr[1].enabled = false;


            }
            if (imageArr.Length >= 3 && imageArr[2].sprite != null)
            {
                imageArr[1].enabled = true;
                imageArr[1].sprite = numberSprites[0];


            }
        }
        // The ones digit is always shown, so zero is drawn as a single 0.
        if (no >= 0)
        {
            imageArr[0].enabled = true;
            imageArr[0].sprite = numberSprites[no];
            no = no % 1;

        }
        else
        {
            if (imageArr.Length >= 1)
            {
                imageArr[0].sprite = numberSprites[0];


            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
