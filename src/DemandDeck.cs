/// <summary>
/// The abductor's demands of one kind on the board, dealt face down and revealed one at a time.
/// </summary>
public class DemandDeck : Deck {
    /// <summary>
    /// True when no card in the deck is still face down (also for an empty deck).
    /// </summary>
    public bool AllDemandsRevealed() {
        for (int i = 0; i < cards.Length; i++) {
            if (cards[i].activeInHierarchy && cards[i].GetComponent<DeckCard>().display == DeckCard.DisplayType.Back) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Turns the demand with this id face up, with the flip sound.
    /// </summary>
    public void Reveal(int cardId) {
        soundEffects.GetComponent<SoundAudio>().Play(SoundAudio.Sounds.CardFlip);
        GetCardForId(cardId).GetComponent<DeckCard>().ShowFace();
    }

    /// <summary>
    /// Turns the first face-down demand face up and returns its id, or -1 when all are revealed.
    /// </summary>
    public int Reveal() {
        for (int i = 0; i < cards.Length; i++) {
            DeckCard card = cards[i].GetComponent<DeckCard>();
            if (cards[i].activeInHierarchy && card.display == DeckCard.DisplayType.Back) {
                Reveal(card.cardId);
                return card.cardId;
            }
        }
        return -1;
    }
}
