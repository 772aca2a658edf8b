// Stand-in for the Android side behind the Java bridge (not the real SDKs): UnityPlayer's activity, the EvneTix ChannelControl (payments) and ChannelAdsClient (ads).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class AndroidStandIns
	{
		public static readonly List<string> Calls = new List<string>();
		public static readonly Dictionary<string, string> Ads = new Dictionary<string, string>();
		public static string lastPurchase;
		static AndroidJavaObject activity, channel;
		static readonly Dictionary<string, AndroidJavaObject> adViews = new Dictionary<string, AndroidJavaObject>();

		internal static object GetStatic(string className, string fieldName) =>
			className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity"
				? activity ??= new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity") : null;

		static AndroidJavaProxy Proxy(AndroidJavaObject o) => o.args.Length > 1 ? o.args[1] as AndroidJavaProxy : null;

		internal static object Call(AndroidJavaObject o, string method, object[] args)
		{
			string cls = o.className.Substring(o.className.LastIndexOf('.') + 1);
			Calls.Add(cls + "." + method);
			AndroidJavaProxy proxy = Proxy(o);
			if (cls == "ChannelControl") channel = o;
			switch (cls + "." + method)
			{
				case "UnityPlayerActivity.onExitGame":
				case "ChannelControl.OnExit":
					Application.Quit();
					break;
				case "ChannelControl.ConstructProductInfo":
					return new AndroidJavaObject("com.ycoolgame.channelSDK.Common.ProductInfo", args);
				// Each purchase is answered at once with failure; success comes only from
				// PayChannel, not from a paying user as with a real store.
				case "ChannelControl.InitiatePurchase":
					lastPurchase = args[0] is AndroidJavaObject p ? (string)p.args[0] : (string)args[0];
					Engine.Log?.Invoke("ChannelControl purchase " + lastPurchase);
					proxy.Invoke("onPurchaseFailed", lastPurchase);
					break;
				// Ads load at once and succeed here; a load failure comes only from FailAd.
				case "ChannelAdsClient.CreateChannelAds":
					o.unit = args[0]?.ToString();
					adViews[o.unit] = o;
					goto case "ChannelAdsClient.LoadChannelAds";
				case "ChannelAdsClient.LoadChannelAds":
					Ads[o.unit] = "loaded";
					proxy.Invoke("onAdLoaded");
					break;
				case "ChannelAdsClient.IsLoaded":
					return o.unit != null && Ads[o.unit] != "failed" && Ads[o.unit] != "destroyed";
				case "ChannelAdsClient.ShowChannelAds":
					Ads[o.unit] = "shown";
					proxy.Invoke("onAdOpening");
					if (o.unit == "2") proxy.Invoke("onAdRewarded", o.unit);
					if (o.unit != "1") proxy.Invoke("onAdClosed");
					break;
				case "ChannelAdsClient.HideChannelAds":
					Ads[o.unit] = "hidden";
					if (o.unit == "1") proxy.Invoke("onAdClosed");
					break;
				case "ChannelAdsClient.DestroyChannelAds":
					Ads[o.unit] = "destroyed";
					break;
			}
			return null;
		}

		public static void PayChannel(string productId)
		{
			Proxy(channel).Invoke("onPurchaseSuccess", productId ?? lastPurchase);
		}

		public static void FailAd(string unit)
		{
			Ads[unit] = "failed";
			Proxy(adViews[unit]).Invoke("onAdFailedToLoad", "no fill");
		}

		public static void ResetState()
		{
			Calls.Clear();
			Ads.Clear();
			adViews.Clear();
			lastPurchase = null;
			activity = channel = null;
			PlatformPlugin.ResetState();
		}
	}
}
