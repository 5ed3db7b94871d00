/*
 * Holds the player's yes or no answer about starting a new game in userChoice and hides the dialog
 * once answered; enabling it again resets the answer to None.
 */
using UnityEngine;

public class TutorialReenableDialog : MonoBehaviour
{
    public enum UserChoices { None, StartNewGame, DontStartNewGame };

    public UserChoices userChoice;

    public void YesButtonPressed()
    {
        userChoice = UserChoices.StartNewGame;
        this.gameObject.SetActive(false);
    }

    public void NoButtonPressed()
    {
        userChoice = UserChoices.DontStartNewGame;
        this.gameObject.SetActive(false);
    }

    protected void OnEnable()
    {
        userChoice = UserChoices.None;
    }
}
