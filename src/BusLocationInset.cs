/*
 * Shows a small inset with the bus's location card and whether it is moving, and starts a bus
 * report from GameControl when the player taps the inset. UpdateInset sets the textures and state
 * fields, then activates the object. Save writes that state to PlayerPrefs only while the inset is
 * active, and Restore replays it through UpdateInset. The tap handler is subscribed to LeanTouch
 * while the inset is enabled and removed when it is disabled.
 */
using UnityEngine;


using Lean;
using Lean.Touch;
    
public class BusLocationInset : MonoBehaviour
{
    public GameObject locationCardDictionary;
    public Texture busStoppedTexture;
    public Texture busMovingTexture;
    public Texture busDesert;
    public Texture busForest;
    public Texture busCity;
    public Texture busCliffs;
    public Texture busNoLocation;
    public GameObject locationImage;
    public GameObject busStatusImage;
    public GameObject gameControl;
	
    /// <summary>
    /// Changes only when a face-up card is shown, so after a face-down update it still holds the
    /// last face-up id, and Save writes that id.
    /// </summary>
    public int locationCardId;
    public bool locationCardFaceUp;
    public bool busMoving;

    public bool zoomEnabled = true;

    public void UpdateInset(int locationCardId, bool faceUp, bool gonzalosBusMoving)
    {
        locationCardFaceUp = faceUp;

        if(faceUp)
            {
                this.locationCardId = locationCardId;
				
                // A name other than these four matches no case and leaves the previous location
                // texture in place.
                switch(locationCardDictionary.GetComponent<LocationCardDictionary>().GetCardName(locationCardId))
					{
					case "City":
						locationImage.GetComponent<Renderer>().material.mainTexture = busCity;
						break;
					case "Cliffs":
						locationImage.GetComponent<Renderer>().material.mainTexture = busCliffs;
						break;
					case "Desert":
						locationImage.GetComponent<Renderer>().material.mainTexture = busDesert;
						break;
					case "Forest":
						locationImage.GetComponent<Renderer>().material.mainTexture = busForest;
						break;
					} // End switch(locationCardDictionary.GetComponent<LocationCardDictionary>().GetCardName(locationCardId))
            } // End if(faceUp)
        else
        {
            locationImage.GetComponent<Renderer>().material.mainTexture = busNoLocation;
            }
		
        if(gonzalosBusMoving)
            {
                busMoving = true;
                busStatusImage.GetComponent<Renderer>().material.mainTexture = busMovingTexture;
            }
        else
			{
                busMoving = false;
                busStatusImage.GetComponent<Renderer>().material.mainTexture = busStoppedTexture;
			}

		gameObject.SetActive(true);
    } // End of UpdateInset()
    
    public void OnFingerTap(LeanFinger finger)
    {
        Debug.Log("Executing BusLocationInset.OnFingerTap()");
        
        // A tap that began over the UI is ignored, and so is any tap while zoomEnabled is false.
        if(!finger.StartedOverGui && zoomEnabled)
        {
            Debug.Log("BusLocationInset.OnFingerTap() - not started over UI - OK.");

			Ray ray = finger.GetRay(null);
            RaycastHit hit = new RaycastHit();

            LayerMask busInsetLayerMask = LayerMask.GetMask("Cards");
       		// Only colliders on the Cards layer count. The report starts only if the first one the
       		// ray hits is this inset itself, so a card lying in front of it blocks the tap.
       		if(Physics.Raycast(ray, out hit, Mathf.Infinity, busInsetLayerMask))
			{
				Debug.Log("BusLocationInset.OnFingerTap() - raycast hit on BusInset collider - OK.");

				Debug.Log("BusLocationInset.OnFingerTap() - hit object = " + hit.collider.gameObject.name);

				if(hit.collider.gameObject == gameObject)
                {
                    Debug.Log("BusLocationInset.OnFingerTap() - raycast hit on BusInset object - OK.");
                    
                    // Trigger a bus report
                    StartCoroutine(gameControl.GetComponent<GameControl>().DoGonzaloBusReport());
                }
			} // End if(Physics.Raycast(ray, out hit, Mathf.Infinity, busInsetLayerMask))
        } // End if(!finger.StartedOverGui && zoomEnabled)
    } // End of OnFingerTap()
    
    public void Save()
    {
        // An inactive inset saves nothing, so any values saved earlier stay in PlayerPrefs.
        if(gameObject.activeInHierarchy)
        {
            PlayerPrefs.SetInt("gonzaloBusMoving", busMoving ? 1 : 0);
            PlayerPrefs.SetInt("gonzaloBusLocationFaceUp", locationCardFaceUp ? 1 : 0);
            PlayerPrefs.SetInt("gonzaloBusLocationId", locationCardId);
        }
    } // End of Save()

    public void Restore()
    {
        // -99 means no location id was saved; in that case the inset is left as it is.
        int cardId = PlayerPrefs.GetInt("gonzaloBusLocationId", -99);
		
        bool isMoving = false;
        bool faceUp = false;
		
        if(cardId != -99)
			{
                // Any stored value other than zero reads as true.
                isMoving = PlayerPrefs.GetInt("gonzaloBusMoving") == 0 ? false : true;
                faceUp = PlayerPrefs.GetInt("gonzaloBusLocationFaceUp") == 0 ? false : true;
                UpdateInset(cardId, faceUp, isMoving);
			}
    } // End of Restore()

    /// <summary>
    /// Removing the handler on disable and adding it on enable means a hidden inset gets no taps,
    /// and a re-enabled inset has only one handler.
    /// </summary>
    private void OnDisable()
    {
        LeanTouch.OnFingerTap -= OnFingerTap;
    }    

    private void OnEnable()
    {
        LeanTouch.OnFingerTap += OnFingerTap;
    }    
    
}
