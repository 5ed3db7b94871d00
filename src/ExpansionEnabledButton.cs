using UnityEngine;

/// <summary>
/// On/off toggle of one expansion in the expansion selection dialog. Pressing it flips state;
/// the check mark shows while the expansion is Enabled.
/// </summary>
public class ExpansionEnabledButton : MonoBehaviour {
    public enum ExpansionEnabledStates { Disabled, Enabled }

    public GameObject checkMark;

    private ExpansionEnabledStates currentState = ExpansionEnabledStates.Disabled;

    public ExpansionEnabledStates state {
        get { return currentState; }
        set {
            currentState = value;
            if (checkMark != null) {
                checkMark.SetActive(value == ExpansionEnabledStates.Enabled);
            }
        }
    }

    public void ButtonPressed() {
        state = state == ExpansionEnabledStates.Enabled ? ExpansionEnabledStates.Disabled : ExpansionEnabledStates.Enabled;
    }
}
