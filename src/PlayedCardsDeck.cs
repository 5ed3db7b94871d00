/*
 * Empties the played-cards pile into its child deck. Cards are handled one at a time from the last
 * slot to the first, and each may be turned face up and animated. Every active card's id is added
 * to the child's AvailableForPurchaseDeck. The card is then hidden and the count is lowered.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayedCardsDeck : Deck {
  public override IEnumerator MoveAllToChildDeck(bool showFaceUp, bool animate) {
    for (int i = cards.Length - 1; i >= 0; i--) {
      // Inactive slots are skipped and are not counted.
      if (cards[i].activeInHierarchy) {
        if (showFaceUp) {
          cards[i].GetComponent<DeckCard>().ShowFace();
        }

        if (animate) {
          List<Vector3> destPositions = new List<Vector3>();

          // animate up so that it appears above all other cards
          Vector3 position = new Vector3(cards[i].GetComponent<DeckCard>().gameObject.transform.position.x, cards[i].GetComponent<DeckCard>().gameObject.transform.position.y, -20f);
          destPositions.Add(position);

          position = childDeck.transform.position;
          destPositions.Add(position);

          ObjectAnimator animator = cards[i].GetComponent<ObjectAnimator>();
          // Waits for each card to finish before the next one starts.
          yield return StartCoroutine(animator.MoveTo(destPositions, null));

          cards[i].gameObject.SetActive(true);
          // Puts the card back at the spot ObjectAnimator recorded before the move, and leaves it
          // inactive.
          cards[i].transform.position = cards[i].GetComponent<ObjectAnimator>().startPosition;
          cards[i].gameObject.SetActive(false);
        }
        childDeck.GetComponent<AvailableForPurchaseDeck>().AddCard(cards[i].GetComponent<DeckCard>().cardId);

        cards[i].GetComponent<DeckCard>().HideCard();

        --cardCount;
      }
    }
  }
}
