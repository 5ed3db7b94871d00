using System.Linq;

/// <summary>
/// The abductor cards of the chosen villain, moved one by one onto the villain deck at setup.
/// </summary>
public class MasterVillainDeck : Deck {
    /// <summary>
    /// Adds the cards of this villain, then, for Rolph, Dolph's: the top card is moved first, so
    /// Dolph lands under Rolph on the villain deck and takes over when Rolph is gone.
    /// </summary>
    public void Initialize(GameSettings.VillainIds villain) {
        VillainCardDictionary dictionary = gameControlGO.GetComponent<GameControl>().villainDictionary.GetComponent<VillainCardDictionary>();
        int[] cardIds = dictionary.CardIds().ToArray();

        foreach (int cardId in cardIds.Where(id => dictionary.GetVillainId(id) == villain)) {
            AddCard(cardId, false);
        }
        if (villain == GameSettings.VillainIds.Rolph) {
            foreach (int cardId in cardIds.Where(id => dictionary.GetVillainId(id) == GameSettings.VillainIds.Dolph)) {
                AddCard(cardId, false);
            }
        }
    }
}
