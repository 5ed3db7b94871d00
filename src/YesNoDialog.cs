using UnityEngine;

/// <summary>
/// A question answered with Yes or No: the waiting caller reads userChoice once the dialog has
/// closed.
/// </summary>
public class YesNoDialog : MonoBehaviour {
    public enum UserChoices { None, Yes, No };

    public UserChoices userChoice;

    // Cleared on each show so the waiting caller reads only a fresh answer.
    private void OnEnable() {
        userChoice = UserChoices.None;
    }

    public void YesButtonPressed() {
        userChoice = UserChoices.Yes;
        gameObject.SetActive(false);
    }

    public void NoButtonPressed() {
        userChoice = UserChoices.No;
        gameObject.SetActive(false);
    }
}
