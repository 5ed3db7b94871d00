/// <summary>
/// Field Tactics - Detour bought without points: the player must discard three cards to pay
/// for it; GameControl closes the dialog after the third.
/// </summary>
public class FieldTacticsDetourPurchaseDialog : DiscardModeDialog {
}
