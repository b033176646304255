// Stand-in for the ConsoliAds ad SDK: it prints the ads it would show. A rewarded video is shown
// at once and reports its completion on the next frame.
using System;
using System.Collections;
using UnityEngine;

namespace ConsoliAPI
{
	public class ConsoliAds : MonoBehaviour
	{
		static ConsoliAds instance;
		public static event Action onRewardedVideoAdShownEvent, onRewardedVideoAdCompletedEvent;

		/// <summary>Made on first use, on an object kept across scenes.</summary>
		public static ConsoliAds Instance
		{
			get
			{
				if (!instance)
				{
					var go = new GameObject("ConsoliAds");
					DontDestroyOnLoad(go);
					instance = go.AddComponent<ConsoliAds>();
				}
				return instance;
			}
		}

		public void initialize(bool userConsent) { Debug.Log("ConsoliAds: initialised"); }
		public void LoadRewarded(int sceneIndex) { Debug.Log("ConsoliAds: rewarded video loaded for scene " + sceneIndex); }
		public void ShowBanner(int sceneIndex) { Debug.Log("ConsoliAds: banner for scene " + sceneIndex); }
		public void ShowInterstitial(int sceneIndex) { Debug.Log("ConsoliAds: interstitial for scene " + sceneIndex); }
		public string RateUsURL() { return "https://store.example/rate"; }
		public string MoreFunURL() { return "https://store.example/more"; }

		public void ShowRewardedVideo(int sceneIndex)
		{
			Debug.Log("ConsoliAds: rewarded video for scene " + sceneIndex);
			onRewardedVideoAdShownEvent?.Invoke();
			StartCoroutine(Complete());
		}

		IEnumerator Complete()
		{
			yield return null;
			onRewardedVideoAdCompletedEvent?.Invoke();
		}
	}
}
