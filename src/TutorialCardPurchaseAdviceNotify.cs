/*
 * Shows tutorial advice on what to buy with a given number of points. ShowDialog asks the
 * TutorialMain component on gameControlGO for a PurchaseRecommendation.
 * SetImageAndTextForRecommendation then writes the advice text with a random opening phrase, shows
 * one card face, and highlights matching cards in the purchase deck. Each recommended card kind is
 * tied to a fixed card name and cost subdeck: hostage release to three-cost, improve dice to
 * five-cost, improve roll to two-cost, reroll to one-cost. The zero-cost cards are handled as one
 * group. DisableNormalPlay and EnableNormalPlay switch the purchase deck, the PurchaseDialog on
 * this object and the zero-cost button off and on.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TutorialCardPurchaseAdviceNotify : NotifyDialog {

    public GameObject textArea;
    public GameObject recommendedCardImage;
    public GameObject convCardDictionary;
    public GameObject gameControlGO;
    public GameObject buyZeroCostCardsButton;
    public GameObject availableForPurchase;

	public TutorialCardPurchaseAdviceNotify() {

	}

 	/// <summary>
 	/// Turns off card movement in the purchase deck held by GameControl, the PurchaseDialog on this
 	/// same object and the buy-zero-cost-cards button.
 	/// </summary>
 	private void DisableNormalPlay()
    {
        GameControl gameControl = gameControlGO.GetComponent<GameControl>();
        gameControl.availableCardsDeck.GetComponent<AvailableForPurchaseDeck>().DisableMovement();
        this.GetComponent<PurchaseDialog>().Disable();
        this.buyZeroCostCardsButton.GetComponent<BuyZeroCostCards>().Disable();
    }

    /// <summary>
    /// Does not undo DisableNormalPlay one for one. Instead of turning deck movement back on, it
    /// passes the conversation counter's current value to MaskUnaffordableCards, then re-enables
    /// the purchase dialog and the zero-cost button.
    /// </summary>
    private void EnableNormalPlay()
    {
        GameControl gameControl = gameControlGO.GetComponent<GameControl>();
        gameControl.availableCardsDeck.GetComponent<AvailableForPurchaseDeck>().MaskUnaffordableCards(gameControl.conversationCounter.GetComponent<Counter>().GetValue());
        this.GetComponent<PurchaseDialog>().Enable();
        this.buyZeroCostCardsButton.GetComponent<BuyZeroCostCards>().Enable();
    }

    /// <summary>
    /// pointsToSpend is used only to get the recommendation. The text, image and highlights are set
    /// before base.ShowDialog, so the dialog opens with its content already in place.
    /// </summary>
    public void ShowDialog(int pointsToSpend) {
        PurchaseRecommendation recommendation = gameControlGO.GetComponent<TutorialMain>().GetRecommendationForCardPurchase(pointsToSpend);
        SetImageAndTextForRecommendation (recommendation);
        base.ShowDialog ();
    }

    private string GetRandomPrefixString() {
        string[] prefixStringArray = {"I would recommend buying the following:\n\n", 
                                      "Let's get these cards:\n\n", 
                                      "It would be a good idea to buy:\n\n", 
                                      "My suggestion is to buy:\n\n"};
        // The int overload of Random.Range excludes its upper bound, so index runs from 0 to 3
        // across the four phrases.
        int index = Random.Range(0, prefixStringArray.Length);
        return prefixStringArray[index];
    }

    private string RecommendationToString(PurchaseRecommendation cardPurchaseRecommendation) {
        return GetRandomPrefixString() + cardPurchaseRecommendation.ToString();
    }

    /// <summary>
    /// For each kind with a positive count, highlights up to that many copies of the named card in
    /// its cost subdeck. Math.Min keeps the loop inside the cards found: with 3 recommended and 2
    /// present, 2 are highlighted, and with none present, nothing is.
    /// </summary>
    private void HighlightCards(PurchaseRecommendation cardPurchaseRecommendation) {
        if (cardPurchaseRecommendation.hostageReleaseCards > 0) {
            GameObject[] cards = availableForPurchase.GetComponent<AvailableForPurchaseDeck>().threeCostCards.GetComponent<CardsAvailableSubdeck>().GetCardsForName("Minor extraction");
            for (int i = 0; i < System.Math.Min(cards.Length, cardPurchaseRecommendation.hostageReleaseCards); i++) {
                cards[i].GetComponent<AvailableForPurchaseCard>().TurnHighlightingOn();
            }
        }
        if (cardPurchaseRecommendation.improveDiceCards > 0) {
            GameObject[] cards = availableForPurchase.GetComponent<AvailableForPurchaseDeck>().fiveCostCards.GetComponent<CardsAvailableSubdeck>().GetCardsForName("I'm coming in to talk");
            for (int i = 0; i < System.Math.Min(cards.Length, cardPurchaseRecommendation.improveDiceCards); i++) {
                cards[i].GetComponent<AvailableForPurchaseCard>().TurnHighlightingOn();
            }
        }
        if (cardPurchaseRecommendation.improveRollCards > 0) {
            GameObject[] cards = availableForPurchase.GetComponent<AvailableForPurchaseDeck>().twoCostCards.GetComponent<CardsAvailableSubdeck>().GetCardsForName("You need to trust me");
            for (int i = 0; i < System.Math.Min(cards.Length, cardPurchaseRecommendation.improveRollCards); i++) {
                cards[i].GetComponent<AvailableForPurchaseCard>().TurnHighlightingOn();
            }
        }
        if (cardPurchaseRecommendation.rerollCards > 0) {
            GameObject[] cards = availableForPurchase.GetComponent<AvailableForPurchaseDeck>().oneCostCards.GetComponent<CardsAvailableSubdeck>().GetCardsForName("What I meant was...");
            for (int i = 0; i < System.Math.Min(cards.Length, cardPurchaseRecommendation.rerollCards); i++) {
                cards[i].GetComponent<AvailableForPurchaseCard>().TurnHighlightingOn();
            }
        }
        // Either zero-cost flag gives the same result: every zero-cost card active in the
        // hierarchy is highlighted, and inactive ones are skipped.
        if (cardPurchaseRecommendation.allZeroCards || cardPurchaseRecommendation.partialZeroCards) {
            AvailableForPurchaseDeck availableCardsDeck = availableForPurchase.GetComponent<AvailableForPurchaseDeck>();
            CardsAvailableSubdeck zeroCostCards = availableCardsDeck.zeroCostCards.GetComponent<CardsAvailableSubdeck>();
            for (int i = 0; i < zeroCostCards.cards.Length; i++) {
                if (zeroCostCards.cards[i].activeInHierarchy) {
                    zeroCostCards.cards[i].GetComponent<AvailableForPurchaseCard>().TurnHighlightingOn();
                }
            }
        }

    }

    /// <summary>
    /// Only one image is shown, chosen by a fixed priority: hostage release, then improve dice,
    /// then improve roll, then reroll. The first kind with a positive count wins; if every count is
    /// zero, the card back is shown, for example for a zero-cost-only recommendation.
    /// </summary>
    public void SetImageAndTextForRecommendation(PurchaseRecommendation cardPurchaseRecommendation) {
        // cardId only holds the looked-up id within the branch that sets it; the -1 is never used
        // for a lookup.
        int cardId = -1;
        textArea.GetComponent<Text>().text = RecommendationToString(cardPurchaseRecommendation);

        if (cardPurchaseRecommendation.hostageReleaseCards > 0)
        {
            cardId = convCardDictionary.GetComponent<ConversationCardDictionary>().GetCardIdForName("Minor extraction");
            recommendedCardImage.GetComponent<RawImage>().texture = convCardDictionary.GetComponent<ConversationCardDictionary>().GetFace(cardId);
        } else if (cardPurchaseRecommendation.improveDiceCards > 0)
        {
            cardId = convCardDictionary.GetComponent<ConversationCardDictionary>().GetCardIdForName("I'm coming in to talk");
            recommendedCardImage.GetComponent<RawImage>().texture = convCardDictionary.GetComponent<ConversationCardDictionary>().GetFace(cardId);
        } else if (cardPurchaseRecommendation.improveRollCards > 0)
        {
            cardId = convCardDictionary.GetComponent<ConversationCardDictionary>().GetCardIdForName("You need to trust me");
            recommendedCardImage.GetComponent<RawImage>().texture = convCardDictionary.GetComponent<ConversationCardDictionary>().GetFace(cardId);
        } else if (cardPurchaseRecommendation.rerollCards > 0)
        {
            cardId = convCardDictionary.GetComponent<ConversationCardDictionary>().GetCardIdForName("What I meant was...");
            recommendedCardImage.GetComponent<RawImage>().texture = convCardDictionary.GetComponent<ConversationCardDictionary>().GetFace(cardId);
        } else
        {
            recommendedCardImage.GetComponent<RawImage>().texture = convCardDictionary.GetComponent<ConversationCardDictionary>().back;
        }
        // Highlighting covers every recommended kind, not just the one pictured. With one hostage
        // release card and two reroll cards, the image shows the hostage release face but three
        // cards are highlighted.
        HighlightCards(cardPurchaseRecommendation);
    }

}
