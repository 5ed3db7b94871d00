/// <summary>
/// Asks whether to leave the purchase board while affordable cards remain (Yes leaves it, No keeps buying).
/// </summary>
public class ConfirmEndPurchasesDialog : YesNoDialog {
}
