/*
 * Tells Settings to apply and save the effects volume when the slider is released.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EffectVolumeSlider : MonoBehaviour, IPointerUpHandler {

	public GameObject settings;

	public void OnPointerUp (PointerEventData eventData) {
		settings.GetComponent<Settings>().EffectsSliderValueChanged();
	}

}
