using UnityEngine;

/// <summary>
/// One option button of the EffectSelector. A press toggles it: its optionId is added to or
/// removed from the selector's selectedOptionIds, and the selector is told.
/// </summary>
public class EffectSelectorButton : MonoBehaviour {
    public enum ButtonStates { Deselected, Selected }

    public int optionId = -1;
    public ButtonStates state = ButtonStates.Deselected;

    public void ButtonPressed() {
        EffectSelector selector = GetComponentInParent<EffectSelector>();
        if (state == ButtonStates.Deselected) {
            state = ButtonStates.Selected;
            selector.selectedOptionIds.Add(optionId);
            selector.EffectSelected();
        }
        else {
            state = ButtonStates.Deselected;
            selector.selectedOptionIds.Remove(optionId);
            selector.EffectDeselected();
        }
    }
}
