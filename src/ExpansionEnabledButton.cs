using UnityEngine;

/// <summary>
/// On/off toggle of one expansion in the expansion selection dialog. Pressing it flips state.
/// </summary>
public class ExpansionEnabledButton : MonoBehaviour {
    public enum ExpansionEnabledStates { Disabled, Enabled }

    public ExpansionEnabledStates state = ExpansionEnabledStates.Disabled;

    public void ButtonPressed() {
        state = state == ExpansionEnabledStates.Enabled ? ExpansionEnabledStates.Disabled : ExpansionEnabledStates.Enabled;
    }
}
