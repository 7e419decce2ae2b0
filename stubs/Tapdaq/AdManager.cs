// Stand-in for the Tapdaq ad SDK's AdManager: loads make ads ready, shows play ready ones; answers come through TDCallbacks on later frames.
using System.Collections.Generic;
using UnityEngine;

namespace Tapdaq
{
	public enum TDMBannerSize { TDMBannerStandard }

	public enum TDBannerPosition { Top, Bottom }

	public class AdManager
	{
		const string Interstitial = "INTERSTITIAL", Video = "VIDEO", RewardedVideo = "REWARD_AD", Banner = "BANNER";

		// ready ads, as "<adType>:<tag>"
		static readonly HashSet<string> ready = new HashSet<string>();

		public static void Init()
		{
			Debug.Log("Tapdaq: init");
			Host.Later(TDCallbacks.OnTapdaqConfigLoaded);
		}

		public static void LoadInterstitialWithTag(string tag) { Load(Interstitial, tag); }
		public static void LoadInterstitial(string tag) { Load(Interstitial, tag); }
		public static void LoadVideoWithTag(string tag) { Load(Video, tag); }
		public static void LoadVideo(string tag) { Load(Video, tag); }
		public static void LoadRewardedVideo(string tag) { Load(RewardedVideo, tag); }
		/// <summary>
		/// The size is ignored here. Tapdaq requests a banner of the size it is given.
		/// </summary>
		public static void RequestBanner(TDMBannerSize size) { Load(Banner, string.Empty); }

		public static bool IsInterstitialReady(string tag) { return ready.Contains(Interstitial + ":" + tag); }
		public static bool IsVideoReady(string tag) { return ready.Contains(Video + ":" + tag); }
		public static bool IsRewardedVideoReady(string tag) { return ready.Contains(RewardedVideo + ":" + tag); }
		public static bool IsBannerReady() { return ready.Contains(Banner + ":"); }

		public static void ShowInterstitial(string tag) { Show(Interstitial, tag); }
		public static void ShowVideo(string tag) { Show(Video, tag); }
		public static void ShowRewardVideo(string tag, string hashedUserId) { Show(RewardedVideo, tag); }

		public static void ShowBanner(TDBannerPosition position)
		{
			Debug.Log("Tapdaq: banner shown at " + position);
		}

		public static void HideBanner()
		{
			Debug.Log("Tapdaq: banner hidden");
		}

		public static void OnApplicationPause(bool isPaused)
		{
		}

		static void Load(string adType, string tag)
		{
			Host.Later(() =>
			{
				ready.Add(adType + ":" + tag);
				TDCallbacks.OnAdAvailable(new TDAdEvent(adType));
			});
		}

		static void Show(string adType, string tag)
		{
			if (!ready.Remove(adType + ":" + tag))
			{
				Host.Later(() => TDCallbacks.OnAdError(new TDAdEvent(adType)));
				return;
			}
			Debug.Log("Tapdaq: playing " + adType + " " + tag);
			if (adType == RewardedVideo)
				Host.Later(() =>
				{
					TDCallbacks.OnRewardVideoValidated(new TDVideoReward { RewardValid = true });
					Host.Later(() => TDCallbacks.OnAdClosed(new TDAdEvent(adType)));
				});
			else
				Host.Later(() => TDCallbacks.OnAdClosed(new TDAdEvent(adType)));
		}
	}
}
