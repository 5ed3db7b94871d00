using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a major or escape demand card that has just been revealed, with the tutorial's advice
/// on it beside the dialog in tutorial play.
/// </summary>
public class RevealDemandDialog : NotifyDialog {
    public GameObject majorDemandCardDictionary;
    public GameObject escapeDemandCardDictionary;
    public GameObject tutorialDemandAdviceDialog;

    public void ShowDialog(int cardId, DeckCard.CardType cardType, bool tutorialActive) {
        CardDictionary dictionary = (cardType == DeckCard.CardType.MajorDemand ? majorDemandCardDictionary : escapeDemandCardDictionary).GetComponent<CardDictionary>();
        if (tutorialActive) {
            tutorialDemandAdviceDialog.GetComponent<TutorialDemandAdviceNotify>().SetText(cardType, cardId);
            tutorialDemandAdviceDialog.SetActive(true);
        }
        ShowDialog();
        GetComponentInChildren<RawImage>().texture = dictionary.GetFace(cardId);
        GetComponentInChildren<Text>().text = "Demand revealed:\n" + dictionary.GetCardName(cardId);
    }

    // The advice was opened with this dialog, so it closes with it.
    private void OnDisable() {
        tutorialDemandAdviceDialog.SetActive(false);
    }
}
