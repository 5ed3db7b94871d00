/*
 * Records a Yes or No answer and closes. Each time the dialog opens, the choice resets to None, so
 * callers can poll userChoice.
 */
using UnityEngine;

public class AppReviewNagDialog : MonoBehaviour
{
	public UserChoices userChoice;
	public enum UserChoices
	{
		None,
		Yes,
		No
	}

	public void YesButtonPressed ()
	{
		userChoice = UserChoices.Yes;
		gameObject.SetActive (false);
	}

	public void NoButtonPressed ()
	{
		userChoice = UserChoices.No;
		gameObject.SetActive (false);
	}

	public void ShowDialog ()
	{
		gameObject.SetActive (true);
	}

	protected void OnEnable ()
	{
		userChoice = UserChoices.None;
	}
}
