/// <summary>
/// Cards bought in this purchase round; they go to the hand when purchases end. A card in it can
/// be zoomed and handed back for a refund unless its movement was disabled (free bonus cards).
/// </summary>
public class PurchasedCardsDeck : Deck {
}
