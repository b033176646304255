using UnityEngine;
using GameAnalyticsSDK;

/// <summary>
/// Starts the ad and analytics plugins once, on an object kept across scenes, and holds the ad
/// flags that every screen reads.
/// </summary>
public class PluginsInitialization : MonoBehaviour {

	public static bool isPluginInitialized, isRemoveAds, isRewarded;

	void Awake () {
		DontDestroyOnLoad (gameObject);
		ConsoliAds.Instance.initialize (true);
		GameAnalytics.Initialize ();
		isPluginInitialized = true;
	}

	public static void DesignAnalytics (string _event) {
		GameAnalytics.NewDesignEvent (_event);
	}
}
