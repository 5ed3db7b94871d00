/// <summary>
/// The escape demands that can be dealt to the abductor's escape demand deck in this game.
/// </summary>
public class MasterEscapeDemandDeck : Deck {
    /// <summary>
    /// Adds, in id order, the escape demands of the base game (expansion 0) and of expansions 1 and 2
    /// when in use. "Speedboat with explosives" and "Open The Border" are left out: the game adds
    /// them itself when the speedboat or the Open The Border major demand calls for them.
    /// </summary>
    public void Initialize(bool expansion1Used, bool expansion2Used) {
        CardDictionary dictionary = gameControlGO.GetComponent<GameControl>().escapeDemandDictionary.GetComponent<CardDictionary>();
        bool[] expansionUsed = { true, expansion1Used, expansion2Used, false, false };

        foreach (int cardId in dictionary.CardIds()) {
            if (expansionUsed[dictionary.GetExpansion(cardId)] &&
                cardId != EscapeDemandCardDictionary.SPEEDBOAT_WITH_EXPLOSIVES_07_CARD_ID &&
                cardId != EscapeDemandCardDictionary.OPEN_THE_BORDER_08_CARD_ID) {
                AddCard(cardId, false);
            }
        }
    }
}
