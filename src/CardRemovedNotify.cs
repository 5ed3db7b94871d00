using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Notice that a card leaves the game: shows the card's face, taken from the dictionary of its
/// type, and its name. The caller waits until the player closes it.
/// </summary>
public class CardRemovedNotify : NotifyDialog {
    public GameObject image;
    public GameObject textField;
    public GameObject conversationCardDictionary;
    public GameObject terrorCardDictionary;
    public GameObject pivotalEventCardDictionary;
    public GameObject majorDemandCardDictionary;
    public GameObject escapeDemandCardDictionary;

    public void ShowDialog(int cardId, DeckCard.CardType cardType) {
        GameObject dictionaryGO = conversationCardDictionary;
        if (cardType == DeckCard.CardType.Terror) {
            dictionaryGO = terrorCardDictionary;
        } else if (cardType == DeckCard.CardType.PivotalEvent) {
            dictionaryGO = pivotalEventCardDictionary;
        } else if (cardType == DeckCard.CardType.MajorDemand) {
            dictionaryGO = majorDemandCardDictionary;
        } else if (cardType == DeckCard.CardType.EscapeDemand) {
            dictionaryGO = escapeDemandCardDictionary;
        }
        CardDictionary dictionary = dictionaryGO.GetComponent<CardDictionary>();
        image.GetComponent<RawImage>().texture = dictionary.GetFace(cardId);
        textField.GetComponent<Text>().text = "\"" + dictionary.GetCardName(cardId) + "\" is removed from the game.";
        base.ShowDialog();
    }
}
