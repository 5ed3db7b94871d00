/// <summary>
/// Company Documents demand: the player must discard two cards, which are then removed from
/// the game; GameControl closes the dialog.
/// </summary>
public class CompanyDocumentsDialog : DiscardModeDialog {
}
