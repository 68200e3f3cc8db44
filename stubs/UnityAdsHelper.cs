// Stand-in for UnityAdsHelper, the game's helper script that starts the Unity Ads service.
using UnityEngine.Advertisements;

public static class UnityAdsHelper
{
    public static void Initialize() { Advertisement.isInitialized = true; }
}
