/// <summary>
/// Asks whether to end the conversation while playable cards are still in hand (Yes ends it, No keeps playing cards).
/// </summary>
public class ConfirmEndConversationDialog : YesNoDialog {
}
