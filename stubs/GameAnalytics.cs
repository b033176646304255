// Stand-in for the GameAnalytics SDK: it prints the events it would send.
using UnityEngine;

namespace GameAnalyticsSDK
{
	public enum GAProgressionStatus { Undefined, Start, Complete, Fail }

	public static class GameAnalytics
	{
		public static void Initialize() { Debug.Log("GameAnalytics: initialised"); }
		public static void NewDesignEvent(string eventName) { Debug.Log("GameAnalytics: design " + eventName); }

		public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03)
		{
			Debug.Log("GameAnalytics: progression " + progressionStatus + " " + progression01 + ", " + progression02 + ", " + progression03);
		}
	}
}
