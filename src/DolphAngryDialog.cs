/// <summary>
/// Dolph is angry: each card discarded (up to three) lowers the coming threat rise by one.
/// </summary>
public class DolphAngryDialog : DiscardModeDialog {
    /// <summary>
    /// Stops discarding; threat rises by three less the cards discarded.
    /// </summary>
    public void ExitButtonPressed() {
        gameObject.SetActive(false);
    }
}
