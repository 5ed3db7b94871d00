using UnityEngine;

/// <summary>
/// Hands out the HUD buttons of the board that the game code turns on, off and (non)interactable.
/// It sits on the GameControl object; the scene sets each field.
/// </summary>
public class LayoutManager : MonoBehaviour {
    public GameObject endConversationButton;
    public GameObject buyConversationCardsButton;
    public GameObject viewMarketButton;
    public GameObject buyBoardPurchaseCardsButton;
    public GameObject buyBoardReturnToGameButton;
    public GameObject buyBoardPurchaseCardsHighlighter;

    public GameObject GetEndConversationButton() {
        return endConversationButton;
    }

    public GameObject GetBuyConvresationCardsButton() {
        return buyConversationCardsButton;
    }

    public GameObject GetViewMarketButton() {
        return viewMarketButton;
    }

    public GameObject GetBuyBoardPurchaseCardsButton() {
        return buyBoardPurchaseCardsButton;
    }

    public GameObject GetBuyBoardReturnToGameButton() {
        return buyBoardReturnToGameButton;
    }

    /// <summary>
    /// The flashing frame (RawImageHighlighter) around the buy board's purchase-cards button.
    /// </summary>
    public GameObject GetBuyBoardPurchaseCardsHighlighter() {
        return buyBoardPurchaseCardsHighlighter;
    }
}
