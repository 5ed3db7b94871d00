/// <summary>
/// Dolph is angry: discarding a card costing 2 or more makes him stand down.
/// </summary>
public class DolphAngryStandDownDialog : DiscardModeDialog {
    /// <summary>
    /// Declines; the anger goes on to its next step.
    /// </summary>
    public void ExitButtonPressed() {
        gameObject.SetActive(false);
    }
}
