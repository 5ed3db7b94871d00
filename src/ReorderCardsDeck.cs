using Lean.Touch;
using UnityEngine;

/// <summary>
/// Holds the top terror cards, face up, while the player puts them in a new order (Reorder Red
/// Cards effect): dragging a card onto another card of this deck swaps the two.
/// </summary>
public class ReorderCardsDeck : Deck {
    void OnEnable() {
        LeanTouch.OnFingerUp += OnFingerUp;
    }

    void OnDisable() {
        LeanTouch.OnFingerUp -= OnFingerUp;
    }

    /// <summary>
    /// A drag that starts on one movable card of this deck and ends on another swaps their cards.
    /// </summary>
    void OnFingerUp(LeanFinger finger) {
        int from = CardIdxUnder(finger.GetStartRay());
        int to = CardIdxUnder(finger.GetRay());
        if (from == -1 || to == -1 || from == to || !cards[from].GetComponent<DeckCard>().movementEnabled) {
            return;
        }
        DeckCard a = cards[from].GetComponent<DeckCard>();
        DeckCard b = cards[to].GetComponent<DeckCard>();
        int cardId = a.cardId;
        a.cardId = b.cardId;
        b.cardId = cardId;
        DeckCard.CardType cardType = a.cardType;
        a.cardType = b.cardType;
        b.cardType = cardType;
        a.ShowFace();
        b.ShowFace();
    }

    int CardIdxUnder(Ray ray) {
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, LayerMask.GetMask("Cards"))) {
            for (int i = 0; i < cards.Length; i++) {
                if (cards[i] == hit.collider.gameObject && cards[i].activeInHierarchy) {
                    return i;
                }
            }
        }
        return -1;
    }
}
