/*
 * Wraps one Java ad object in a C# class that is also that object's listener. The constructor
 * fetches Unity's current Android activity and passes it, together with this proxy, to the Java
 * constructor. Java then reports lifecycle changes by calling the lowercase on… methods here by
 * name, and each of those re-raises the matching C# event. Commands go the other way through
 * AdsView. The manager calls CreateChannelAds once after construction and later ShowChannelAds on
 * the same instance.
 */
using System;
using UnityEngine;

namespace EvneTix.ChannelAds.Common
{
	public class ChannelAdsClient : AndroidJavaProxy
    {
		/// <summary>
		/// Java-side ad object; every command forwards to it by method name. A name that does not
		/// match a Java method fails at run time, not at compile time.
		/// </summary>
		private AndroidJavaObject AdsView;
		/// <summary>
		/// The string given to base names the Java interface this proxy implements; it must be the
		/// listener type the Java constructor expects.
		/// </summary>
		public ChannelAdsClient() : base ("com.ycoolgame.channelAds.IChannelAdsListener")
		{
            AndroidJavaObject activity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject> ("currentActivity");
			// Passing this hands the proxy to Java as its listener, which is how the on… callbacks
			// below get invoked.
			this.AdsView = new AndroidJavaObject ("com.ycoolgame.channelAds.ChannelAdsClient", new object[] {activity, this});
		}

        // Init.
        public void CreateChannelAds(object adUnitId)
        {
            // Wrapping the single id makes Call receive exactly one Java argument. For example,
            // CreateChannelAds("2") becomes the Java call CreateChannelAds("2").
            CreateChannelAds(new object[] { adUnitId });
        }
        public void CreateChannelAds(object[] adUnitId)
        {
            // Each element of adUnitId becomes a separate argument of the Java call.
            this.AdsView.Call("CreateChannelAds", adUnitId);
        }

        // Loads the ad.
        public void LoadChannelAds()
        {
            this.AdsView.Call("LoadChannelAds");
        }

        // Determines whether the ad has loaded.
        public bool IsLoaded()
        {
            // The result is the Java boolean converted by the bridge. If the method is missing,
            // the bridge throws instead of returning false.
            return this.AdsView.Call<bool>("IsLoaded");
        }

        // Shows the ad.
        public void ShowChannelAds()
        {
            this.AdsView.Call("ShowChannelAds");
        }

        // Hide the ad.
        public void HideChannelAds()
        {
            this.AdsView.Call("HideChannelAds");
        }

        // Destroys the ad.
        public void DestroyChannelAds()
        {
            this.AdsView.Call("DestroyChannelAds");
        }

        // Get the mediation adapter class name.
        public string MediationAdapterClassName()
        {
            return this.AdsView.Call<string>("MediationAdapterClassName");
        }

        /// <summary>
        /// Ad event fired when the ad has loaded.
        /// </summary>
        public event EventHandler<EventArgs> OnAdLoaded;

        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public event EventHandler<EventArgs> OnAdOpening;

        /// <summary>
        /// Ad event fired when the ad has started playing.
        /// </summary>
        public event EventHandler<EventArgs> OnAdStarted;

        /// <summary>
        /// Ad event fired when the user earned the reward from the rewarded ad.
        /// </summary>
        public event EventHandler<AdFailedToLoadEventArgs> OnAdRewarded;

        public event EventHandler<EventArgs> OnAdClick;

        /// <summary>
        /// Ad event fired when the ad has been dismissed from the screen.
        /// </summary>
        public event EventHandler<EventArgs> OnAdClosed;

        /// <summary>
        /// Ad event fired when the ad left application.
        /// </summary>
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public event EventHandler<EventArgs> OnVideoCloseAfterComplete;

        public event EventHandler<EventArgs> OnFrequency;

        public event EventHandler<AdFailedToLoadEventArgs> OnNetError;

        public void onAdLoaded()
        {
			// Each callback raises its event only when a handler is attached, since invoking a
			// null delegate would throw inside the call coming from Java.
			if (this.OnAdLoaded != null)
            {
				this.OnAdLoaded(this, EventArgs.Empty);
			}
		}

        public void onAdFailedToLoad(string errorReason)
        {
            if (this.OnAdFailedToLoad != null)
            {
                // The reason string from Java becomes Message, which the manager's failure
                // handlers append to their log line.
                AdFailedToLoadEventArgs args = new AdFailedToLoadEventArgs()
                {
                    Message = errorReason
                };
                
                this.OnAdFailedToLoad(this, args);
            }
        }

        public void onAdOpening()
        {
			if (this.OnAdOpening != null)
            {
				this.OnAdOpening(this, EventArgs.Empty);
			}
		}

        public void onAdStarted()
        {
            if (this.OnAdStarted != null)
            {
                this.OnAdStarted(this, EventArgs.Empty);
            }
        }

        public void onAdClick()
        {
            if (this.OnAdClick != null)
            {
                this.OnAdClick(this, EventArgs.Empty);
            }
        }

        public void onAdClosed()
        {
			if (this.OnAdClosed != null)
            {
				this.OnAdClosed(this, EventArgs.Empty);
			}
		}

        public void onAdRewarded(string type)
        {
			if (this.OnAdRewarded != null)
            {
                // The reward type string from Java travels in Message of an
                // AdFailedToLoadEventArgs, the args type this event is declared with.
                AdFailedToLoadEventArgs args = new AdFailedToLoadEventArgs()
                {
                    Message = type
                };

                this.OnAdRewarded(this, args);
			}
		}

        public void onAdLeftApplication()
        {
			if (this.OnAdLeavingApplication != null)
            {
				this.OnAdLeavingApplication(this, EventArgs.Empty);
			}
		}

        public void onVideoCloseAfterComplete()
        {
            if (this.OnVideoCloseAfterComplete != null)
            {
                this.OnVideoCloseAfterComplete(this, EventArgs.Empty);
            }
        }

        public void onFrequency()
        {
            if (this.OnFrequency != null)
            {
                this.OnFrequency(this, EventArgs.Empty);
            }
        }

        public void onNetError(string type)
        {
            if (this.OnNetError != null)
            {
                AdFailedToLoadEventArgs args = new AdFailedToLoadEventArgs()
                {
                    Message = type
                };

                this.OnNetError(this, args);
            }
        }

        #region helper

        public T Call<T>(string _methodName)
        {
            // Sends an empty argument list, so the Java method must take no parameters.
            return this.Call<T>(_methodName, new object[0]);
        }
        public T Call<T>(string _methodName, object[] _content)
        {
            // Elements of _content become separate Java arguments, and T must be a type the bridge
            // can convert the Java result to.
            return this.AdsView.Call<T>(_methodName, _content);
        }
        public void Call(string _methodName)
        {
            this.AdsView.Call(_methodName);
        }
        public void Call(string _methodName, object[] _content)
        {
            this.AdsView.Call(_methodName, _content);
        }
        #endregion
    }
}
