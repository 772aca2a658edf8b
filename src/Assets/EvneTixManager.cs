/*
 * Static entry point for the Android payment and ad bridges. InitEvneTix builds one ChannelClient
 * and three ChannelAdsClient instances, stores them in static fields and wires their events to
 * logging. Only two events reach the game: purchase success and ad reward, both through
 * JSInterface.instance. Every other public method just calls into one of the stored clients, so
 * InitEvneTix must run first. Before it, each field is null and those calls throw
 * NullReferenceException.
 */
using System;
using UnityEngine;
using EvneTix.Channel;
using EvneTix.ChannelSDK.Common;
using EvneTix.ChannelAds.Common;

public static class EvneTixManager 
{
    /// <summary>
    /// Null until InitEvneTix assigns it; OnExit and OnPurchase dereference it without a check.
    /// </summary>
    public static ChannelClient channelControl = null;
    /// <summary>
    /// Each ad field is assigned by its Request method and read by the matching Show method without
    /// a null check.
    /// </summary>
    public static ChannelAdsClient RewardVideoAd=null;
    public static ChannelAdsClient NativeAd = null;
    public static ChannelAdsClient BannerAd = null;
    public static void OnExit() 
    {
        channelControl.OnExit();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public static void InitEvneTix() 
    {
        Debug.Log("SDK初始化");

        channelControl = new ChannelClient();
        channelControl.InitStoreClient();

        // Handlers are attached after InitStoreClient but before CheckPay, so anything that check
        // reports through the listener has a subscriber.
        channelControl.OnInitializeFailed += (object sender, PurchaseResultEventArgs args) =>
        {
            Utils.Log("初始化支付SDK失败:" + args.Message);
        };

        channelControl.OnPurchaseSuccess += (object sender, PurchaseResultEventArgs args) =>
        {
            Utils.Log("购买商品成功:" + args.Message);
            // The message string from Java is passed to the game unchanged as the purchase result.
            JSInterface.instance.BuyItemSuccess(args.Message);
        };

        channelControl.OnPurchaseFailed += (object sender, PurchaseResultEventArgs args) =>
        {
            Utils.Log("购买商品失败:" + args.Message);
        };

        channelControl.OnResumePurchase += (object sender, PurchaseResultEventArgs args) =>
        {
            Utils.Log("检测漏单ID:" + args.Message);
        };

        channelControl.CheckPay();//检测漏单

        // Banner, reward video and native clients are created in that order, each with its own
        // unit id string.
        RequestBannerAd();
        RequestRewardVideoAd();
        RequestNativeAd();
        
    }

    public static void RequestRewardVideoAd()
    {
        // Each call builds a fresh client and fresh handlers, replacing whatever RewardVideoAd
        // held; the previous client is not destroyed here.
        RewardVideoAd = new ChannelAdsClient();
        RewardVideoAd.OnAdLoaded += (object sender, EventArgs args) =>
        {
            Utils.Log("加载 RewardVideoAd广告 成功");
        };

        RewardVideoAd.OnAdOpening += (object sender, EventArgs args) =>
        {
            Utils.Log("显示 RewardVideoAd广告");
        };

        RewardVideoAd.OnAdClosed += (object sender, EventArgs args) =>
        {
            Utils.Log("关闭 RewardVideoAd广告");
        };
      
        RewardVideoAd.OnAdFailedToLoad += (object sender, AdFailedToLoadEventArgs args) =>
        {
            Utils.Log("加载 RewardVideoAd广告 失败" + args.Message);
        };

        // Called when the user should be rewarded for interacting with the ad.
        RewardVideoAd.OnAdRewarded += (object sender, AdFailedToLoadEventArgs args) =>
        {
            Utils.Log("发放奖励");
                // The reward is granted only from the rewarded callback; OnAdClosed only logs, so
                // closing the ad without that callback grants nothing.
                JSInterface.instance.FreeGet();
        };
        // The unit id is sent to the Java side; ShowRewardVideoAd later shows this same instance.
        RewardVideoAd.CreateChannelAds("2");
        
    }

    public static void OnPurchase(string id, string itemname, string itemdes, string itemprice)
    {
        // ChannelClient turns these four strings into a Java product object before the purchase
        // starts, keeping the order id, name, description, price.
        channelControl.InitiatePurchase(new ProductInfo(id, itemname, itemdes, itemprice));
    }

   
    public static void RequestNativeAd()
    {
        NativeAd = new EvneTix.ChannelAds.Common.ChannelAdsClient();
        NativeAd.OnAdLoaded += (object sender, EventArgs args) =>
        {
            Utils.Log("加载 RequestNativeAd 成功");
        };

        NativeAd.OnAdOpening += (object sender, EventArgs args) =>
        {
            Utils.Log("显示 RequestNativeAd");
        };

        NativeAd.OnAdClosed += (object sender, EventArgs args) =>
        {
            Utils.Log("关闭 RequestNativeAd");
        };

        NativeAd.OnAdFailedToLoad += (object sender, AdFailedToLoadEventArgs args) =>
        {
            Utils.Log("加载 RequestNativeAd 失败" + args.Message);
        };
        NativeAd.CreateChannelAds("3");
    }
    //原生横幅广告

    public static void ShowNativeBannerAds()
    {
        BannerAd.ShowChannelAds();
    }

    //插页式广告

    public static void ShowInterstitialAds()
    {
        // Interstitials are shown through the client made in RequestNativeAd; no separate
        // interstitial client exists.
        NativeAd.ShowChannelAds();
    }

    public static void ShowRewardVideoAd()
    {
        RewardVideoAd.ShowChannelAds();
    }

    public static void ShowInterstitialAdsControl()
    {
        // lever is fixed at 5, so the early return and the branches for 2 to 4 are not taken, and
        // chance ends at 40.
        int lever = 5;

        // Next(0, 101) yields 0 to 100 inclusive. With chance 40, roll <= chance holds for 41 of
        // those 101 values, so the ad shows about 41 percent of the time.
        int roll = new System.Random().Next(0, 101);

        int chance = 10;
        if (lever < 2) return;
        if (lever == 2)
        {
            chance = 30;
        }
        else if (lever == 3)
        {
            chance = 40;
        }
        else if (lever == 4)
        {
            chance = 40;
        }
        else if (lever == 5)
        {
            chance = 40;
        }
        if (roll <= chance)
        {
            ShowInterstitialAds();
        }
    }


    public static void RequestBannerAd()
    {
        BannerAd = new ChannelAdsClient();
        BannerAd.OnAdLoaded += (object sender, EventArgs args) =>
        {
            Utils.Log("加载 BannerAd广告成功");
        };

        BannerAd.OnAdOpening += (object sender, EventArgs args) =>
        {
            Utils.Log("显示 BannerAd广告");
        };

        BannerAd.OnAdClosed += (object sender, EventArgs args) =>
        {
            Utils.Log("关闭 BannerAd广告");
        };

        BannerAd.OnAdFailedToLoad += (object sender, AdFailedToLoadEventArgs args) =>
        {
            Utils.Log("加载 BannerAd广告 失败" + args.Message);
        };
        // This is the client that ShowNativeBannerAds later shows.
        BannerAd.CreateChannelAds("1");
    }
}
