/// <summary>
/// Asks whether to surrender the game (Yes surrenders, No goes on playing).
/// </summary>
public class ConfirmSurrenderDialog : YesNoDialog {
}
