/*
 * Holds the Java class and interface names used by the Android bridge, identical to the literals
 * written in the two client constructors. Log adds a fixed prefix to every message so that bridge
 * output can be picked out in the Unity log.
 */
using UnityEngine; 

namespace EvneTix.Channel
{
    public class Utils
    {
        public const string UnityActivityClassName			= "com.unity3d.player.UnityPlayer";

        public const string ChannelClassName				= "com.ycoolgame.channelSDK.Android.ChannelControl";
        public const string ChannelListenerName				= "com.ycoolgame.channelSDK.Common.IChannelControlListener";
        public const string ChannelAdsListenerName			= "com.ycoolgame.channelAds.IChannelAdsListener";
        public const string ChannelAdsClassName				= "com.ycoolgame.channelAds.ChannelAdsClient";

        public static void CheckInitialization()
        {
        }

        public static void Log(string _str)
		{
			Debug.Log( "Unity_YKSDKs—Channer:"+_str);
		}
    }
}
