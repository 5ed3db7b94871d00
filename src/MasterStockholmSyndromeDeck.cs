/// <summary>
/// Lt. Jackson's Stockholm Syndrome cards; two, three or four of them, by difficulty, are dealt
/// into the terror deck.
/// </summary>
public class MasterStockholmSyndromeDeck : Deck {
    /// <summary>
    /// Adds the terror cards whose effect is Stockholm Syndrome, so the ids are those of the terror
    /// dictionary that the terror deck shows.
    /// </summary>
    public override void Initialize() {
        TerrorCardDictionary dictionary = gameControlGO.GetComponent<GameControl>().terrorDictionary.GetComponent<TerrorCardDictionary>();

        foreach (int cardId in dictionary.CardIds()) {
            if (dictionary.GetTerrorEffect(cardId) == TerrorCard.TerrorCardEffects.StockholmSyndrome) {
                AddCard(cardId, false);
            }
        }
    }
}
