using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Modal row of cards over the board. Callers fill it with AddCard and open it with ShowDialog.
/// In the pick modes (Decision, DemandsReveal, ChooseCardToRemove) selectedCardId is -1 until the
/// player presses a card, the callers wait for that and close the panel, and there is no exit. In
/// the view modes (a zoomed deck) pressing a card selects it, the exit button closes the panel,
/// and in DemandsConcede the concede button concedes the selected demand.
/// Each slot in cardSlots is a child with a CardSelectionCardController, a RawImage, a Text child
/// for the card's name and a Button wired to CardPressed(its index).
/// </summary>
public class CardSelectionPanel : MonoBehaviour {
    public enum DialogModes { Other, Conversation, AvailableForPurchase, PurchasedCards, DemandsConcede, DemandsReveal, Decision, ChooseCardToRemove }

    public GameObject[] cardSlots;
    public GameObject titleText;
    // Message box inside the panel: its first Text shows the message, its button closes it.
    public GameObject infoPanel;
    public GameObject exitButtonPanel;
    public GameObject concedeDemandButton;
    public GameObject gameControl;

    public DialogModes dialogMode = DialogModes.Other;
    public int selectedCardId = -1;
    public DeckCard.CardType selectedCardType = DeckCard.CardType.Other;

    private const float CardSpacing = 220.0f;
    private int cardCount = 0;

    public void DeleteAllCards() {
        for (int i = 0; i < cardSlots.Length; i++) {
            cardSlots[i].GetComponent<CardSelectionCardController>().HideCard();
        }
        cardCount = 0;
    }

    /// <summary>
    /// Puts the card in the next free slot, face up or down. A face-down card's name stays hidden.
    /// </summary>
    public void AddCard(int cardId, DeckCard.CardType cardType, bool faceUp, bool movable) {
        if (cardCount >= cardSlots.Length) {
            Debug.Log("CardSelectionPanel.AddCard() - no free slot for card " + cardId);
            return;
        }
        CardSelectionCardController card = cardSlots[cardCount].GetComponent<CardSelectionCardController>();
        cardCount++;
        card.cardId = cardId;
        card.cardType = cardType;
        card.movementEnabled = movable;
        if (faceUp) {
            card.ShowFace();
        } else {
            card.ShowBack();
        }
        Text label = card.GetComponentInChildren<Text>(true);
        if (label != null) {
            label.text = faceUp ? GetCardName(card) : "Face-down card (" + cardType + ")";
        }
    }

    public void SetSelectedCardId(int cardId) {
        selectedCardId = cardId;
        int index = IndexOf(cardId);
        if (index != -1) {
            selectedCardType = cardSlots[index].GetComponent<CardSelectionCardController>().cardType;
        }
    }

    /// <summary>
    /// Scrolls the row so that the selected card is the first one shown.
    /// </summary>
    public void ShiftToSelectedCard() {
        int first = System.Math.Max(0, IndexOf(selectedCardId));
        for (int i = 0; i < cardCount; i++) {
            Vector3 position = cardSlots[i].transform.localPosition;
            cardSlots[i].transform.localPosition = new Vector3((i - first) * CardSpacing, position.y, position.z);
        }
    }

    public void SetTitle(string title) {
        titleText.GetComponent<Text>().text = title;
    }

    public void ShowDialog(DialogModes mode) {
        dialogMode = mode;
        bool pickMode = mode == DialogModes.Decision || mode == DialogModes.DemandsReveal || mode == DialogModes.ChooseCardToRemove;
        if (pickMode) {
            selectedCardId = -1;
        }
        exitButtonPanel.SetActive(!pickMode);
        concedeDemandButton.SetActive(mode == DialogModes.DemandsConcede);
        infoPanel.SetActive(false);
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Closes the panel. selectedCardId keeps the pick, which callers read after closing; the
    /// title is cleared for the next opening.
    /// </summary>
    public void HideDialog() {
        infoPanel.SetActive(false);
        titleText.GetComponent<Text>().text = "";
        gameObject.SetActive(false);
    }

    public void ShowInfoPanel(string message) {
        infoPanel.GetComponentInChildren<Text>(true).text = message;
        infoPanel.SetActive(true);
    }

    // Button handlers

    public void CardPressed(int slot) {
        if (slot < cardCount) {
            CardSelectionCardController card = cardSlots[slot].GetComponent<CardSelectionCardController>();
            infoPanel.SetActive(false);
            selectedCardType = card.cardType;
            selectedCardId = card.cardId;
        }
    }

    public void ExitButtonPressed() {
        HideDialog();
    }

    /// <summary>
    /// Concedes the selected demand once it is revealed. GameControl runs the concession, shows
    /// any refusal here and closes the panel when it goes through.
    /// </summary>
    public void ConcedeDemandButtonPressed() {
        int index = IndexOf(selectedCardId);
        if (index == -1 || !cardSlots[index].GetComponent<CardSelectionCardController>().isFaceUp) {
            ShowInfoPanel("Select a revealed demand to concede.");
            return;
        }
        GameControl gc = gameControl.GetComponent<GameControl>();
        gc.StartCoroutine(gc.ConcedeDemand(selectedCardId, selectedCardType));
    }

    public void InfoPanelOkPressed() {
        infoPanel.SetActive(false);
    }

    // Slot of the card with this id, or -1.
    private int IndexOf(int cardId) {
        for (int i = 0; i < cardCount; i++) {
            if (cardSlots[i].GetComponent<CardSelectionCardController>().cardId == cardId) {
                return i;
            }
        }
        return -1;
    }

    private static string GetCardName(CardSelectionCardController card) {
        GameObject dictionaryGO = null;
        switch (card.cardType) {
            case DeckCard.CardType.MajorDemand: dictionaryGO = card.majorDemandsCardDictionary; break;
            case DeckCard.CardType.EscapeDemand: dictionaryGO = card.escapeDemandsCardDictionary; break;
            case DeckCard.CardType.Terror: case DeckCard.CardType.TerrorDemand: dictionaryGO = card.terrorCardDictionary; break;
            case DeckCard.CardType.PivotalEvent: dictionaryGO = card.pivotalEventCardDictionary; break;
            case DeckCard.CardType.Conversation: dictionaryGO = card.conversationCardDictionary; break;
            case DeckCard.CardType.Villain: dictionaryGO = card.villainCardDictionary; break;
            case DeckCard.CardType.Decision: dictionaryGO = card.decideCardDictionary; break;
            case DeckCard.CardType.Location: dictionaryGO = card.locationCardDictionary; break;
        }
        CardDictionary dictionary = dictionaryGO != null ? dictionaryGO.GetComponent<CardDictionary>() : null;
        if (dictionary == null || !dictionary.dict.ContainsKey("Card" + card.cardId)) {
            return "Card " + card.cardId;
        }
        return dictionary.GetCardName(card.cardId);
    }
}
