/// <summary>
/// Terror effect that dumps a market card: the player picks one costing 5 or more, which is
/// removed from the game; GameControl closes the dialog after the pick.
/// </summary>
public class DontEvenThinkAboutItDialog : DiscardModeDialog {
}
