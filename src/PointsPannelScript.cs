/*
 * Shows the panel for buying packs of points. Activate records which screen opened the panel so
 * that BackButton, pressed or triggered by Escape each frame, returns to that screen; one back
 * press in three also asks for an interstitial ad. Each pack button starts a store purchase
 * through Purchaser with a callback, and that callback adds the points and hides the panel only
 * when the reported product id is the one requested and the purchase succeeded.
 */
using UnityEngine;
using System;

//code for point pannel
public class PointsPannelScript : MonoBehaviour
{
    //sTATE of thissc just for backbutton
    public enum BackState
    {
        MENU, LEVELS
    }

    /// <summary>
    /// Set only by Activate; until Activate is first called it holds MENU, the enum's first value.
    /// </summary>
    private BackState state;//" first state"

    //event for button click
    public void BackButton()
    {
        // For LEVELS the panel sits over the level selection screen, so hiding it reveals that
        // screen again; for MENU the UI manager switches to the menu panel.
        if (state == BackState.LEVELS)
        {
            gameObject.SetActive(false);
        }
        else
        {
            UIManagerScript.instance.SetActivePannel(UIManagerScript.instance.menuPannel);
        }

        // Integer Random.Range excludes the upper bound, so it yields 0, 1 or 2 and the ad is
        // requested on about one back press in three.
        if (UnityEngine.Random.Range(0, 3) == 0)
        {
            AdmobController.instance.ShowInterstial();
        }
    }

    /// <summary>
    /// Callers open the panel through this rather than SetActive so the back target matches their
    /// screen: the menu passes MENU and the level selection passes LEVELS.
    /// </summary>
    public void Activate(BackState state)
    {
        this.state = state;
        gameObject.SetActive(true);
    }

    //event for button click
    public void TalbeRenButton()
    {
        Application.OpenURL(UIManagerScript.TalbeRenLink);
    }

    //event for button click
    public void SevenPointsButton()
    {
        string id = Purchaser.sevenPointsConsumable;
        // The callback runs later, when the store reports the result, not during this call.
        Purchaser.instance.BuyConsumable(id, (bool sucess, string str) =>
        {
            // Purchaser keeps one callback for every result it reports, so this id check makes the
            // handler ignore results for any other product.
            if (str == id)
            {
                if (sucess)
                {
                    // The amount added matches the pack in the button name; the other pack buttons
                    // follow the same pattern with their own id and amount.
                    GameManagerScript.AddPoints(7);
                    gameObject.SetActive(false);
                }
            }
        });
    }

    //event for button click
    public void NinePointsButton()
    {
        string id = Purchaser.ninePointsConsumable;
        Purchaser.instance.BuyConsumable(id, (bool sucess, string str) =>
        {
            if (str == id)
            {
                if (sucess)
                {
                    GameManagerScript.AddPoints(9);
                    gameObject.SetActive(false);
                }
            }
        });
    }

    //event for button click
    public void EighteenPointsButton()
    {
        string id = Purchaser.eighteenPointsConsumable;
        Purchaser.instance.BuyConsumable(id, (bool sucess, string str) =>
        {
            if (str == id)
            {
                if (sucess)
                {
                    GameManagerScript.AddPoints(18);
                    gameObject.SetActive(false);
                }
            }
        });
    }

    //event for button click
    public void ThirtySixPointsButton()
    {
        string id = Purchaser.thirtySixPointsConsumable;
        Purchaser.instance.BuyConsumable(id, (bool sucess, string str) =>
        {
            if (str == id)
            {
                if (sucess)
                {
                    GameManagerScript.AddPoints(36);
                    gameObject.SetActive(false);
                }
            }
        });
    }
    //event for button click
    public void SeventyTwoPointsButton()
    {
        string id = Purchaser.seventyTwoPointsConsumable;
        Purchaser.instance.BuyConsumable(id, (bool sucess, string str) =>
        {
            if (str == id)
            {
                if (sucess)
                {
                    GameManagerScript.AddPoints(72);
                    gameObject.SetActive(false);
                }
            }
        });
    }
    //event for button click
    public void NintyNinePointsButton()
    {
        string id = Purchaser.nintyNinePointsConsumable;
        Purchaser.instance.BuyConsumable(id, (bool sucess, string str) =>
        {
            if (str == id)
            {
                if (sucess)
                {
                    GameManagerScript.AddPoints(99);
                    gameObject.SetActive(false);
                }
            }
        });
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Update runs only while the panel is active, so Escape acts as back only while the panel
        // is shown.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BackButton();
        }
    }
}
