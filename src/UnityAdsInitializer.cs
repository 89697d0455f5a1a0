using UnityEngine;
using UnityEngine.Advertisements;
/// <summary>
/// Script that initializes Unity Ads player.
/// </summary>
public class UnityAdsInitializer : MonoBehaviour
{
    [SerializeField]
    private bool testMode;
    [SerializeField]
    private string androidGameId = "YOUR_ANDROID_GAME_ID";
    [SerializeField]
    private string iosGameId = "YOUR_IOS_GAME_ID";
    
    void Start()
    {
        // An iPhone takes the iOS id, every other platform the Android id.
        string gameId = Application.platform == RuntimePlatform.IPhonePlayer ? iosGameId : androidGameId;

        // Initialize Unity Ads service with game ID and testMode boolean
        // which will decide whether test ads or production ads will be played
        if (Advertisement.isSupported && !Advertisement.isInitialized)
        {
            Debug.Log("init");
            Advertisement.Initialize(gameId, testMode);
        }


    }

}
