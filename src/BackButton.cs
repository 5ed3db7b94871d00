using UnityEngine;

/// <summary>
/// Needs a MainControl on the same GameObject; the coroutine runs on that component.
/// </summary>
public class BackButton : MonoBehaviour {

	public void ButtonPressed () {
		GetComponent<MainControl>().StartCoroutine(GetComponent<MainControl>().ReturnToSplash());
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

}
