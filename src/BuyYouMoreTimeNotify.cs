/// <summary>
/// Notice of the "buy you more time" bonus that lowers the cost of the demand being conceded.
/// Its text is fixed; it closes with the inherited CloseButtonPressed.
/// </summary>
public class BuyYouMoreTimeNotify : NotifyDialog {
}
