/*
 * Looks up a card by its id and returns that card's pivotal event effect.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PivotalEventCardDictionary : CardDictionary {
  public PivotalEventCard.PivotalEventEffects GetPivotalEventEffect(int cardId) {
    // Entries are keyed "Card" plus the id, so id 12 looks up "Card12".
    string cardIdStr = "Card" + cardId.ToString();
    Transform cardTransform = dict[cardIdStr];
    PivotalEventCard cardObj = cardTransform.GetComponent<PivotalEventCard>();
    return cardObj.effect;
  }
}
