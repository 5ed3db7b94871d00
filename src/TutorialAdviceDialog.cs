/*
 * Shows the tutorial's advice for the player's next move, with a text line and a picture of the
 * card or action it refers to. ShowDialog asks TutorialMain for a recommendation and locks the
 * hand and the two conversation buttons. It may first run the scripted face-down lesson as a
 * coroutine, then builds the text and image and opens the NotifyDialog. The static
 * lastCardPlayRecommendation is read both by ShowDialog, to skip repeated multistep advice, and by
 * RecommendationToString, to add "again." It must be updated only after the text is built.
 * OnDisable undoes the lock whenever the dialog's object or component is disabled.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

//**************************************************************************
//A notify dialog containing corresponding advice in the tutorial.
//**************************************************************************
public class TutorialAdviceDialog : NotifyDialog
{
    /// <summary>
    /// Must carry a UI Text component; SetImageAndTextForRecommendation overwrites its text on
    /// every showing.
    /// </summary>
    public GameObject textArea = null;
    /// <summary>
    /// Must carry a RawImage; it is hidden for VictoryUnlikely and switched back on at the start of
    /// every later showing.
    /// </summary>
    public GameObject recommendedCardImage = null;
    /// <summary>
    /// Conversation card lookup by name; also supplies the card back texture used for every "play
    /// face-down" recommendation.
    /// </summary>
    public GameObject convCardDictionary = null;
    /// <summary>
    /// Looked up for the Water and Media Coverage recommendations.
    /// </summary>
    public GameObject terrorCardDictionary = null;
    /// <summary>
    /// Looked up for the Bus, Helicopter and Armored Truck recommendations.
    /// </summary>
    public GameObject escapeDemandsCardDictionary = null;
    /// <summary>
    /// Looked up for the Supply Of Weapons and Wire Ten Million recommendations.
    /// </summary>
    public GameObject majorDemandsCardDictionary = null;
    /// <summary>
    /// Must hold GameControl, TutorialMain and TutorialAdviceScripted; LayoutManager is fetched
    /// through GameControl's GetComponent, so it must sit on the same GameObject.
    /// </summary>
    public GameObject gameControlGO = null;
    /// <summary>
    /// Its Counter value is compared against 2 and 5 to choose between the face-down lesson, the
    /// face-down wording and a direct 'Small Talk' suggestion.
    /// </summary>
    public GameObject convCounter = null;
    /// <summary>
    /// Shown for EndConv, which has no card of its own.
    /// </summary>
    public Texture phoneHangUpTexture = null;
    /// <summary>
    /// Shown for PurchaseCards, which has no card of its own.
    /// </summary>
    public Texture purchaseCardsTexture = null;
    /// <summary>
    /// Static, so every instance of the dialog shares it. It starts at None, so the first
    /// recommendation always counts as new. It is written only at the end of ShowDialog.
    /// </summary>
    public static TutorialMain.CardPlayRecommendation lastCardPlayRecommendation = TutorialMain.CardPlayRecommendation.None;
    /// <summary>
    /// Per instance and never reset here, so the Section16_1 lesson runs at most once for each
    /// dialog object.
    /// </summary>
    bool faceDownAdviceShown = false;

    //**************************************************************************
    void DisableNormalPlay()
    {
        // Looked up again on each call, so the GameControl component must still exist when the
        // dialog is shown.
        GameControl gameScript = gameControlGO.GetComponent<GameControl>();

        // Stops the player moving hand cards while the advice is on screen. The four flags are
        // passed to PlayerHand unchanged.
        gameScript.playerHandGO.GetComponent<PlayerHand>().DisableMovement(true, true, true, false);
        // The conversation cannot be ended from behind the dialog.
        gameScript.GetComponent<LayoutManager>().GetEndConversationButton().GetComponent<Button>().interactable = false;
        // Card buying is blocked for the same reason; EnableNormalPlay reverses both button
        // changes.
        gameScript.GetComponent<LayoutManager>().GetBuyConvresationCardsButton().GetComponent<Button>().interactable = false;
    }

    //**************************************************************************
    void EnableNormalPlay()
    {
        // Same lookup as DisableNormalPlay; this runs from OnDisable, so GameControl must still be
        // reachable when the dialog is disabled.
        GameControl gameScript = gameControlGO.GetComponent<GameControl>();

        // Restores hand movement with no arguments, so it does not matter which flags were used to
        // disable it.
        gameScript.playerHandGO.GetComponent<PlayerHand>().EnableMovement();
        // Set to true without checking its earlier state, so closing the dialog always leaves this
        // button usable.
        gameScript.GetComponent<LayoutManager>().GetEndConversationButton().GetComponent<Button>().interactable = true;
        // Same unconditional restore for the card-buying button.
        gameScript.GetComponent<LayoutManager>().GetBuyConvresationCardsButton().GetComponent<Button>().interactable = true;
    }

    //**************************************************************************
    public void OnDisable()
    {
        // Unity calls this whenever the component or its GameObject is disabled, so however the
        // dialog closes, the controls locked in ShowDialog come back.
        EnableNormalPlay();
    }

    //**************************************************************************
    public IEnumerator ShowDialog(bool threatRollFailed)
    {
        // The threat-roll result only passes through here; TutorialMain alone decides which
        // recommendation applies.
        TutorialMain.CardPlayRecommendation recommendation = gameControlGO.GetComponent<TutorialMain>().GetRecommendationForCardPlay(threatRollFailed);

        // Repeating the same multistep recommendation is skipped entirely: nothing is locked or
        // shown and the static value stays the same. For example, if the last advice was X and
        // TutorialMain reports X again, the dialog opens only when IsMultistepPlay(X) is false.
        if ((recommendation != lastCardPlayRecommendation) || (!TutorialMain.IsMultistepPlay(recommendation)))
        {
            // Locks play before the optional scripted lesson, so the player cannot act while
            // either dialog is up.
            DisableNormalPlay();

            //If currently enabled, show advice from 16_1 to let the player know about the cards facedown concept (which isn't "translated" into the game otherwise).
            if (gameControlGO.GetComponent<GameControl>().tutorialRulesExplanationsEnabled)
            {
                // Runs if the scripted flow has not yet taught the face-down lesson, or if the
                // player asked to review basic material, in which case it runs even though it was
                // already taught.
                if ((!gameControlGO.GetComponent<TutorialAdviceScripted>().cardsFaceDownLessonTaught) || (gameControlGO.GetComponent<GameControl>().tutorialReviewBasicMaterial))
                {
                    // Stops the lesson repeating on later recommendations from this same dialog
                    // object.
                    if (!faceDownAdviceShown)
                    {
                        //Only show this if the player doesn't have the necessary conv counter (2 or 5 conv, depending on the card being played for).
                        if ((recommendation == TutorialMain.CardPlayRecommendation.ConvSmallPlayNoConv) || (recommendation == TutorialMain.CardPlayRecommendation.Conv3PlayNoConv) || (recommendation == TutorialMain.CardPlayRecommendation.Conv6PlayNoConv) ||
                            ((recommendation == TutorialMain.CardPlayRecommendation.Conv3PlayWithConv) && (convCounter.GetComponent<Counter>().GetValue() < 2)) ||
                            ((recommendation == TutorialMain.CardPlayRecommendation.Conv6PlayWithConv) && (convCounter.GetComponent<Counter>().GetValue() < 5)))
                        {
                            // Running the scripted dialog through StartCoroutine and yielding on
                            // it waits until it finishes, so the advice dialog opens only after
                            // the lesson closes. The coroutine runs on GameControl, which means
                            // disabling this object does not stop it.
                            yield return gameControlGO.GetComponent<GameControl>().StartCoroutine(gameControlGO.GetComponent<TutorialAdviceScripted>().ShowDialog(TutorialAdviceScripted.TutorialStates.Section16_1));
                            // Set only once the lesson coroutine has finished; if it is stopped
                            // early, this line is never reached and the lesson can be offered
                            // again.
                            faceDownAdviceShown = true;
                        }
                    }
                }
            }

            SetImageAndTextForRecommendation(recommendation);

            // Recorded only after the text is built. It feeds the skip test on the next call and
            // the "again." wording.
            lastCardPlayRecommendation = recommendation;

            // Opens the dialog through NotifyDialog. The controls stay locked until this object is
            // disabled.
            base.ShowDialog();
        }
    }

    //**************************************************************************
    string GetRandomPrefixString()
    {
        // Every entry ends in a space, so a lowercase action such as "play ..." can follow it
        // directly and still read as a sentence.
        string[] prefixStrings = new string[] { 	"Let's ",
											        "I think it would be a good idea to ", 
											        "I would ",
											        "My advice is to ",
											        "My advice would be to ",
											        "My suggestion is to ",
											        "My suggestion would be to ",
											        "A good next move would be to " 	};

        // The integer overload of UnityEngine's Random.Range excludes its upper bound, so the
        // index is 0 to 7 for these eight entries.
        int index = Random.Range(0, prefixStrings.Length);

        return prefixStrings[index];
    }

    //**************************************************************************
    public string RecommendationToString(TutorialMain.CardPlayRecommendation cardPlayRecommendation)
    {
        // Recommendations with no case fall through to default and return this empty string, which
        // leaves the dialog with no text.
        string recommendationText = string.Empty;

        switch (cardPlayRecommendation)
        {
            case TutorialMain.CardPlayRecommendation.ThreatPlay:
                // "Keep Cool" gets "again." only when it matches the last shown recommendation.
                // Repeats of a multistep recommendation are skipped in ShowDialog, so "again." can
                // be seen only on repeats that are not multistep.
                recommendationText += GetRandomPrefixString() + "play 'Keep Cool'";
                if (lastCardPlayRecommendation == TutorialMain.CardPlayRecommendation.ThreatPlay)
                    recommendationText += " again.";
                else
                    recommendationText += ".";
                break;
            case TutorialMain.CardPlayRecommendation.DemandPlay:
                // Same "again." rule as ThreatPlay.
                recommendationText += GetRandomPrefixString() + "play 'What Are Your Demands?'";
                if (lastCardPlayRecommendation == TutorialMain.CardPlayRecommendation.DemandPlay)
                    recommendationText += " again.";
                else
                    recommendationText += ".";
                break;
            case TutorialMain.CardPlayRecommendation.RollImprovementPlay:
                // No "again." variant here, so a repeat shows the plain sentence with a new random
                // prefix.
                recommendationText += GetRandomPrefixString() + "play 'You need to trust me'.";
                break;
            case TutorialMain.CardPlayRecommendation.HostageReleasePlay:
                // Same "again." rule as ThreatPlay.
                recommendationText += GetRandomPrefixString() + "play 'Minor Extraction'";
                if (lastCardPlayRecommendation == TutorialMain.CardPlayRecommendation.HostageReleasePlay)
                    recommendationText += " again.";
                else
                    recommendationText += ".";
                break;
            case TutorialMain.CardPlayRecommendation.Conv6PlayWithConv:
                // Fixed goal sentence followed by a blank line; the second part depends on the
                // counter.
                recommendationText += "We would like to get up to 6 conversation points.\n\n";
                // With 3 points (3 < 5) the text asks for face-down plays up to 5 and then 'Small
                // Talk'. With 5 or more it becomes a random prefix plus "play 'Small Talk'." The
                // same test decides whether ShowDialog runs the face-down lesson.
                if (convCounter.GetComponent<Counter>().GetValue() < 5)
                    recommendationText += "Play cards face-down until we have 5 conversation points and then ";
                else
                    recommendationText += GetRandomPrefixString();
                recommendationText += "play 'Small Talk'.";
                break;
            case TutorialMain.CardPlayRecommendation.Conv6PlayNoConv:
                // Goes straight to face-down play with no counter check; the card back is shown as
                // the image.
                recommendationText += GetRandomPrefixString() + "play cards face-down until we have 6 conversation points";
                break;
            case TutorialMain.CardPlayRecommendation.Conv3PlayWithConv:
                // Same pattern as the 6-point case with threshold 2. For example, with 1 point the
                // text says to play face-down until 2 and then 'Small Talk'.
                recommendationText += "We would like to get up to 3 conversation points.\n\n";
                if (convCounter.GetComponent<Counter>().GetValue() < 2)
                    recommendationText += "Play cards face-down until we have 2 conversation points and then ";
                else
                    recommendationText += GetRandomPrefixString();
                recommendationText += "play 'Small Talk'.";
                break;
            case TutorialMain.CardPlayRecommendation.Conv3PlayNoConv:
                // Face-down counterpart of the 3-point goal; shown with the card back.
                recommendationText += GetRandomPrefixString() + "play cards face-down until we have 3 conversation points";
                break;
            case TutorialMain.CardPlayRecommendation.ConvSmallPlayWithConv:
                // Shown with the Small Talk card face.
                recommendationText += GetRandomPrefixString() + "play 'Small Talk'.";
                break;
            case TutorialMain.CardPlayRecommendation.ConvSmallPlayNoConv:
                // Shown with the card back, like the other NoConv cases.
                recommendationText += GetRandomPrefixString() + "play all 0-cost cards face-down'.";
                break;
            case TutorialMain.CardPlayRecommendation.EndConv:
                // Shown with phoneHangUpTexture in place of a card.
                recommendationText += GetRandomPrefixString() + "end the conversation.";
                break;
            case TutorialMain.CardPlayRecommendation.ConcedeSupplyOfWeaponsForWin:
                // The concede-to-win sentences use no random prefix, so their wording never
                // changes.
                recommendationText += "If we concede the Supply Of Weapons demand here, we will win.";
                break;
            case TutorialMain.CardPlayRecommendation.ConcedeBusForWin:
                recommendationText += "If we concede the Bus demand here, we will win.";
                break;
            case TutorialMain.CardPlayRecommendation.ConcedeTenMillionForWin:
                recommendationText += "If we concede the Wire $10 Million demand here, we will win.";
                break;

            case TutorialMain.CardPlayRecommendation.Conv4Play:
                // Shown with the Small Talk face, since that is the card the sentence names.
                recommendationText += GetRandomPrefixString() + "try to reach 4 conversation points by playing cards face-down and using 'Small Talk's.";
                break;
            case TutorialMain.CardPlayRecommendation.Conv4PlayAndSupplyOfWeaponsForWin:
                // The three "Conv4Play...ForWin" cases show the demand card they name, not a
                // conversation card.
                recommendationText += "If we can get to 4 conversation points and then concede the Supply Of Weapons demand, we should win.";
                break;
            case TutorialMain.CardPlayRecommendation.Conv4PlayAndBusForWin:
                recommendationText += "If we can get to 4 conversation points and then concede the Bus demand, we should win.";
                break;
            case TutorialMain.CardPlayRecommendation.Conv4PlayAndTenMillionForWin:
                recommendationText += "If we can get to 4 conversation points and then concede the Wire $10 Million demand, we should win.";
                break;
            case TutorialMain.CardPlayRecommendation.PurchaseCards:
                // Shown with purchaseCardsTexture.
                recommendationText += GetRandomPrefixString() + "purchase cards.";
                break;
            case TutorialMain.CardPlayRecommendation.ConcedeWaterStrong:
                // The Strong and Weak Water cases share the same image and differ only in this
                // text.
                recommendationText += "Concede the Water demand. The Food demand is in play, so this is a strong move.";
                break;
            case TutorialMain.CardPlayRecommendation.ConcedeWaterWeak:
                recommendationText += "Concede the Water demand. This might be a bit risky without the Food demand being in play, but should be worth it.";
                break;
            case TutorialMain.CardPlayRecommendation.VictoryUnlikely:
                // The only case that hides the image; the next recommendation turns it back on.
                recommendationText += "It's looking pretty unlikely that we will win this one. Keep going on your own and try your best. I'll be watching.";
                break;
            case TutorialMain.CardPlayRecommendation.ConcedeMediaCoverageBuyComingToTalk:
                // Shown with the Media Coverage terror card.
                recommendationText += "Concede the Media Coverage demand and use it to buy the 'I'm Coming In To Talk' card.";
                break;
            case TutorialMain.CardPlayRecommendation.Conv4PlayNoConvConcedeBus:
                // Shown with the Bus escape-demand card, not the card back, even though it
                // mentions face-down play.
                recommendationText += GetRandomPrefixString() + "play cards facedown until we have 4 conversation points and then concede the Bus demand.";
                break;
            case TutorialMain.CardPlayRecommendation.Conv4PlayNoConvConcedeHelicopter:
                recommendationText += GetRandomPrefixString() + "play cards facedown until we have 4 conversation points and then concede the Helicopter demand.";
                break;
            case TutorialMain.CardPlayRecommendation.Conv4PlayNoConvConcedeArmoredCarBuyComingToTalk:
                // Longer text with a second paragraph about the free card; the image is the
                // Armored Truck card.
                recommendationText += GetRandomPrefixString() + "play cards facedown until we have 4 conversation points and then concede the Armored Truck demand.\n\nFor the free card, consider buying I'm Coming In To Talk which usually costs 5 points.";
                break;
            case TutorialMain.CardPlayRecommendation.DiceImprovementPlay:
                recommendationText += GetRandomPrefixString() + "play 'I'm Coming In To Talk'.";
                break;
            case TutorialMain.CardPlayRecommendation.Conv4PlayNoConvConcedeWeapons:
                // Shown with the Supply Of Weapons major-demand card.
                recommendationText += GetRandomPrefixString() + "play cards facedown until we have 4 conversation points and then concede the Supply Of Weapons demand.";
                break;
            case TutorialMain.CardPlayRecommendation.ConcedeMediaCoverageBuyExtraction:
                recommendationText += "Concede the Media Coverage demand and use it to buy a 'Minor Extraction' card.";
                break;
            case TutorialMain.CardPlayRecommendation.Conv4PlayNoConvConcedeArmoredCarBuyExtraction:
                // Shares the Armored Truck image with the ComingToTalk variant; only the text
                // differs.
                recommendationText += GetRandomPrefixString() + "play cards facedown until we have 4 conversation points, concede the Armored Truck demand and then get a card that will save hostages for free.";
                break;
            case TutorialMain.CardPlayRecommendation.BuyExtraction:
                // Uses the same Minor extraction image as HostageReleasePlay.
                recommendationText += GetRandomPrefixString() + "buy a 'Minor Extraction' card.";
                break;
            // Unknown values add nothing, so the returned text is empty.
            default:
                break;
        }

        return recommendationText;
    }

    //**************************************************************************
    public void SetImageAndTextForRecommendation(TutorialMain.CardPlayRecommendation cardPlayRecommendation)
    {
        // Set to -1 first, then assigned only in the cases that look up a card by name; the other
        // cases use a fixed texture or hide the image.
        int id = -1;

        // Must come before the switch. VictoryUnlikely deactivates the image, and without this
        // every later recommendation would stay without a picture.
        recommendedCardImage.SetActive(true);

        // The text is set before the image, and both use the same recommendation.
        textArea.GetComponent<Text>().text = RecommendationToString(cardPlayRecommendation);
        // Picks the source for the image: conversation card faces, the conversation card back for
        // face-down advice, major-demand, escape-demand and terror card faces, or the two
        // inspector textures. Default leaves the previous texture in place.
        switch (cardPlayRecommendation)
        {
            case TutorialMain.CardPlayRecommendation.ThreatPlay:
                // The lookup strings are the names the dictionaries are searched by; their
                // capitalisation differs from the quoted names in the advice text.
                id = convCardDictionary.GetComponent<ConversationCardDictionary>().GetCardIdForName("Keep cool");
                recommendedCardImage.GetComponent<RawImage>().texture = convCardDictionary.GetComponent<ConversationCardDictionary>().GetFace(id);
                break;
            case TutorialMain.CardPlayRecommendation.DemandPlay:
                id = convCardDictionary.GetComponent<ConversationCardDictionary>().GetCardIdForName("What are your demands?");
                recommendedCardImage.GetComponent<RawImage>().texture = convCardDictionary.GetComponent<ConversationCardDictionary>().GetFace(id);
                break;
            case TutorialMain.CardPlayRecommendation.RollImprovementPlay:
                id = convCardDictionary.GetComponent<ConversationCardDictionary>().GetCardIdForName("You need to trust me");
                recommendedCardImage.GetComponent<RawImage>().texture = convCardDictionary.GetComponent<ConversationCardDictionary>().GetFace(id);
                break;
            case TutorialMain.CardPlayRecommendation.HostageReleasePlay:
                id = convCardDictionary.GetComponent<ConversationCardDictionary>().GetCardIdForName("Minor extraction");
                recommendedCardImage.GetComponent<RawImage>().texture = convCardDictionary.GetComponent<ConversationCardDictionary>().GetFace(id);
                break;
            case TutorialMain.CardPlayRecommendation.Conv6PlayWithConv:
                id = convCardDictionary.GetComponent<ConversationCardDictionary>().GetCardIdForName("Small talk");
                recommendedCardImage.GetComponent<RawImage>().texture = convCardDictionary.GetComponent<ConversationCardDictionary>().GetFace(id);
                break;
            case TutorialMain.CardPlayRecommendation.Conv6PlayNoConv:
                // Face-down advice shows the conversation card back, not a particular card.
                recommendedCardImage.GetComponent<RawImage>().texture = convCardDictionary.GetComponent<ConversationCardDictionary>().back;
                break;
            case TutorialMain.CardPlayRecommendation.Conv3PlayWithConv:
                id = convCardDictionary.GetComponent<ConversationCardDictionary>().GetCardIdForName("Small talk");
                recommendedCardImage.GetComponent<RawImage>().texture = convCardDictionary.GetComponent<ConversationCardDictionary>().GetFace(id);
                break;
            case TutorialMain.CardPlayRecommendation.Conv3PlayNoConv:
                recommendedCardImage.GetComponent<RawImage>().texture = convCardDictionary.GetComponent<ConversationCardDictionary>().back;
                break;
            case TutorialMain.CardPlayRecommendation.ConvSmallPlayWithConv:
                id = convCardDictionary.GetComponent<ConversationCardDictionary>().GetCardIdForName("Small talk");
                recommendedCardImage.GetComponent<RawImage>().texture = convCardDictionary.GetComponent<ConversationCardDictionary>().GetFace(id);
                break;
            case TutorialMain.CardPlayRecommendation.ConvSmallPlayNoConv:
                recommendedCardImage.GetComponent<RawImage>().texture = convCardDictionary.GetComponent<ConversationCardDictionary>().back;
                break;
            case TutorialMain.CardPlayRecommendation.EndConv:
                // EndConv has no card, so the hang-up texture set in the Inspector stands in.
                recommendedCardImage.GetComponent<RawImage>().texture = phoneHangUpTexture;
                break;
            case TutorialMain.CardPlayRecommendation.ConcedeSupplyOfWeaponsForWin:
                // Supply Of Weapons comes from the major-demand dictionary, while Bus below comes
                // from the escape-demand one.
                id = majorDemandsCardDictionary.GetComponent<MajorDemandCardDictionary>().GetCardIdForName("Supply Of Weapons");
                recommendedCardImage.GetComponent<RawImage>().texture = majorDemandsCardDictionary.GetComponent<MajorDemandCardDictionary>().GetFace(id);
                break;
            case TutorialMain.CardPlayRecommendation.ConcedeBusForWin:
                id = escapeDemandsCardDictionary.GetComponent<EscapeDemandCardDictionary>().GetCardIdForName("Bus");
                recommendedCardImage.GetComponent<RawImage>().texture = escapeDemandsCardDictionary.GetComponent<EscapeDemandCardDictionary>().GetFace(id);
                break;
            case TutorialMain.CardPlayRecommendation.ConcedeTenMillionForWin:
                id = majorDemandsCardDictionary.GetComponent<MajorDemandCardDictionary>().GetCardIdForName("Wire Ten Million");
                recommendedCardImage.GetComponent<RawImage>().texture = majorDemandsCardDictionary.GetComponent<MajorDemandCardDictionary>().GetFace(id);
                break;

            case TutorialMain.CardPlayRecommendation.Conv4Play:
                id = convCardDictionary.GetComponent<ConversationCardDictionary>().GetCardIdForName("Small talk");
                recommendedCardImage.GetComponent<RawImage>().texture = convCardDictionary.GetComponent<ConversationCardDictionary>().GetFace(id);
                break;
            case TutorialMain.CardPlayRecommendation.Conv4PlayAndSupplyOfWeaponsForWin:
                id = majorDemandsCardDictionary.GetComponent<MajorDemandCardDictionary>().GetCardIdForName("Supply Of Weapons");
                recommendedCardImage.GetComponent<RawImage>().texture = majorDemandsCardDictionary.GetComponent<MajorDemandCardDictionary>().GetFace(id);
                break;
            case TutorialMain.CardPlayRecommendation.Conv4PlayAndBusForWin:
                id = escapeDemandsCardDictionary.GetComponent<EscapeDemandCardDictionary>().GetCardIdForName("Bus");
                recommendedCardImage.GetComponent<RawImage>().texture = escapeDemandsCardDictionary.GetComponent<EscapeDemandCardDictionary>().GetFace(id);
                break;
            case TutorialMain.CardPlayRecommendation.Conv4PlayAndTenMillionForWin:
                id = majorDemandsCardDictionary.GetComponent<MajorDemandCardDictionary>().GetCardIdForName("Wire Ten Million");
                recommendedCardImage.GetComponent<RawImage>().texture = majorDemandsCardDictionary.GetComponent<MajorDemandCardDictionary>().GetFace(id);
                break;
            case TutorialMain.CardPlayRecommendation.PurchaseCards:
                // PurchaseCards uses the Inspector texture for the same reason as EndConv.
                recommendedCardImage.GetComponent<RawImage>().texture = purchaseCardsTexture;
                break;
            case TutorialMain.CardPlayRecommendation.ConcedeWaterStrong:
                // Water is a terror card; ConcedeWaterWeak repeats this lookup exactly.
                id = terrorCardDictionary.GetComponent<TerrorCardDictionary>().GetCardIdForName("Water");
                recommendedCardImage.GetComponent<RawImage>().texture = terrorCardDictionary.GetComponent<TerrorCardDictionary>().GetFace(id);
                break;
            case TutorialMain.CardPlayRecommendation.ConcedeWaterWeak:
                id = terrorCardDictionary.GetComponent<TerrorCardDictionary>().GetCardIdForName("Water");
                recommendedCardImage.GetComponent<RawImage>().texture = terrorCardDictionary.GetComponent<TerrorCardDictionary>().GetFace(id);
                break;
            case TutorialMain.CardPlayRecommendation.VictoryUnlikely:
                recommendedCardImage.SetActive(false);
                break;
            case TutorialMain.CardPlayRecommendation.ConcedeMediaCoverageBuyComingToTalk:
                // Both Media Coverage recommendations show this card, whichever card they suggest
                // buying.
                id = terrorCardDictionary.GetComponent<TerrorCardDictionary>().GetCardIdForName("Media Coverage");
                recommendedCardImage.GetComponent<RawImage>().texture = terrorCardDictionary.GetComponent<TerrorCardDictionary>().GetFace(id);
                break;
            case TutorialMain.CardPlayRecommendation.Conv4PlayNoConvConcedeBus:
                id = escapeDemandsCardDictionary.GetComponent<EscapeDemandCardDictionary>().GetCardIdForName("Bus");
                recommendedCardImage.GetComponent<RawImage>().texture = escapeDemandsCardDictionary.GetComponent<EscapeDemandCardDictionary>().GetFace(id);
                break;
            case TutorialMain.CardPlayRecommendation.Conv4PlayNoConvConcedeHelicopter:
                // Helicopter is looked up in the escape-demand dictionary.
                id = escapeDemandsCardDictionary.GetComponent<EscapeDemandCardDictionary>().GetCardIdForName("Helicopter");
                recommendedCardImage.GetComponent<RawImage>().texture = escapeDemandsCardDictionary.GetComponent<EscapeDemandCardDictionary>().GetFace(id);
                break;
            case TutorialMain.CardPlayRecommendation.Conv4PlayNoConvConcedeArmoredCarBuyComingToTalk:
                // Both Armored Truck recommendations resolve to this same image.
                id = escapeDemandsCardDictionary.GetComponent<EscapeDemandCardDictionary>().GetCardIdForName("Armored Truck");
                recommendedCardImage.GetComponent<RawImage>().texture = escapeDemandsCardDictionary.GetComponent<EscapeDemandCardDictionary>().GetFace(id);
                break;
            case TutorialMain.CardPlayRecommendation.DiceImprovementPlay:
                // The conversation card this advice tells the player to play.
                id = convCardDictionary.GetComponent<ConversationCardDictionary>().GetCardIdForName("I'm coming in to talk");
                recommendedCardImage.GetComponent<RawImage>().texture = convCardDictionary.GetComponent<ConversationCardDictionary>().GetFace(id);
                break;
            case TutorialMain.CardPlayRecommendation.Conv4PlayNoConvConcedeWeapons:
                // The Weapons recommendation shares the Supply Of Weapons lookup used by the two
                // ForWin cases above.
                id = majorDemandsCardDictionary.GetComponent<MajorDemandCardDictionary>().GetCardIdForName("Supply Of Weapons");
                recommendedCardImage.GetComponent<RawImage>().texture = majorDemandsCardDictionary.GetComponent<MajorDemandCardDictionary>().GetFace(id);
                break;
            case TutorialMain.CardPlayRecommendation.ConcedeMediaCoverageBuyExtraction:
                // Repeats the Media Coverage lookup from the ComingToTalk variant.
                id = terrorCardDictionary.GetComponent<TerrorCardDictionary>().GetCardIdForName("Media Coverage");
                recommendedCardImage.GetComponent<RawImage>().texture = terrorCardDictionary.GetComponent<TerrorCardDictionary>().GetFace(id);
                break;
            case TutorialMain.CardPlayRecommendation.Conv4PlayNoConvConcedeArmoredCarBuyExtraction:
                // Repeats the Armored Truck lookup from the ComingToTalk variant.
                id = escapeDemandsCardDictionary.GetComponent<EscapeDemandCardDictionary>().GetCardIdForName("Armored Truck");
                recommendedCardImage.GetComponent<RawImage>().texture = escapeDemandsCardDictionary.GetComponent<EscapeDemandCardDictionary>().GetFace(id);
                break;
            case TutorialMain.CardPlayRecommendation.BuyExtraction:
                // Same Minor extraction face as HostageReleasePlay, though the advice here is to
                // buy the card, not play it.
                id = convCardDictionary.GetComponent<ConversationCardDictionary>().GetCardIdForName("Minor extraction");
                recommendedCardImage.GetComponent<RawImage>().texture = convCardDictionary.GetComponent<ConversationCardDictionary>().GetFace(id);
                break;
            // The image stays active with whatever texture the previous recommendation left.
            default:
                break;
        }
    }
}
