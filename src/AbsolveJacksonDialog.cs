/*
 * Tracks how many of two cards were discarded while the dialog is open and hides one card image
 * for each discard. On exit it moves the top played card back to the player's hand, waits for that
 * move, then closes the dialog.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class AbsolveJacksonDialog : MonoBehaviour
{
		public GameObject card1;
		public GameObject card2;
		public GameObject playedCardsDeck;
		public GameObject playerHand;

		private int _cardsDiscarded;

		public int cardsDiscarded {
				get {
						return _cardsDiscarded;
				}
				set {
						_cardsDiscarded = value;
						UpdateCardsDisplay ();
				}
		}

		/// <summary>
		/// Both cards are shown again first, so only the count decides the result: 1 hides card2, 2
		/// hides only card1, and any other value shows both.
		/// </summary>
		private void UpdateCardsDisplay ()
		{
				card2.SetActive (true);
				card1.SetActive (true);

				if (cardsDiscarded == 1) {
						card2.SetActive (false);
				} else if (cardsDiscarded == 2) {
						card1.SetActive (false);
				}
		}

		void OnEnable ()
		{
				cardsDiscarded = 0;
		}

		public IEnumerator ReturnDiscardedCardsAndExit ()
		{
				if (cardsDiscarded > 0) {
						DeckCard topCard = playedCardsDeck.GetComponent<PlayedCardsDeck> ().GetTopCard ();

						yield return StartCoroutine (playedCardsDeck.GetComponent<PlayedCardsDeck> ().MoveCardToDeck (topCard.cardId, playerHand, true, true, true));
				}

				gameObject.SetActive (false);
		}

		public void ExitButtonPressed ()
		{
				StartCoroutine (ReturnDiscardedCardsAndExit ());
		}
}
