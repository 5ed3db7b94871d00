using UnityEngine;

/// <summary>
/// Difficulty choice for Lt. Jackson (2, 3 or 4 Stockholm Syndrome cards). GameControl reads
/// userChoice again at the end of the game, so it is kept after the dialog closes.
/// </summary>
public class LtJacksonDifficultySelectDialog : MonoBehaviour {
    public enum UserChoices { None, Easy, Normal, Hard };

    public UserChoices userChoice;

    public void EasyButtonPressed() {
        Choose(UserChoices.Easy);
    }

    public void NormalButtonPressed() {
        Choose(UserChoices.Normal);
    }

    public void HardButtonPressed() {
        Choose(UserChoices.Hard);
    }

    private void Choose(UserChoices choice) {
        userChoice = choice;
        gameObject.SetActive(false);
    }
}
