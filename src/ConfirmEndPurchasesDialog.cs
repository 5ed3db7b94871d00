using UnityEngine;

/// <summary>
/// Asks whether to leave the purchase board while affordable cards remain.
/// </summary>
public class ConfirmEndPurchasesDialog : MonoBehaviour {
    public enum UserChoices { None, Yes, No };

    public UserChoices userChoice;

    // Cleared on each show so the waiting caller reads only a fresh answer.
    private void OnEnable() {
        userChoice = UserChoices.None;
    }

    // Leave the purchase board.
    public void YesButtonPressed() {
        userChoice = UserChoices.Yes;
        gameObject.SetActive(false);
    }

    // Keep buying.
    public void NoButtonPressed() {
        userChoice = UserChoices.No;
        gameObject.SetActive(false);
    }
}
