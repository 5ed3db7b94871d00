/*
 * Tells Settings to apply and save the music volume when the slider is released.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MusicVolumeSlider : MonoBehaviour, IPointerUpHandler {

	public GameObject settings;

	public void OnPointerUp (PointerEventData eventData) {
		settings.GetComponent<Settings>().MusicSliderValueChanged();
	}

}
