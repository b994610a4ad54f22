/*
 * Starts a Flurry Android session in Awake with the API key for the current store; other stores
 * start no session.
 */
using UnityEngine;

public class FlurryStart : MonoBehaviour
{
    void Awake()
    {
        if (Settings.currentStore == Settings.typeStore.GoogleMarketStore)
        {           
            FlurryAndroid.onStartSession("YOUR_FLURRY_GOOGLE_API_KEY", false, false);
        }
        else if (Settings.currentStore == Settings.typeStore.AmazonStore)
        {           
            FlurryAndroid.onStartSession("YOUR_FLURRY_AMAZON_API_KEY", false, false);
        }
    }
}
