using UnityEngine;

/// <summary>
/// Asks whether to use the Stop Bus effect to force Gonzalo's bus to stop.
/// </summary>
public class ForceBusToStopDialog : MonoBehaviour {
    public enum UserChoices { None, Yes, No };

    public UserChoices userChoice;

    // Cleared on each show so the waiting caller reads only a fresh answer.
    private void OnEnable() {
        userChoice = UserChoices.None;
    }

    // Stop the bus.
    public void YesButtonPressed() {
        userChoice = UserChoices.Yes;
        gameObject.SetActive(false);
    }

    // Let the bus go on.
    public void NoButtonPressed() {
        userChoice = UserChoices.No;
        gameObject.SetActive(false);
    }
}
