/*
 * Drives a Rigidbody sideways from finger drags instead of moving the transform directly, and
 * stops it when the object itself is tapped. Update turns the gesture's screen delta into an
 * x-only velocity. The tap handler is subscribed only while the component is enabled; it raycasts
 * and zeroes velocity on a hit.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Lean.Touch
{
	/// <summary>This component lets you translate the current GameObject based on finger drags.
	/// This can be useful inside games/applications, where you won't to let the user move something using something fun like physics!</summary>
	[RequireComponent(typeof(Rigidbody))]
	public class VillainPanelSwipe : LeanTranslate
	{
        public LayerMask LayerMask = -5;
		public float timeFactor = 100.0f;
        private Vector2 prevDelta = Vector2.zero;
        public float slowMoveThreshold = 100.0f;

        protected virtual void OnEnable()
        {
            LeanTouch.OnFingerTap += OnFingerTap;
        }

        protected virtual void OnDisable()
        {
            LeanTouch.OnFingerTap -= OnFingerTap;
        }

        protected override void Update()
        {
			if (RequiredSelectable != null && RequiredSelectable.IsSelected == false)
			{
				return;
			}

			var Fingers = LeanTouch.GetFingers(IgnoreGuiFingers, RequiredFingerCount);

			if (Fingers.Count > 0)
			{
				var screenDelta = LeanGesture.GetScreenDelta(Fingers);
				// A zero delta after a fast drag, with a previous magnitude above
				// slowMoveThreshold, leaves velocity untouched, so a flick keeps moving; after a
				// slow drag a still finger sets velocity to zero.
				if (screenDelta != Vector2.zero || prevDelta.magnitude <= slowMoveThreshold)
				{
					prevDelta = screenDelta;
					screenDelta.y = 0.0f;
                    Rigidbody rigidbody = GetComponent<Rigidbody>();
					// A delta of (20, 5) at dt 0.016 and timeFactor 100 gives a velocity of (12.5,
					// 0, 0).
					rigidbody.velocity = screenDelta / (Time.deltaTime * timeFactor);
				}
			}
		}

		public void OnSelect(LeanFinger finger)
		{
		}

		public void OnDeselect()
		{
		}
        public void OnFingerTap(LeanFinger finger)
        {
            Ray ray = finger.GetRay();
            RaycastHit hit = new RaycastHit();
            if(Physics.Raycast(ray, out hit, Mathf.Infinity, LayerMask))
            {
                if (hit.collider.gameObject == this.gameObject)
                {
                    Rigidbody rigidbody = GetComponent<Rigidbody>();
                    rigidbody.velocity = new Vector3(0.0f, 0.0f, 0.0f);
                }
            }
        }
    }
}
