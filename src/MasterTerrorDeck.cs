/// <summary>
/// The terror cards of this game, ten of them dealt to the terror deck at setup.
/// </summary>
public class MasterTerrorDeck : Deck {
    /// <summary>
    /// Adds, in id order, each terror card that is for every villain or for this one (Dolph's come
    /// with Rolph) and is from the base game (expansion 0) or an expansion in use. Stockholm
    /// Syndrome and He's On The Move cards are left out: they have master decks of their own.
    /// </summary>
    public void Initialize(GameSettings.VillainIds villain, bool expansion1Used, bool expansion2Used, bool expansion3Used, bool expansion4Used) {
        TerrorCardDictionary dictionary = gameControlGO.GetComponent<GameControl>().terrorDictionary.GetComponent<TerrorCardDictionary>();
        bool[] expansionUsed = { true, expansion1Used, expansion2Used, expansion3Used, expansion4Used };

        foreach (int cardId in dictionary.CardIds()) {
            GameSettings.VillainIds cardVillain = dictionary.GetVillain(cardId);
            TerrorCard.TerrorCardEffects effect = dictionary.GetTerrorEffect(cardId);
            bool villainOk = dictionary.UseForAllVillains(cardId) || cardVillain == villain ||
                (villain == GameSettings.VillainIds.Rolph && cardVillain == GameSettings.VillainIds.Dolph);
            if (villainOk && expansionUsed[dictionary.GetExpansion(cardId)] &&
                effect != TerrorCard.TerrorCardEffects.StockholmSyndrome && effect != TerrorCard.TerrorCardEffects.HesOnTheMove) {
                AddCard(cardId, false);
            }
        }
    }
}
