using UnityEngine;

public class SplashLayoutManager : MonoBehaviour {
	public GameObject negotatiatorStatsDialog;
	public GameObject villainSelectionPanel;

	void Awake () {
		#if !UNITY_EDITOR
		if(CameraControl.IsIPad()) {
			negotatiatorStatsDialog.gameObject.transform.localPosition = new Vector3(negotatiatorStatsDialog.gameObject.transform.localPosition.x, negotatiatorStatsDialog.gameObject.transform.localPosition.y + 2.4f, negotatiatorStatsDialog.gameObject.transform.localPosition.z);
			villainSelectionPanel.gameObject.transform.localPosition = new Vector3(villainSelectionPanel.gameObject.transform.localPosition.x, villainSelectionPanel.gameObject.transform.localPosition.y + 2.4f, villainSelectionPanel.gameObject.transform.localPosition.z);		}
		#endif
	}
	
}
