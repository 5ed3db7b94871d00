using UnityEngine;

public class MainStartButton : MonoBehaviour {
	
	/// <summary>
	/// Needs a MainControl on the same GameObject and runs the transition as that component's
	/// coroutine.
	/// </summary>
	public void ButtonPressed () {
		Debug.Log("Entering MainStartButton.ButtonPressed()");
		GetComponent < MainControl > ().StartCoroutine(GetComponent < MainControl > ().GoToVillainSelection());	
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
