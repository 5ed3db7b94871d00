/// <summary>
/// The major demands that the chosen villain can make; the villain card says how many are dealt.
/// </summary>
public class MasterMajorDemandDeck : Deck {
    /// <summary>
    /// Adds, in id order, each major demand that is for every villain or for this one (Dolph's
    /// come with Rolph).
    /// </summary>
    public void Initialize(GameSettings.VillainIds villain) {
        MajorDemandCardDictionary dictionary = gameControlGO.GetComponent<GameControl>().majorDemandDictionary.GetComponent<MajorDemandCardDictionary>();

        foreach (int cardId in dictionary.CardIds()) {
            GameSettings.VillainIds cardVillain = dictionary.GetVillain(cardId);
            if (dictionary.UseForAllVillains(cardId) || cardVillain == villain ||
                (villain == GameSettings.VillainIds.Rolph && cardVillain == GameSettings.VillainIds.Dolph)) {
                AddCard(cardId, false);
            }
        }
    }
}
