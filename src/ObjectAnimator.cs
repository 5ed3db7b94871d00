/*
 * Moves a card through one or more waypoints at a set speed, changing its scale along the way. It
 * first lifts the card in z so it renders above the others. The list overload records the starting
 * position and scale for Revert, then runs MoveObject once per waypoint. The two other overloads
 * wrap their arguments into lists and call it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using DG.Tweening;
using UnityEngine.Purchasing;

public class ObjectAnimator : MonoBehaviour {
  public Vector3 startPosition;
  public Vector3 targetPosition;
  public Vector3 startScale;
  public Vector3 targetScale;

  public float positionSpeed;

  /// <summary>
  /// Restores what the last non-empty list MoveTo recorded, from before the z lift.
  /// </summary>
  public void Revert() {
    gameObject.transform.position = startPosition;
    gameObject.transform.localScale = startScale;
  }

  public IEnumerator MoveTo(Vector3 destPosition, Vector3 destScale, System.Action doAfter) {
    List<Vector3> destList = new List<Vector3>();
    destList.Add(destPosition);
    List<Vector3> scaleList = new List<Vector3>();
    scaleList.Add(destScale);
    yield return StartCoroutine(MoveTo(destList, scaleList, doAfter));
  }

  /// <summary>
  /// destScale needs at least as many entries as destPosition. An empty position list moves nothing
  /// and leaves startPosition unchanged.
  /// </summary>
  public IEnumerator MoveTo(List<Vector3> destPosition, List<Vector3> destScale, System.Action doAfter) {
    if (destPosition.Count > 0) {
      startPosition = gameObject.transform.position;
      startScale = gameObject.transform.localScale;

      // animate up so that it appears above all other cards
      Vector3 position = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y, -60f);
      gameObject.transform.localPosition = position;

      // doAfter is passed to every leg, so it runs once after each waypoint, not once at the end.
      for (int i = 0; i < destPosition.Count; i++) {
        targetPosition = destPosition[i];
        targetScale = destScale[i];

        yield return StartCoroutine(MoveObject(doAfter));
      }
    }

    yield return null;
  }

  public IEnumerator MoveTo(List<Vector3> destPosition, System.Action doAfter) {
    // Keeps the current scale at every waypoint, so only the position changes.
    Vector3 origScale = new Vector3(gameObject.transform.localScale.x, gameObject.transform.localScale.y, gameObject.transform.localScale.z);
    List<Vector3> scaleList = new List<Vector3>();
    for (int i = 0; i < destPosition.Count; i++) {
      scaleList.Add(origScale);
    }

    yield return StartCoroutine(MoveTo(destPosition, scaleList, doAfter));
  }

  /// <summary>
  /// Position and scale move by the same step each frame. The loop ends when the position arrives,
  /// so the scale reaches targetScale only if it has no farther to go than the position does.
  /// </summary>
  private IEnumerator MoveObject(System.Action doAfter) {
    while (targetPosition != gameObject.transform.position) {
      float step = positionSpeed * Time.deltaTime;
      Vector3 newPosition = Vector3.MoveTowards(gameObject.transform.position, targetPosition, step);
      gameObject.transform.position = newPosition;

      Vector3 newScaling = Vector3.MoveTowards(gameObject.transform.localScale, targetScale, step);
      gameObject.transform.localScale = newScaling;

      yield return null;
    }

    if (doAfter != null) {
      doAfter();
    }
  }
}
