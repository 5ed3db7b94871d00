using UnityEngine;

/// <summary>
/// Asks whether to end the conversation while playable cards are still in hand.
/// </summary>
public class ConfirmEndConversationDialog : MonoBehaviour {
    public enum UserChoices { None, Yes, No };

    public UserChoices userChoice;

    // Cleared on each show so the waiting caller reads only a fresh answer.
    private void OnEnable() {
        userChoice = UserChoices.None;
    }

    // End the conversation.
    public void YesButtonPressed() {
        userChoice = UserChoices.Yes;
        gameObject.SetActive(false);
    }

    // Keep playing cards.
    public void NoButtonPressed() {
        userChoice = UserChoices.No;
        gameObject.SetActive(false);
    }
}
