// Stand-in for the Reporter log-viewer asset (global namespace), written for this project: the
// game runs headless and its log already goes to the console, so there is no window to draw.
using UnityEngine;

public class Reporter : MonoBehaviour {
    /// <summary>Draws the log window in the real asset; here there is nothing to draw.</summary>
    public void OnGUIDraw() { }
}
