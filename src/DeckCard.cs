using Lean.Touch;
using UnityEngine;

/// <summary>
/// One card slot of a Deck: the card it holds (cardId, cardType), the side it shows, whether the
/// player may move it, and its saved state. Faces and backs come from the CardDictionary on
/// cardDictionary and are put on this object's Renderer. A tap on the card zooms its deck.
/// Dragging a movable card and letting it go over a board area plays it (hand to the played cards
/// or face down to the conversation counter, or onto Rolph's card), buys it (market to the
/// purchased cards) or takes the purchase back (purchased cards to the market), through the
/// GameControl named by the card's Deck.
/// </summary>
public class DeckCard : MonoBehaviour {
    public enum CardType { MajorDemand, EscapeDemand, Terror, PivotalEvent, Conversation, Villain, Decision, Location, TerrorDemand, Other, TerrorOrDemand, Terrorist }
    public enum DisplayType { Face, Back }

    public int cardId = 0;
    public CardType cardType = CardType.Conversation;
    public bool isFaceUp = false;
    public DisplayType display = DisplayType.Back;
    public GameObject cardDictionary;
    public bool movementEnabled = true;

    /// <summary>
    /// Dims the card to show that it cannot be chosen now.
    /// </summary>
    public void Mask() {
        SetAlpha(0.5f);
    }

    public void Unmask() {
        SetAlpha(1.0f);
    }

    public void EnableMovement() {
        movementEnabled = true;
    }

    public void DisableMovement() {
        movementEnabled = false;
    }

    public virtual void ShowFace() {
        isFaceUp = true;
        gameObject.SetActive(true);
        GetComponent<Renderer>().enabled = true;
        GetComponent<Renderer>().material.mainTexture = cardDictionary.GetComponent<CardDictionary>().GetFace(cardId);
        display = DisplayType.Face;
    }

    public virtual void ShowBack() {
        isFaceUp = false;
        gameObject.SetActive(true);
        GetComponent<Renderer>().enabled = true;
        GetComponent<Renderer>().material.mainTexture = cardDictionary.GetComponent<CardDictionary>().back;
        display = DisplayType.Back;
    }

    /// <summary>
    /// Empties the slot: an inactive card is not part of its deck.
    /// </summary>
    public void HideCard() {
        isFaceUp = false;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Terror decks hold terror and pivotal-event cards; the slot's type tells them apart.
    /// </summary>
    public bool isTerrorCard() {
        return cardType == CardType.Terror;
    }

    public void Save(string prefix) {
        PlayerPrefs.SetInt(prefix + "_cardId", cardId);
        PlayerPrefs.SetInt(prefix + "_cardType", (int)cardType);
        PlayerPrefs.SetInt(prefix + "_isFaceUp", isFaceUp ? 1 : 0);
        PlayerPrefs.SetInt(prefix + "_movementEnabled", movementEnabled ? 1 : 0);
    }

    /// <summary>
    /// Puts back a card written by Save and shows it on the side it showed.
    /// </summary>
    public void Restore(string prefix) {
        cardId = PlayerPrefs.GetInt(prefix + "_cardId");
        cardType = (CardType)PlayerPrefs.GetInt(prefix + "_cardType", (int)cardType);
        movementEnabled = PlayerPrefs.GetInt(prefix + "_movementEnabled", 1) != 0;
        if (PlayerPrefs.GetInt(prefix + "_isFaceUp", 0) != 0) {
            ShowFace();
        } else {
            ShowBack();
        }
    }

    /// <summary>
    /// A tap on this card opens its deck in the card selection panel, when the deck allows zooms.
    /// </summary>
    public virtual void OnFingerTap(LeanFinger finger) {
        if (!finger.StartedOverGui) {
            RaycastHit hit = new RaycastHit();
            if (Physics.Raycast(finger.GetRay(), out hit, Mathf.Infinity, LayerMask.GetMask("Cards")) && hit.collider.gameObject == gameObject) {
                Deck deck = GetComponentInParent<Deck>();
                if (deck != null && deck.zoomEnabled) {
                    deck.Zoom(cardId);
                }
            }
        }
    }

    // Subclasses declare their own OnEnable/OnDisable for taps, which hide these; drops do not
    // depend on them (see ListenForDrops).
    private void OnEnable() {
        LeanTouch.OnFingerTap += OnFingerTap;
    }

    private void OnDisable() {
        LeanTouch.OnFingerTap -= OnFingerTap;
    }

    private void Awake() {
        ListenForDrops();
    }

    /// <summary>
    /// One static handler serves every card, so it is added once however many cards call this,
    /// and subclasses' own OnEnable/OnDisable cannot leave it out.
    /// </summary>
    private static void ListenForDrops() {
        LeanTouch.OnFingerUp -= OnFingerUp;
        LeanTouch.OnFingerUp += OnFingerUp;
    }

    /// <summary>
    /// A finger that went down on a card hands the release to that card.
    /// </summary>
    private static void OnFingerUp(LeanFinger finger) {
        RaycastHit hit = new RaycastHit();
        if (!finger.StartedOverGui && Physics.Raycast(finger.GetStartRay(), out hit, Mathf.Infinity, -1)) {
            DeckCard card = hit.collider.gameObject.GetComponent<DeckCard>();
            if (card != null && card.gameObject.activeInHierarchy) {
                card.Drop(finger);
            }
        }
    }

    /// <summary>
    /// The card was let go over whatever the finger's ray now hits. Only a movable card moves, and
    /// nothing moves while the card selection panel is open. The play itself runs on GameControl,
    /// which checks the rest (dialogs in a discard mode, refused plays, points).
    /// </summary>
    private void Drop(LeanFinger finger) {
        Deck deck = GetComponentInParent<Deck>();
        RaycastHit hit = new RaycastHit();
        if (!movementEnabled || deck == null || deck.gameControlGO == null ||
            !Physics.Raycast(finger.GetRay(), out hit, Mathf.Infinity, -1)) {
            return;
        }
        GameObject target = hit.collider.gameObject;
        GameControl gc = deck.gameControlGO.GetComponent<GameControl>();
        if (gc.cardSelectionPanel.activeInHierarchy) {
            return;
        }
        if (deck.gameObject == gc.playerHandGO) {
            if (IsOver(target, gc.playedCardsDeck)) {
                gc.StartCoroutine(gc.PlayConversationCard(cardId, true, true));
            } else if (IsOver(target, gc.conversationCounter)) {
                gc.StartCoroutine(gc.PlayConversationCard(cardId, false, true));
            } else if (IsOver(target, gc.villainDeck) && gc.activeVillain == GameSettings.VillainIds.Rolph) {
                // Rolph's special rule: a card played onto his card lowers the threat.
                gc.StartCoroutine(gc.RolphSpecialEffect(cardId, true));
            }
        } else if (deck.gameObject == gc.purchasedCardsDeck) {
            // A purchase can be taken back during the buy round only.
            if (gc.gameState == GameControl.GameStates.EndOfConversation &&
                (IsOver(target, gc.availableCardsDeck) || target.transform.GetComponentInParent<CardsAvailableSubdeck>() != null)) {
                gc.StartCoroutine(gc.UnpurchaseCard(cardId, true));
            }
        } else if (this is AvailableForPurchaseCard && IsOver(target, gc.purchasedCardsDeck) && CanBuy(gc)) {
            gc.StartCoroutine(gc.PurchaseCard(cardId, true));
        }
    }

    /// <summary>
    /// Cards are bought in the buy round and while a dialog offers a card from the market (the
    /// same states in which the market's zoom is a purchase view).
    /// </summary>
    private static bool CanBuy(GameControl gc) {
        return gc.gameState == GameControl.GameStates.EndOfConversation ||
               gc.demandMediaCoverageBuyBonusDialog.activeInHierarchy ||
               gc.demandArmoredTruckBuyBonusDialog.activeInHierarchy ||
               gc.dontThinkAboutItDialog.activeInHierarchy ||
               gc.makeYouWealthyDialog.activeInHierarchy;
    }

    // True when target is area or lies inside it.
    private static bool IsOver(GameObject target, GameObject area) {
        for (Transform t = target.transform; t != null && area != null; t = t.parent) {
            if (t.gameObject == area) {
                return true;
            }
        }
        return false;
    }

    private void SetAlpha(float alpha) {
        Material material = GetComponent<Renderer>().material;
        Color color = material.color;
        material.color = new Color(color.r, color.g, color.b, alpha);
    }
}
