/// <summary>
/// With "Return the Drugs" conceded, warns that this purchase spends the last conversation
/// point, which raises the threat at the end of the round, and offers to take the card back.
/// Shown with the inherited ShowDialog().
/// </summary>
public class RolphDrugsConvDecreaseDialog : NotifyDialog {
    public enum Options { None, Yes, No };

    public Options selectedOption;

    private void OnEnable() {
        selectedOption = Options.None;
    }

    // Take the card back.
    public void YesButtonPressed() {
        selectedOption = Options.Yes;
        CloseButtonPressed();
    }

    // Keep the card and spend the point.
    public void NoButtonPressed() {
        selectedOption = Options.No;
        CloseButtonPressed();
    }
}
