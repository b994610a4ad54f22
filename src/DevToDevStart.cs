/*
 * Starts the DevToDev analytics SDK in Start with the app ID and secret that match the current
 * store; for any other store no initialization happens.
 */
using UnityEngine;

public class DevToDevStart : MonoBehaviour {

	// Use this for initialization
    void Start()
    {
        if (Settings.currentStore == Settings.typeStore.GoogleMarketStore)
        {
            DevToDevSDK.Initialize("YOUR_DEVTODEV_GOOGLE_APP_ID", "YOUR_DEVTODEV_GOOGLE_SECRET");
        }
        else if (Settings.currentStore == Settings.typeStore.AmazonStore)
        {
            DevToDevSDK.Initialize("YOUR_DEVTODEV_AMAZON_APP_ID", "YOUR_DEVTODEV_AMAZON_SECRET");
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
