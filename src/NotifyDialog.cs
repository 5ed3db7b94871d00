/*
 * Base for pop-up notices: shows the dialog, with an optional zoom-in, hides it on close, and
 * enlarges it on non-tablet screens.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class NotifyDialog : MonoBehaviour {
  public virtual void CloseButtonPressed() {
    gameObject.SetActive(false);
  }

  public virtual void ShowDialog() {
    ShowDialog(true);
  }

  /// <summary>
  /// From() turns the tween around, so the dialog grows from scale 0 to its current scale over 0.5
  /// s.
  /// </summary>
  public virtual void ShowDialog(bool zoomIn) {
    gameObject.SetActive(true);

    if (zoomIn) {
      gameObject.transform.DOScale(0f, 0.5f).SetEase(Ease.OutQuad).From();
    }
  }

  /// <summary>
  /// Runs when CameraControl.IsTablet() is false. It scales the dialog to 1.5 when its rect is
  /// narrower than its anchor span by more than 600 units, which shows as a negative sizeDelta.x.
  /// </summary>
  private void Awake() {
    if (!CameraControl.IsTablet()) {
      if (gameObject.GetComponent<RectTransform>().sizeDelta.x < -600) {
        gameObject.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
      }
    }
  }
}
