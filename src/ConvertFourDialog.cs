/// <summary>
/// Convert-a-4 mode: two discarded cards turn one 4 into a success; GameControl closes the
/// dialog after the second discard.
/// </summary>
public class ConvertFourDialog : DiscardModeDialog {
    /// <summary>
    /// Stops converting; fewer than two discards leave the roll as it is.
    /// </summary>
    public void ExitButtonPressed() {
        gameObject.SetActive(false);
    }
}
