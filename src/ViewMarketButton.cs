/*
 * Forwards a button press to GameControl on the assigned object so it shows the market.
 */
using UnityEngine;

public class ViewMarketButton : MonoBehaviour
{
    public GameObject gameControl;  // parent game control object

    public void ButtonPressed()
    {
        gameControl.GetComponent<GameControl>().ViewMarket();
    }
}
