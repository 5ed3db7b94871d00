/*
 * Writes one of two fixed Food demand messages into the text area: false gives advice not to
 * concede, and true gives advice to concede.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialFoodDemandAdviceDialog : MonoBehaviour {

    public GameObject textArea;

	public TutorialFoodDemandAdviceDialog() {

	}

    public void SetText(bool foodAdvice)
    {
        string adviceText = string.Empty;
        // Only two cases exist, so any true value gives the advice to concede.
        if (foodAdvice == false)
        {
            adviceText = "We should not concede the Food demand here. It can be a game winner in the right circumstances, so it's better to wait until we really need it. Answer 'No' to this question in future until I step in.";
        } else
        {
            adviceText = "I recommend that we concede the Food demand to keep this conversation going. We will lose our last conversation card.";
        }
        textArea.GetComponent<Text>().text = adviceText;
    }

}
