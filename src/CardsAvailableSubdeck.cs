/// <summary>
/// One pile of the purchase board (one per cost, plus Discard Three). Adds to Deck the masks the
/// purchase rules need: a masked card is dimmed and cannot be moved (bought), an unmasked one can.
/// </summary>
public class CardsAvailableSubdeck : Deck {
    public void TurnHighlightingOff() {
        for (int i = 0; i < cards.Length; i++) {
            cards[i].GetComponent<AvailableForPurchaseCard>().TurnHighlightingOff();
        }
    }

    /// <summary>
    /// Masks the cards costing more than buyPoints and frees the others.
    /// </summary>
    public virtual void MaskUnaffordableCards(int buyPoints) {
        MaskWhere(cost => cost > buyPoints);
    }

    /// <summary>
    /// Masks the cards costing less than threshold, e.g. 5 leaves only cards of cost 5 and up.
    /// </summary>
    public void MaskCardsBelowThreshold(int threshold) {
        MaskWhere(cost => cost < threshold);
    }

    /// <summary>
    /// Masks the cards costing more than threshold, e.g. a die of 4 leaves cards of cost 0 to 4.
    /// </summary>
    public void MaskCardsAboveThreshold(int threshold) {
        MaskWhere(cost => cost > threshold);
    }

    /// <summary>
    /// Masks and locks each card in the pile whose cost matches, unmasks and frees the rest.
    /// </summary>
    protected void MaskWhere(System.Func<int, bool> masked) {
        ConversationCardDictionary dictionary = gameControlGO.GetComponent<GameControl>().conversationCardDictionaryGO.GetComponent<ConversationCardDictionary>();
        for (int i = 0; i < cards.Length; i++) {
            if (!cards[i].activeInHierarchy) {
                continue;
            }
            DeckCard card = cards[i].GetComponent<DeckCard>();
            if (masked(dictionary.GetCost(card.cardId))) {
                card.Mask();
                card.DisableMovement();
            }
            else {
                card.Unmask();
                card.EnableMovement();
            }
        }
    }
}
