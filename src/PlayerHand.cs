using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's hand of conversation cards. Adds to Deck the questions the game asks about the
/// hand (playable, reroll and cancel-kills cards, costs) and a movement lock by card kind.
/// </summary>
public class PlayerHand : Deck {
    /// <summary>
    /// Locks (masked) the kinds of card whose flag is set, leaving the others as they are, so
    /// after EnableMovement a dialog can let only reroll cards or only cancel-kills cards be played.
    /// </summary>
    public void DisableMovement(bool rerollCards, bool otherCards, bool cancelKillsCards) {
        DisableMovement(rerollCards, otherCards, cancelKillsCards, true);
    }

    /// <summary>
    /// As above; with mask false the locked cards keep their normal look.
    /// </summary>
    public void DisableMovement(bool rerollCards, bool otherCards, bool cancelKillsCards, bool mask) {
        ConversationCardDictionary dictionary = Dictionary();
        foreach (DeckCard card in ActiveCards()) {
            bool locked = dictionary.IsReroll(card.cardId) ? rerollCards
                : dictionary.IsCancelAllHostageKills(card.cardId) ? cancelKillsCards : otherCards;
            if (locked) {
                if (mask) {
                    card.Mask();
                }
                card.DisableMovement();
            }
        }
    }

    /// <summary>
    /// The card flies to the board and stays in the hand until GameControl accepts the play and
    /// deletes it, so a refused play leaves it showing in the hand again.
    /// </summary>
    public override IEnumerator MoveCardToObject(int cardId, GameObject destination, bool showFaceUp) {
        yield return StartCoroutine(base.MoveCardToObject(cardId, destination, showFaceUp));
        System.Array.Find(cards, c => c.GetComponent<DeckCard>().cardId == cardId).GetComponent<DeckCard>().ShowFace();
    }

    public bool ContainsRerollCard() {
        ConversationCardDictionary dictionary = Dictionary();
        foreach (DeckCard card in ActiveCards()) {
            if (dictionary.IsReroll(card.cardId)) {
                return true;
            }
        }
        return false;
    }

    public bool ContainsCancelHostageKillsCard() {
        ConversationCardDictionary dictionary = Dictionary();
        foreach (DeckCard card in ActiveCards()) {
            if (dictionary.IsCancelAllHostageKills(card.cardId)) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Cards that can be played as a normal conversation card: reroll and cancel-kills cards only
    /// count in their own dialogs, so they are left out.
    /// </summary>
    public int GetPlayableCardCount() {
        ConversationCardDictionary dictionary = Dictionary();
        int count = 0;
        foreach (DeckCard card in ActiveCards()) {
            if (!dictionary.IsReroll(card.cardId) && !dictionary.IsCancelAllHostageKills(card.cardId)) {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Highest cost in the hand, or -1 for an empty hand.
    /// </summary>
    public int GetMostExpensiveCardCost() {
        ConversationCardDictionary dictionary = Dictionary();
        int maxCost = -1;
        foreach (DeckCard card in ActiveCards()) {
            maxCost = Mathf.Max(maxCost, dictionary.GetCost(card.cardId));
        }
        return maxCost;
    }

    /// <summary>
    /// Ids (for UnmaskCards) of the cards costing at least cost.
    /// </summary>
    public int[] GetCardIdsForCost(int cost) {
        ConversationCardDictionary dictionary = Dictionary();
        List<int> cardIds = new List<int>();
        foreach (DeckCard card in ActiveCards()) {
            if (dictionary.GetCost(card.cardId) >= cost) {
                cardIds.Add(card.cardId);
            }
        }
        return cardIds.ToArray();
    }

    /// <summary>
    /// Ids (for UnmaskCards) of the cards of the highest cost in the hand.
    /// </summary>
    public int[] GetMostExpensiveCardIds() {
        return GetCardIdsForCost(GetMostExpensiveCardCost());
    }

    ConversationCardDictionary Dictionary() {
        return gameControlGO.GetComponent<GameControl>().conversationCardDictionaryGO.GetComponent<ConversationCardDictionary>();
    }

    List<DeckCard> ActiveCards() {
        List<DeckCard> active = new List<DeckCard>();
        for (int i = 0; i < cards.Length; i++) {
            if (cards[i].activeInHierarchy) {
                active.Add(cards[i].GetComponent<DeckCard>());
            }
        }
        return active;
    }
}
