/*
 * Builds one line of tutorial advice from a convert recommendation and a reroll recommendation and
 * writes it into the Text component on textArea. Convert advice takes priority, and reroll advice
 * is shown only when no positive convert advice applies. The "should not" messages are used only
 * when neither kind of positive advice fires. Each positive message starts with a randomly picked
 * lead-in phrase, and the mandatory cases get a stronger lead-in.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialThreatResultAdviceDialog : MonoBehaviour
{
    public GameObject textArea;

    /// <summary>
    /// Random.Range with int arguments excludes the upper bound, so the index runs from 0 to Length
    /// - 1, which is 0 to 7 for these eight phrases.
    /// </summary>
    private string GetNormalRandomPrefixString()
    {
        string[] prefixStrings = {"Let's ", "I think it would be a good idea to ",
            "I would ", "My advice is to ", "My advice would be to ",
            "My suggestion is to ", "My suggestion would be to ", "A good next move would be to "};

        int randomIndex = Random.Range(0, prefixStrings.Length);
        return (prefixStrings[randomIndex]);
    }

    /// <summary>
    /// Works like the normal picker but draws from phrases for forced moves, and is used only for
    /// the two mandatory recommendations.
    /// </summary>
    private string GetMandatoryRandomPrefixString()
    {
        string[] prefixStrings = {"I think we need to ", "We need to ", "We're pretty much forced to ",
            "It's almost a must that we ", "Our hands are tied. We have to ", "My strong suggestion is to ",
            "My strong suggestion would be to "};

        int randomIndex = Random.Range(0, prefixStrings.Length);
        return (prefixStrings[randomIndex]);
    }

    public void SetText(TutorialMain.Convert4Recommendation convert4Advice, 
        TutorialMain.RerollRecommendation rerollAdvice, bool convert4Enabled, 
        bool rerollEnabled)
    {
        // Stays empty when no branch matches, for example when both features are disabled, so the
        // text area is cleared rather than left showing old advice.
        string displayedText = string.Empty;

        // None and DontConvert4 are excluded here so they fall through to the later branches; when
        // conversion is enabled, positive convert advice wins over any reroll advice.
        if (convert4Enabled && (convert4Advice != TutorialMain.Convert4Recommendation.None) && 
            (convert4Advice != TutorialMain.Convert4Recommendation.DontConvert4))
        {
            if (convert4Advice == TutorialMain.Convert4Recommendation.Convert4Mandatory)
            {
                displayedText = displayedText + GetMandatoryRandomPrefixString() + "Convert a Partial Success.";
            }
            else if (convert4Advice == TutorialMain.Convert4Recommendation.ConvertTwo4sRecommended)
            {
                displayedText = displayedText + GetNormalRandomPrefixString() + "Convert both of the Partial Successes.";
            }
            else if (convert4Advice == TutorialMain.Convert4Recommendation.Convert4Recommended)
            {
                displayedText = displayedText + GetNormalRandomPrefixString() + "Convert a Partial Success.";
            }
            else if (convert4Advice == TutorialMain.Convert4Recommendation.Convert4Practice)
            {
                displayedText = displayedText + GetNormalRandomPrefixString() + "practice Converting a Partial Success.";
            }
        }
        else if (rerollEnabled && (rerollAdvice != TutorialMain.RerollRecommendation.None) & 
            (rerollAdvice != TutorialMain.RerollRecommendation.DontReroll))
        {
            if (rerollAdvice == TutorialMain.RerollRecommendation.RerollMandatory)
            {
                displayedText = displayedText + GetMandatoryRandomPrefixString() + "try for a Reroll.";
            }
            else if (rerollAdvice == TutorialMain.RerollRecommendation.RerollRecommended)
            {
                displayedText = displayedText + GetNormalRandomPrefixString() + "try for a Reroll.";
            }
            else if (rerollAdvice == TutorialMain.RerollRecommendation.RerollPractice)
            {
                displayedText = displayedText + GetNormalRandomPrefixString() + "practice a Reroll.";
            }
        }
        else if (convert4Enabled && (convert4Advice == TutorialMain.Convert4Recommendation.DontConvert4))
        {
            if (rerollEnabled && (rerollAdvice == TutorialMain.RerollRecommendation.DontReroll))
            {
                displayedText = "We should not Reroll or Convert a Partial Success here.";
            }
            else
            {
                displayedText = "We should not Convert a Partial Success here.";
            }
        }
        else if (rerollEnabled && (rerollAdvice == TutorialMain.RerollRecommendation.DontReroll))
        {
            displayedText = "We should not Reroll here.";
        }

        // Requires textArea to carry a UI Text component.
        textArea.GetComponent<Text>().text = displayedText;
    }
}
