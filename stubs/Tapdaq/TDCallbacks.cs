// Stand-in for the Tapdaq ad SDK's TDCallbacks and the events it hands on (TDAdError, TDAdEvent, TDVideoReward).
using System;

namespace Tapdaq
{
	public class TDCallbacks
	{
		public static event Action TapdaqConfigLoaded;
		/// <summary>
		/// Nothing in this stub raises this event, unlike the SDK, which fires it when loading the
		/// config fails.
		/// </summary>
		public static event Action<TDAdError> TapdaqConfigFailedToLoad;
		public static event Action<TDAdEvent> AdAvailable;
		public static event Action<TDAdEvent> AdError;
		public static event Action<TDAdEvent> AdClosed;
		public static event Action<TDVideoReward> RewardVideoValidated;

		internal static void OnTapdaqConfigLoaded() { TapdaqConfigLoaded?.Invoke(); }
		internal static void OnAdAvailable(TDAdEvent e) { AdAvailable?.Invoke(e); }
		internal static void OnAdError(TDAdEvent e) { AdError?.Invoke(e); }
		internal static void OnAdClosed(TDAdEvent e) { AdClosed?.Invoke(e); }
		internal static void OnRewardVideoValidated(TDVideoReward reward) { RewardVideoValidated?.Invoke(reward); }
	}

	public class TDAdError
	{
		public string message;
	}

	public class TDAdEvent
	{
		public string adType;

		public TDAdEvent(string adType)
		{
			this.adType = adType;
		}
	}

	public class TDVideoReward
	{
		public bool RewardValid;
	}
}
