// Stand-in for the GameAnalytics SDK: logs each event as a line.
using UnityEngine;

namespace GameAnalyticsSDK
{
	public class GameAnalytics
	{
		public static void Initialize()
		{
			Debug.Log("GameAnalytics: initialized");
		}

		public static void NewDesignEvent(string eventName)
		{
			Debug.Log("GameAnalytics: design event " + eventName);
		}
	}
}
