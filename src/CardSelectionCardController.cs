/*
 * Shows one card on a UI RawImage, either its face or its back, and zooms the card in and out when
 * it is tapped. ShowFace and ShowBack activate the object, record which side is up, and take the
 * texture from the dictionary object that matches cardType. FingerDown uses the private zoomed
 * flag to alternate between ZoomIn and ZoomOut, which store their tween handles. HideCard
 * deactivates the object, so for an active card Unity calls OnDisable, which completes any running
 * tweens and resets the scale, local Y, icons and flag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using DG.Tweening;

public class CardSelectionCardController : MonoBehaviour {

    /// <summary>
    /// Passed to the selected dictionary's GetFace or GetBack to choose a texture, so the range of
    /// valid values is set by that dictionary.
    /// </summary>
    public int cardId;
    public bool isFaceUp;
    /// <summary>
    /// Chooses which dictionary field ShowFace and ShowBack read, so the matching field must hold
    /// that dictionary component for any type that is shown.
    /// </summary>
    public DeckCard.CardType cardType;
    public bool movementEnabled;

    public GameObject majorDemandsCardDictionary;
    public GameObject escapeDemandsCardDictionary;
    public GameObject terrorCardDictionary;
    public GameObject conversationCardDictionary;
    public GameObject villainCardDictionary;
    public GameObject pivotalEventCardDictionary;
    public GameObject decideCardDictionary;
    public GameObject locationCardDictionary;

    public GameObject zoomInIcon;
    public GameObject zoomOutIcon;

    /// <summary>
    /// False means the next FingerDown zooms in, and true means it zooms out.
    /// </summary>
    private bool zoomed = false;

    void Start () {
        
    }

    /// <summary>
    /// If cardType matches no branch, the object is still activated and marked face up, but its
    /// texture stays unchanged.
    /// </summary>
    public void ShowFace () {

        isFaceUp = true;

        // turn this game objects active state to true
        this.gameObject.SetActive(true);

        if (cardType == DeckCard.CardType.MajorDemand) {
            this.GetComponent<RawImage>().texture = majorDemandsCardDictionary.GetComponent<MajorDemandCardDictionary>().GetFace(cardId);
        } else if (cardType == DeckCard.CardType.EscapeDemand) {
            this.GetComponent<RawImage>().texture = escapeDemandsCardDictionary.GetComponent<EscapeDemandCardDictionary>().GetFace(cardId);
        } else if (cardType == DeckCard.CardType.Terror) {
            this.GetComponent<RawImage>().texture = terrorCardDictionary.GetComponent<TerrorCardDictionary>().GetFace(cardId);
        } else if (cardType == DeckCard.CardType.PivotalEvent) {
            this.GetComponent<RawImage>().texture = pivotalEventCardDictionary.GetComponent<PivotalEventCardDictionary>().GetFace(cardId);
        } else if (cardType == DeckCard.CardType.Conversation) {
            this.GetComponent<RawImage>().texture = conversationCardDictionary.GetComponent<ConversationCardDictionary>().GetFace(cardId);
        } else if (cardType == DeckCard.CardType.Villain) {
            this.GetComponent<RawImage>().texture = villainCardDictionary.GetComponent<VillainCardDictionary>().GetFace(cardId);
        } else if (cardType == DeckCard.CardType.Decision) {
            this.GetComponent<RawImage>().texture = decideCardDictionary.GetComponent<DecisionCardDictionary>().GetFace(cardId);
        } else if (cardType == DeckCard.CardType.Location) {
            this.GetComponent<RawImage>().texture = locationCardDictionary.GetComponent<LocationCardDictionary>().GetFace(cardId);
        }
    }

    /// <summary>
    /// MajorDemand and Villain backs depend on cardId through GetBack, while the other types use
    /// one shared back texture; Location has no branch, so it keeps its current texture.
    /// </summary>
    public void ShowBack () {

        isFaceUp = false;

        // turn this game objects active state to true
        this.gameObject.SetActive(true);

        if (cardType == DeckCard.CardType.MajorDemand) {
            this.GetComponent<RawImage>().texture = majorDemandsCardDictionary.GetComponent<MajorDemandCardDictionary>().GetBack(cardId);
        } else if (cardType == DeckCard.CardType.EscapeDemand) {
            this.GetComponent<RawImage>().texture = escapeDemandsCardDictionary.GetComponent<EscapeDemandCardDictionary>().back;
        } else if (cardType == DeckCard.CardType.Terror) {
            this.GetComponent<RawImage>().texture = terrorCardDictionary.GetComponent<TerrorCardDictionary>().back;
        } else if (cardType == DeckCard.CardType.PivotalEvent) {
            this.GetComponent<RawImage>().texture = pivotalEventCardDictionary.GetComponent<PivotalEventCardDictionary>().back;
        } else if (cardType == DeckCard.CardType.Conversation) {
            this.GetComponent<RawImage>().texture = conversationCardDictionary.GetComponent<ConversationCardDictionary>().back;
        } else if (cardType == DeckCard.CardType.Villain) {
            this.GetComponent<RawImage>().texture = villainCardDictionary.GetComponent<VillainCardDictionary>().GetBack(cardId);
        } else if (cardType == DeckCard.CardType.Decision) {
            this.GetComponent<RawImage>().texture = decideCardDictionary.GetComponent<DecisionCardDictionary>().back;
        }
    }

    /// <summary>
    /// Kept so OnDisable can complete tweens that are still playing; each zoom overwrites both
    /// handles, so only the most recent pair is tracked.
    /// </summary>
    Tweener scaleTween = null;
    Tweener moveTween = null;

    /// <summary>
    /// Over one second, the card scales to 1.4 and moves to local Y 56, and the icons swap so that
    /// the zoom-out icon is shown.
    /// </summary>
    public void ZoomIn () {
        scaleTween = this.gameObject.transform.DOScale(1.4f, 1f).SetEase(Ease.InExpo);            
        moveTween = this.gameObject.transform.DOLocalMoveY(56, 1f).SetEase(Ease.InExpo);            

        zoomInIcon.SetActive(false);
        zoomOutIcon.SetActive(true);
    }
    
    /// <summary>
    /// Returns the card to scale 1.0 and local Y 0 over one second, which matches the resting state
    /// that OnDisable restores.
    /// </summary>
    public void ZoomOut () {
        scaleTween = this.gameObject.transform.DOScale(1.0f, 1f).SetEase(Ease.OutExpo);            
        moveTween = this.gameObject.transform.DOLocalMoveY(0, 1f).SetEase(Ease.InExpo);            

        zoomInIcon.SetActive(true);
        zoomOutIcon.SetActive(false);
    }

    public void FingerDown () {
        Debug.Log("Finger Down");
        // For example, the first tap finds zoomed false, zooms in and sets it true; the second tap
        // zooms out and sets it false again.
        if (!zoomed) {
            ZoomIn();
            zoomed = true;
        } else {
            ZoomOut();
            zoomed = false;
        }
    }

    /// <summary>
    /// Ending the tweens here jumps them to their end values, so none keeps running on a hidden
    /// card. The scale, local Y, icons and zoomed flag are then reset so the card always shows up
    /// unzoomed and the next tap zooms in.
    /// </summary>
    public void OnDisable () {
        if (scaleTween != null) {
            if (scaleTween.IsPlaying()) {
                scaleTween.Complete();
            }
        }

        if (moveTween != null) {
            if (moveTween.IsPlaying()) {
                moveTween.Complete();
            }
        }

        this.GetComponent<RectTransform>().localScale = Vector3.one;
        // Only Y is reset, and X and Z are copied back, so the card's horizontal place in the
        // layout is left as it is.
        this.transform.localPosition = new Vector3(this.transform.localPosition.x, 0, this.transform.localPosition.z);
        zoomed = false;
        // Unlike in ZoomIn and ZoomOut, the icons are null-checked here, so the reset still
        // finishes when an icon reference is unassigned.
        if (zoomInIcon != null) {
            zoomInIcon.SetActive(true);
        }
        if (zoomOutIcon != null) {
            zoomOutIcon.SetActive(false);
        }
    }

    /// <summary>
    /// Clears the face-up flag before deactivating, so a later ShowFace or ShowBack decides which
    /// side appears.
    /// </summary>
    public void HideCard () {

        isFaceUp = false;

        // turn this game objects active state to false
        this.gameObject.SetActive(false);
    }
}
