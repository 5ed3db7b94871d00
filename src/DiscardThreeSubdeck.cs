/// <summary>
/// The Discard Three pile of the purchase board: its cards are paid for by discarding three cards
/// from the hand rather than with points.
/// </summary>
public class DiscardThreeSubdeck : CardsAvailableSubdeck {
    /// <summary>
    /// A card here can be bought only while the hand holds at least three cards to discard; the
    /// points, even below zero as Gonzalo's moving bus leaves them, do not count.
    /// </summary>
    public override void MaskUnaffordableCards(int buyPoints) {
        int handCount = gameControlGO.GetComponent<GameControl>().playerHandGO.GetComponent<Deck>().cardCount;
        MaskWhere(cost => handCount < 3);
    }
}
