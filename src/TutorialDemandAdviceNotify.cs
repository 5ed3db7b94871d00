/*
 * Turns a demand card into a fixed piece of tutorial advice and writes it into the text area. The
 * card type decides which dictionary component is used to read the card's name from its id. That
 * name is then compared with a set of known names, each with its own sentence. Only the major
 * demand, escape demand and terror types have advice. A name that is not matched, or any other
 * type, produces an empty string, so the advice shown before is cleared rather than kept.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TutorialDemandAdviceNotify : MonoBehaviour {

    public GameObject textArea;
    /// <summary>
    /// Each dictionary field must carry the component of the matching type, since SetText calls
    /// GetComponent for that component and reads names from it.
    /// </summary>
    public GameObject majorDemandCardDictionary;
    public GameObject escapeDemandCardDictionary;
    public GameObject terrorCardDictionary;


	public TutorialDemandAdviceNotify() {

	}

    /// <summary>
    /// demandCardId must be an id in the dictionary that matches cardType, because the same number
    /// means a different card in each dictionary. The name is looked up again in every else-if
    /// branch, so a card near the end of a chain, such as Armored Truck, is looked up four times.
    /// Matches use exact, case-sensitive string equality: a name written differently in the
    /// dictionary gets no advice.
    /// </summary>
    public void SetText(DeckCard.CardType cardType, int demandCardId)
    {
        // Starts empty; at most one branch appends to it, so += works the same as plain assignment
        // here.
        string adviceText = string.Empty;
        if (cardType == DeckCard.CardType.MajorDemand) {
            if (majorDemandCardDictionary.GetComponent<MajorDemandCardDictionary>().GetCardName(demandCardId) == "Release Fugitives") {
                adviceText += "This is a difficult demand to deal with. He's not offering to release hostages and we would need to concede this before the last conversation to make use of it";
            } else if (majorDemandCardDictionary.GetComponent<MajorDemandCardDictionary>().GetCardName(demandCardId) == "Supply Of Weapons") {
                adviceText += "This may be a useful demand for us to consider. If we can get the hostage count down to 0, conceding this demand can be used to win the game.";
            } else if (majorDemandCardDictionary.GetComponent<MajorDemandCardDictionary>().GetCardName(demandCardId) == "Wire Ten Million") {
                adviceText += "This may be a promising demand to think about! If we can get the hostage count down to 1, conceding this demand will win the game.";
            }
        } else if (cardType == DeckCard.CardType.EscapeDemand){
            if (escapeDemandCardDictionary.GetComponent<EscapeDemandCardDictionary>().GetCardName(demandCardId) == "Bus") {
                adviceText += "This is an interesting demand. The hostage rescue can be a game winner.";
            } else if (escapeDemandCardDictionary.GetComponent<EscapeDemandCardDictionary>().GetCardName(demandCardId) == "Secret Passage") {
                adviceText += "Hmmm. This is not really a demand at all but gives Arkayne an additonal way to win the game. This card puts a bit of pressure on us to get the hostage count down to zero quickly.";
            } else if (escapeDemandCardDictionary.GetComponent<EscapeDemandCardDictionary>().GetCardName(demandCardId) == "Helicopter") {
                adviceText += "This demand can be conceded before critical rolls right at the very end of the game to roll more dice.";
            } else if (escapeDemandCardDictionary.GetComponent<EscapeDemandCardDictionary>().GetCardName(demandCardId) == "Armored Truck") {
                adviceText += "This demand can be conceded at the very end of the game to either get a card into your hand or for the extra die.";
            }
        } else if (cardType == DeckCard.CardType.Terror){
            if (terrorCardDictionary.GetComponent<TerrorCardDictionary>().GetCardName(demandCardId) == "Water") {
                adviceText += "This demand can be conceded to roll an extra die on some critical rolls. It's risky to use unless the Food demand is also in play.";
            } else if (terrorCardDictionary.GetComponent<TerrorCardDictionary>().GetCardName(demandCardId) == "Food") {
                adviceText += "Conceding this demand can be a game saver. It's best used as insurance against a bad roll on the last conversation of the game";
            } else if (terrorCardDictionary.GetComponent<TerrorCardDictionary>().GetCardName(demandCardId) == "Media Coverage") {
                adviceText += "Conceding this demand is a good way to obtain a hostage release card in the final conversation if you need one. Careful though, it's usually only a good idea if the threat is at 3 or 4.";
            }
        }

        // This runs on every call, whether or not a name matched, so an unmatched card leaves the
        // text area blank.
        textArea.GetComponent<Text>().text = adviceText;
    }//	end SetText(DeckCard.CardType cardType, int demandCardId)
}
