/*
 * Holds how many copies of each of four cards to buy, plus two flags about zero cost cards, and
 * turns them into display text through ToString.
 */
using UnityEngine;

public class PurchaseRecommendation
{
    public int rerollCards;
    public int improveRollCards;
    public int hostageReleaseCards;
    public int improveDiceCards;
    public bool allZeroCards;
    public bool partialZeroCards;

    /// <summary>
    /// Builds one line per positive count in a fixed order: hostage release, improve dice, improve
    /// roll, then reroll. Exactly 1 uses "copy" and anything larger uses "copies". Zero or negative
    /// counts add nothing, so the result is empty when every count is zero and both flags are
    /// false. For example, rerollCards 2 alone yields "2 copies of 'What I Meant Was'\n".
    /// </summary>
    public override string ToString()
    {
        string text = string.Empty;

        if (hostageReleaseCards > 0)
        {
            if (hostageReleaseCards == 1)
            {
                text += hostageReleaseCards + " copy of 'Minor Extraction'\n";
            }
            else
            {
                text += hostageReleaseCards + " copies of 'Minor Extraction'\n";
            }
        }

        if (improveDiceCards > 0)
        {
            if (improveDiceCards == 1)
            {
                text += improveDiceCards + " copy of 'I'm Coming In To Talk'\n";
            }
            else
            {
                text += improveDiceCards + " copies of 'I'm Coming In To Talk'\n";
            }
        }

        if (improveRollCards > 0)
        {
            if (improveRollCards == 1)
            {
                text += improveRollCards + " copy of 'You Need To Trust Me'\n";
            }
            else
            {
                text += improveRollCards + " copies of 'You Need To Trust Me'\n";
            }
        }

        if (rerollCards > 0)
        {
            if (rerollCards == 1)
            {
                text += rerollCards + " copy of 'What I Meant Was'\n";
            }
            else
            {
                text += rerollCards + " copies of 'What I Meant Was'\n";
            }
        }

        // allZeroCards takes precedence over partialZeroCards, and this closing line has no
        // trailing newline.
        if (allZeroCards)
        {
            text += "All zero cost cards";
        }
        else if (partialZeroCards)
        {
            text += "Some zero cost cards";
        }



        return text;
    }

}
