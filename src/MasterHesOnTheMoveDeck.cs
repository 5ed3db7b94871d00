/// <summary>
/// Gonzalo's He's On The Move cards; two of them are dealt into the terror deck.
/// </summary>
public class MasterHesOnTheMoveDeck : Deck {
    /// <summary>
    /// Adds the terror cards whose effect is He's On The Move, so the ids are those of the terror
    /// dictionary that the terror deck shows.
    /// </summary>
    public override void Initialize() {
        TerrorCardDictionary dictionary = gameControlGO.GetComponent<GameControl>().terrorDictionary.GetComponent<TerrorCardDictionary>();

        foreach (int cardId in dictionary.CardIds()) {
            if (dictionary.GetTerrorEffect(cardId) == TerrorCard.TerrorCardEffects.HesOnTheMove) {
                AddCard(cardId, false);
            }
        }
    }
}
