/// <summary>
/// Asks whether to use the Stop Bus effect to force Gonzalo's bus to stop (Yes stops it, No lets it go on).
/// </summary>
public class ForceBusToStopDialog : YesNoDialog {
}
