using UnityEngine;

/// <summary>
/// Tap handling is subscribed only while enabled, so disabled cards ignore taps.
/// </summary>
public class VillainDeckCard : DeckCard
{
    /// <summary>
    /// Unsubscribing here keeps the static LeanTouch event from holding and calling a disabled
    /// card.
    /// </summary>
    private void OnDisable()
    {
        // Unhook from the OnFingerTap event
        Lean.Touch.LeanTouch.OnFingerTap -= OnFingerTap;
    }

    private void OnEnable()
    {
        // Hook into the OnFingerTap event
        Lean.Touch.LeanTouch.OnFingerTap += OnFingerTap;
    }
}
