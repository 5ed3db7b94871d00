/// <summary>
/// Offers to discard a cancel-kills card so that the coming hostage kills are cancelled.
/// </summary>
public class CancelKillsDialog : DiscardModeDialog {
    /// <summary>
    /// Declines; the kills go ahead.
    /// </summary>
    public void ExitButtonPressed() {
        gameObject.SetActive(false);
    }
}
