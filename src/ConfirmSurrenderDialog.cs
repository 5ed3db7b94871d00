using UnityEngine;

/// <summary>
/// Asks whether to surrender the game.
/// </summary>
public class ConfirmSurrenderDialog : MonoBehaviour {
    public enum UserChoices { None, Yes, No };

    public UserChoices userChoice;

    // Cleared on each show so the waiting caller reads only a fresh answer.
    private void OnEnable() {
        userChoice = UserChoices.None;
    }

    // Surrender.
    public void YesButtonPressed() {
        userChoice = UserChoices.Yes;
        gameObject.SetActive(false);
    }

    // Go on playing.
    public void NoButtonPressed() {
        userChoice = UserChoices.No;
        gameObject.SetActive(false);
    }
}
