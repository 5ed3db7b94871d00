using Lean.Touch;
using UnityEngine;

public class AvailableForPurchaseCard : DeckCard
{
		void OnDisable ()
		{
				LeanTouch.OnFingerTap -= OnFingerTap;
		}

		/// <summary>
		/// The tap handler follows enable state, so disabled cards get no taps and the handler is
		/// never added twice.
		/// </summary>
		void OnEnable ()
		{
				LeanTouch.OnFingerTap += OnFingerTap;
		}

		public void OnFingerTap (LeanFinger finger)
		{
				if (!finger.StartedOverGui) { // Ignore taps that started over a UI element
						Ray ray = finger.GetRay ();
						RaycastHit hit = new RaycastHit ();

						// Only colliders on the "Cards" layer are hit-tested, and the hit must be
						// this card's own object.
						LayerMask cardMask = LayerMask.GetMask ("Cards");

						// Do NOT remove (int) cast for "cardMask", or click detection won't work on device.
						// Test if the Ray hit a collider on this game object
						if (Physics.Raycast (ray, out hit, Mathf.Infinity, (int)cardMask) && hit.collider.gameObject == gameObject) {
								if (gameObject.GetComponent<LeanSelectable> () != null) {
										gameObject.GetComponent<LeanSelectable> ().Deselect ();
								}

								// Cards costing 5 or less zoom through the parent Deck, and dearer
								// cards through the parent AvailableForPurchaseDeck. If that
								// parent is absent, the tap does nothing more.
								if (cardDictionary.GetComponent<ConversationCardDictionary> ().GetCost (cardId) <= 5) {
										Deck deck = GetComponentInParent<Deck> ();
										if (deck != null) {
												deck.Zoom (cardId);
										}
								} else {
										AvailableForPurchaseDeck fpDeck = GetComponentInParent<AvailableForPurchaseDeck> ();
										if (fpDeck != null) {
												fpDeck.Zoom (cardId);
										}
								}
						}
				}
		}

		public void TurnHighlightingOff ()
		{
				if (gameObject.GetComponent<LightweightHighlighter> () != null) {
						gameObject.GetComponent<LightweightHighlighter> ().ConstantOffImmediate ();
				}
		}

		public void TurnHighlightingOn ()
		{
				if (gameObject.GetComponent<LightweightHighlighter> () != null) {
						gameObject.GetComponent<LightweightHighlighter> ().ConstantOn (new Color (0.0f, 1.0f, 1.0f), 2.0f, 1.0f);
				}
		}
}
