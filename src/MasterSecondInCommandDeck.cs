/// <summary>
/// Holds the Second-in-Command card, dealt under the abductor on the villain deck at setup.
/// </summary>
public class MasterSecondInCommandDeck : Deck {
    /// <summary>
    /// Adds the villain cards whose villain is the Second in Command, so the ids are those of the
    /// villain dictionary that the child deck shows.
    /// </summary>
    public override void Initialize() {
        VillainCardDictionary dictionary = gameControlGO.GetComponent<GameControl>().villainDictionary.GetComponent<VillainCardDictionary>();

        foreach (int cardId in dictionary.CardIds()) {
            if (dictionary.GetVillainId(cardId) == GameSettings.VillainIds.SecondInCommand) {
                AddCard(cardId, false);
            }
        }
    }
}
