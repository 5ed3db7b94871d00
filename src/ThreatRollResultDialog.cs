/*
 * Shows the outcome of a threat roll for one card and lets the player close it, reroll or convert
 * four. Initialize must run before ShowDialog. ShowDialog picks the card face from the dictionary
 * matching the card type, counts successes from the dice and enables the reroll and convert-four
 * buttons when the rules allow. It may run scripted tutorial lessons and an advice panel, then
 * activates itself and highlights the row matching the success count. Each button handler writes
 * dialogExitCode and deactivates the dialog, which triggers OnDisable to hide the advice panel and
 * clear every highlighter.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;



public class ThreatRollResultDialog : MonoBehaviour
{
    public GameObject textField;
    public GameObject image;
    public GameObject conversationCardDictionary;
    public GameObject terrorCardDictionary;
    public GameObject escapeDemandDictionary;
    public GameObject playerHandGO;
    public GameObject dice;
    public GameObject gameController;
    public GameObject rerollButton;
    public GameObject convertPartialSuccessButton;

    /// <summary>
    /// Set only by Initialize and read by ShowDialog. successesForReroll is the success count below
    /// which rerolling and converting are offered.
    /// </summary>
    int cardId;
    DeckCard.CardType cardType;
    int successesForReroll;

    /// <summary>
    /// Reset to None when ShowDialog starts; the button handlers overwrite it just before
    /// deactivating the dialog.
    /// </summary>
    public DialogExitType dialogExitCode;

    public GameObject tutorialThreatRollAdviceDialog;

    public GameObject twoSuccessHighlighter;
    public GameObject oneSuccessHighlighter;
    public GameObject noSuccessHighlighter;

    public GameObject speedboatTwoSuccessHighlighter;
    public GameObject speedboatOneSuccessHighlighter;
    public GameObject speedboatNoSuccessHighlighter;

    public GameObject uiCamera;

    /// <summary>
    /// Each flag is set when its lesson is shown and never cleared in this class, so each lesson
    /// appears at most once while its flag stays true, even in review mode.
    /// </summary>
    public bool convert4LessonShown;
    public bool rerollLessonShown;

    public void RerollButtonPressed()
    {
        dialogExitCode = DialogExitType.Reroll;
        gameObject.SetActive(false);
    }

    public void ConvertFourButtonPressed()
    {
        dialogExitCode = DialogExitType.ConvertFour;
        gameObject.SetActive(false);
    }


    public void OkButtonPressed()
    {
        dialogExitCode = DialogExitType.Ok;
        gameObject.SetActive(false);
    }

    public void Initialize(int cardId, DeckCard.CardType cardType, int successesForReroll)
    {
        this.cardId = cardId;
        this.cardType = cardType;
        this.successesForReroll = successesForReroll;
    }

    public IEnumerator ShowDialog()
    {

        dialogExitCode = DialogExitType.None;

        // A card type outside these three leaves the image showing its previous texture.
        if (cardType == DeckCard.CardType.Conversation)
        {
            image.GetComponent<RawImage>().texture = conversationCardDictionary.GetComponent<ConversationCardDictionary>().GetFace(cardId);
        }
        else if (cardType == DeckCard.CardType.Terror)
        {
            image.GetComponent<RawImage>().texture = terrorCardDictionary.GetComponent<TerrorCardDictionary>().GetFace(cardId);
        }
        else if (cardType == DeckCard.CardType.EscapeDemand)
        {
            image.GetComponent<RawImage>().texture = escapeDemandDictionary.GetComponent<EscapeDemandCardDictionary>().GetFace(cardId);
        }
        GameControl gameControl = gameController.GetComponent<GameControl>();

        // The improve flag is true when either a next-roll or an all-next-rolls improvement is
        // active, and both counts use it.
        int numPotentialSuccesses = dice.GetComponent<Dice>().GetPotentialSuccesses(gameControl.improveNextRoll || gameControl.improveAllNextRolls);
        int numSuccesses = dice.GetComponent<Dice>().GetSuccesses(gameControl.improveNextRoll || gameControl.improveAllNextRolls);
        Debug.Log("numPotentialSuccesses = " + numPotentialSuccesses);
        Debug.Log("numSuccesses = " + numSuccesses);
        Debug.Log("cardCount = " + playerHandGO.GetComponent<PlayerHand>().cardCount);

        // Disable both buttons by default.
        rerollButton.GetComponent<Button>().interactable = false;

        // Both stay None unless the matching button is enabled below, and if both are still None
        // no tutorial panel is shown.
        TutorialMain.RerollRecommendation rerollAdvice = TutorialMain.RerollRecommendation.None;
        TutorialMain.Convert4Recommendation convert4Advice = TutorialMain.Convert4Recommendation.None;

        // Reroll is offered only when the hand holds a reroll card, successes are below
        // successesForReroll, and at least one rolled die did not succeed. For example,
        // successesForReroll 2 with one success from three dice passes all three checks.
        if (playerHandGO.GetComponent<PlayerHand>().ContainsRerollCard())
        {
            if (dice.GetComponent<Dice>().GetSuccesses(gameControl.improveNextRoll || gameControl.improveAllNextRolls) < successesForReroll)
            {
                if (dice.GetComponent<Dice>().GetSuccesses(gameControl.improveNextRoll || gameControl.improveAllNextRolls) < dice.GetComponent<Dice>().GetDiceRolled())
                {

                    // Mechanic to force the player to play a few cards before Connor flees.
                    if ((gameControl.activeVillain != GameSettings.VillainIds.Connor)
                                                || gameControl.IsAbductorEliminated()
                                                || gameControl.majorDemandTerminationConceded
                                                || gameControl.playedCardCount <= 3)
                    {

                        // Against Connor, the button also needs the abductor eliminated, the major
                        // demand termination conceded, or playedCardCount of 3 or less; any other
                        // villain skips this gate.
                        rerollButton.GetComponent<Button>().interactable = true;
                        rerollAdvice = gameController.GetComponent<GameControl>().TutorialGetRecommendationForReroll(cardType, cardId, numSuccesses, numPotentialSuccesses, dice.GetComponent<Dice>().NumActive());
                    }

                }
            }
        }

        // Convert four needs successes below successesForReroll, at least one potential success,
        // two or more cards in hand, and the same villain gate with a limit of 2 played cards. Its
        // advice is requested only when the reroll advice is None or DontReroll, so any other
        // reroll recommendation leaves it None.
        convertPartialSuccessButton.GetComponent<Button>().interactable = false;
        if (numSuccesses < successesForReroll && numPotentialSuccesses > 0)
        {
            if (playerHandGO.GetComponent<PlayerHand>().cardCount >= 2)
            {

                // Mechanic to force the player to play a few cards before Connor flees.
                if ((gameControl.activeVillain != GameSettings.VillainIds.Connor)
                                            || gameControl.IsAbductorEliminated()
                                            || gameControl.majorDemandTerminationConceded
                                            || gameControl.playedCardCount <= 2)
                {

                    Debug.Log("Enabling convert 4 button");
                    convertPartialSuccessButton.GetComponent<Button>().interactable = true;

                    if (rerollAdvice == TutorialMain.RerollRecommendation.None
                        || rerollAdvice == TutorialMain.RerollRecommendation.DontReroll)
                    {
                        convert4Advice = gameController.GetComponent<GameControl>().TutorialGetRecommendationForConvertFour(cardType, cardId, numSuccesses, numPotentialSuccesses);
                    }
                }
            }
        }

        if (cardType == DeckCard.CardType.Conversation)
        {
            SetText(gameControl.GetConversationResultsAsText(cardId));
        }
        else if (cardType == DeckCard.CardType.Terror)
        {
            SetText(gameControl.GetTerrorResultsAsText(cardId, cardType, false));
        }
        else if (cardType == DeckCard.CardType.EscapeDemand)
        {
            SetText(gameControl.GetEscapeDemandResultsAsText(cardId));
        }


        // Tutorial messages

        if (rerollAdvice != TutorialMain.RerollRecommendation.None
            || convert4Advice != TutorialMain.Convert4Recommendation.None)
        {
            // Give precedence to the convert 4 lesson if the player can really benefit.
            if (convert4Advice != TutorialMain.Convert4Recommendation.None && gameControl.tutorialRulesExplanationsEnabled)
            {
                // The convert-four lesson runs only with rules explanations on, when it has not
                // been taught yet or basic material is under review, and only while
                // convert4LessonShown is false. It is checked before the reroll lesson.
                if (!gameController.GetComponent<TutorialAdviceScripted>().convert4LessonTaught || gameControl.tutorialReviewBasicMaterial)
                {
                    // Make sure we don't repeat this lesson during lesson review.
                    if (!convert4LessonShown)
                    {
                        convert4LessonShown = true;

                        // The scripted dialog receives the advice before the local copy is
                        // remapped, so it sees DontConvert4 while the panel below sees
                        // Convert4Practice.
                        gameController.GetComponent<TutorialAdviceScripted>().convert4Advice = convert4Advice;


                        // The scripted class treats 'convert4' and 'convert4practice' (a hidden state) the same.
                        if (convert4Advice == TutorialMain.Convert4Recommendation.DontConvert4)
                        {
                            convert4Advice = TutorialMain.Convert4Recommendation.Convert4Practice;
                        }

                        // Waits for the lesson dialog to finish, so the result dialog appears only
                        // afterwards.
                        yield return gameController.GetComponent<TutorialAdviceScripted>().ShowDialog(TutorialAdviceScripted.TutorialStates.Section18_1);
                    }

                }
            }

            // Once the convert-four lesson has run, the advice is never DontConvert4 or None, so
            // the reroll lesson cannot also run in the same showing. The reroll lesson otherwise
            // uses the same gates as the convert-four one.
            if (convert4Advice == TutorialMain.Convert4Recommendation.DontConvert4
                || convert4Advice == TutorialMain.Convert4Recommendation.None)
            {
                if (rerollAdvice != TutorialMain.RerollRecommendation.None && gameControl.tutorialRulesExplanationsEnabled)
                {
                    if (!gameController.GetComponent<TutorialAdviceScripted>().rerollLessonTaught || gameControl.tutorialReviewBasicMaterial)
                    {
                        // Make sure we don't repeat this lesson during lesson review.
                        if (!rerollLessonShown)
                        {
                            rerollLessonShown = true;

                            // As with convert four, the scripted dialog gets the advice before a
                            // DontReroll value is remapped to RerollPractice.
                            gameController.GetComponent<TutorialAdviceScripted>().rerollAdvice = rerollAdvice;

                            // The scripted class treats 'reroll' and 'rerollpractice' (a hidden state) the same.
                            if (rerollAdvice == TutorialMain.RerollRecommendation.DontReroll)
                            {
                                rerollAdvice = TutorialMain.RerollRecommendation.RerollPractice;
                            }

                            yield return gameController.GetComponent<TutorialAdviceScripted>().ShowDialog(TutorialAdviceScripted.TutorialStates.Section19_1);
                        }
                        
                    }
                }
            }
            
            // The panel receives the final, possibly remapped, advice and whether each button
            // ended up interactable.
            tutorialThreatRollAdviceDialog.GetComponent<TutorialThreatResultAdviceDialog>().SetText(convert4Advice, rerollAdvice,
                                                                    convertPartialSuccessButton.GetComponent<Button>().interactable,
                                                                    rerollButton.GetComponent<Button>().interactable);
            tutorialThreatRollAdviceDialog.SetActive(true);
            // With the advice panel open, the dialog moves to a fixed x offset; otherwise it
            // returns to x 0. Both branches keep the current y and z.
            Vector3 newPosition = new Vector3(-67.31f, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);
            gameObject.GetComponent<RectTransform>().localPosition = newPosition;
        }
        else
        {
            Vector3 newPosition = new Vector3(0, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);
            gameObject.GetComponent<RectTransform>().localPosition = newPosition;
        }
        
        // Activated only after the text, buttons and position are set.
        gameObject.SetActive(true);


        // Add highlighter to any number of successes 
        if (cardType == DeckCard.CardType.Conversation)
        {
            // Only conversation cards get a highlighter, and cardId 26 uses the speedboat set. The
            // row is chosen by numSuccesses (2 or more, exactly 1, or 0), so 3 successes lights
            // the two-success row.
            if (cardId != 26)    // not speedboat.
            {
                if (numSuccesses >= 2)
                {
                    twoSuccessHighlighter.GetComponent<RawImageHighlighter>().enabled = true;
                    twoSuccessHighlighter.GetComponent<RawImageHighlighter>().FadeIn();

                }
                else if (numSuccesses == 1)
                {
                    oneSuccessHighlighter.GetComponent<RawImageHighlighter>().enabled = true;
                    oneSuccessHighlighter.GetComponent<RawImageHighlighter>().FadeIn();
                }
                else
                {
                    noSuccessHighlighter.GetComponent<RawImageHighlighter>().enabled = true;
                    noSuccessHighlighter.GetComponent<RawImageHighlighter>().FadeIn();
                }
            }
            else
            {
                if (numSuccesses >= 2)
                {
                    speedboatTwoSuccessHighlighter.GetComponent<RawImageHighlighter>().enabled = true;
                    speedboatTwoSuccessHighlighter.GetComponent<RawImageHighlighter>().FadeIn();

                }
                else if (numSuccesses == 1)
                {
                    speedboatOneSuccessHighlighter.GetComponent<RawImageHighlighter>().enabled = true;
                    speedboatOneSuccessHighlighter.GetComponent<RawImageHighlighter>().FadeIn();
                }
                else
                {
                    speedboatNoSuccessHighlighter.GetComponent<RawImageHighlighter>().enabled = true;
                    speedboatNoSuccessHighlighter.GetComponent<RawImageHighlighter>().FadeIn();
                }                
            }
        }

    }

    /// <summary>
    /// Hides the advice panel and switches off both the RawImage and the RawImageHighlighter on all
    /// six highlighters, so the next showing starts with none lit. ShowDialog re-enables only the
    /// highlighter component before calling FadeIn.
    /// </summary>
    public void OnDisable()
    {
        if (tutorialThreatRollAdviceDialog.activeInHierarchy)
        {
            tutorialThreatRollAdviceDialog.SetActive(false);
        }
        twoSuccessHighlighter.GetComponent<RawImage>().enabled = false;
        oneSuccessHighlighter.GetComponent<RawImage>().enabled = false;
        noSuccessHighlighter.GetComponent<RawImage>().enabled = false;
        speedboatTwoSuccessHighlighter.GetComponent<RawImage>().enabled = false;
        speedboatOneSuccessHighlighter.GetComponent<RawImage>().enabled = false;
        speedboatNoSuccessHighlighter.GetComponent<RawImage>().enabled = false;

        twoSuccessHighlighter.GetComponent<RawImageHighlighter>().enabled = false;
        oneSuccessHighlighter.GetComponent<RawImageHighlighter>().enabled = false;
        noSuccessHighlighter.GetComponent<RawImageHighlighter>().enabled = false;
        speedboatTwoSuccessHighlighter.GetComponent<RawImageHighlighter>().enabled = false;
        speedboatOneSuccessHighlighter.GetComponent<RawImageHighlighter>().enabled = false;
        speedboatNoSuccessHighlighter.GetComponent<RawImageHighlighter>().enabled = false;

    }

    private void SetText(string text)
    {

        textField.GetComponent<Text>().text = text;

    }

    /// <summary>
    /// Closes without writing dialogExitCode, so it keeps the None set at the start of ShowDialog.
    /// </summary>
    public void ButtonPressed()
    {
        gameObject.SetActive(false);
    }
    /// <summary>
    /// None means no button has been pressed since ShowDialog began.
    /// </summary>
    public enum DialogExitType
    {
        None,
        Ok,
        Reroll,
        ConvertFour
    }
}
