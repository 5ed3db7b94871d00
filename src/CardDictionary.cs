using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Base of the card dictionaries. Each card is a child object named "Card" plus its id (for
/// example "Card12") that carries a Card component, or a subclass of it with the card's data.
/// </summary>
public class CardDictionary : MonoBehaviour {
    public Texture back;

    private Dictionary<string, Transform> cards;

    /// <summary>
    /// The card children keyed by name. Filled in Awake, or on first use when read before Awake
    /// (or while still empty, as when the cards were added after Awake).
    /// </summary>
    public Dictionary<string, Transform> dict {
        get {
            if (cards == null || cards.Count == 0) {
                Fill();
            }
            return cards;
        }
    }

    protected virtual void Awake() {
        Fill();
    }

    private void Fill() {
        cards = new Dictionary<string, Transform>();
        for (int i = 0; i < transform.childCount; i++) {
            Transform child = transform.GetChild(i);
            int id;
            if (child.name.StartsWith("Card") && int.TryParse(child.name.Substring(4), out id)) {
                cards[child.name] = child;
            }
        }
    }

    /// <summary>
    /// The data component of the card, or null when the id names no card.
    /// </summary>
    protected T GetCard<T>(int cardId) where T : Card {
        Transform card;
        return dict.TryGetValue("Card" + cardId, out card) ? card.GetComponent<T>() : null;
    }

    public Texture GetFace(int cardId) {
        Card card = GetCard<Card>(cardId);
        return card == null ? null : card.face;
    }

    /// <summary>
    /// 0 for a card of the base game, otherwise the number of its expansion.
    /// </summary>
    public int GetExpansion(int cardId) {
        return GetCard<Card>(cardId).expansion;
    }

    /// <summary>
    /// An unknown id gives an empty name, since decks also ask for the ids of their empty slots.
    /// </summary>
    public string GetCardName(int cardId) {
        Card card = GetCard<Card>(cardId);
        return card == null ? string.Empty : card.cardName;
    }

    /// <summary>
    /// The lowest id of a card with this name, or -1 when there is none.
    /// </summary>
    public int GetCardIdForName(string cardName) {
        int found = -1;
        foreach (KeyValuePair<string, Transform> card in dict) {
            int id = int.Parse(card.Key.Substring(4));
            if ((found == -1 || id < found) && card.Value.GetComponent<Card>().cardName == cardName) {
                found = id;
            }
        }
        return found;
    }

    /// <summary>
    /// The ids of the cards, lowest first.
    /// </summary>
    public IEnumerable<int> CardIds() {
        return dict.Keys.Select(key => int.Parse(key.Substring(4))).OrderBy(id => id);
    }
}
