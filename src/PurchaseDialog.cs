using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Purchase board state on the GameControl object: the points left to spend in this purchase
/// round, and the button that ends the round, which the tutorial locks while it talks.
/// </summary>
public class PurchaseDialog : MonoBehaviour {
    public int pointsToSpend;

    public void Enable() {
        GetComponent<LayoutManager>().GetBuyBoardPurchaseCardsButton().GetComponent<Button>().interactable = true;
    }

    public void Disable() {
        GetComponent<LayoutManager>().GetBuyBoardPurchaseCardsButton().GetComponent<Button>().interactable = false;
    }

    // The purchase board's "purchase cards" button: ends the round with the cards bought.
    public void PurchaseCardsButtonPressed() {
        StartCoroutine(GetComponent<GameControl>().EndCardPurchases());
    }
}
