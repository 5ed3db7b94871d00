/*
 * Slides a notification along local X with DOTween. ShowDialog activates it and tweens it in from
 * 527 units to the right of its current spot. HideDialog tweens it 527 units right and then
 * deactivates it.
 */
using System.Collections;
using UnityEngine;

using DG.Tweening;

public class TrophyAchievementNotify : MonoBehaviour
{
		public float duration;

		private Vector3 originalPosition;

		public IEnumerator SlideOff ()
		{
				yield return gameObject.transform.DOLocalMoveX (527, duration).SetRelative ().SetEase (Ease.OutBack).WaitForCompletion ();
		}

		public IEnumerator SlideOn ()
		{
				yield return gameObject.transform.DOLocalMoveX (527, duration).SetEase (Ease.OutBack).From (true).WaitForCompletion ();
		}

		public IEnumerator HideDialog ()
		{
				yield return StartCoroutine (SlideOff ());
				gameObject.SetActive (false);
		}

		public IEnumerator ShowDialog ()
		{
				gameObject.SetActive (true);
				yield return StartCoroutine (SlideOn ());
		}

		/// <summary>
		/// Saving the position on enable and restoring it on disable undoes the SlideOff offset.
		/// This way the next SlideOn ends at the resting position again.
		/// </summary>
		public void OnEnable () {
				originalPosition = gameObject.transform.localPosition;
		}

		public void OnDisable () {
				gameObject.transform.localPosition = originalPosition;
		}

		void Start ()
		{
		}

		void Update ()
		{
		}
}
