/*
 * Records which tutorial button the player pressed in userChoice and hides the dialog, so a caller
 * can poll userChoice until it leaves None.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialModeSelectDialog : MonoBehaviour
{
    public enum UserChoices { None, RulesTutorial, GameplayTutorial, NoTutorial };

    public UserChoices userChoice;

    public void RulesButtonPressed()
    {
        userChoice = UserChoices.RulesTutorial;
        this.gameObject.SetActive(false);
    }

    public void GameplayButtonPressed()
    {
        userChoice = UserChoices.GameplayTutorial;
        this.gameObject.SetActive(false);
    }

    public void NoTutorialButtonPressed()
    {
        userChoice = UserChoices.NoTutorial;
        this.gameObject.SetActive(false);
    }

    protected void OnEnable()
    {
        // Clears any answer from an earlier showing, so a stale choice is never read as a new one.
        userChoice = UserChoices.None;
    }
}
