/*
 * Drives the game through the host's click, key and frame commands, then checks purchases, the
 * free reward button, cloud save, achievements, leaderboards and ads against the save data. Each
 * test starts from the menu command. It reads GameData.gameSave directly, and it uses Saved to
 * prove that a change also reached the save file. Payments and ad results come in through
 * AndroidStandIns and StoreStandIn calls. Their call logs and ad states are what the ad test
 * counts.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// The store (channel SDK and Unity IAP), the free reward button, cloud save, achievements and leaderboards, ads.
public class StoreTests : GameTest
{
	/// <summary>
	/// Every test in this class passes this command first in its first Host call, either alone or
	/// ahead of further commands.
	/// </summary>
	const string Menu = "frames 320";

	MenuControl M => Find<MenuControl>();

	/// <summary>
	/// Returns what is on disk rather than in memory. It clears gameSave so that LoadGame reads the
	/// file, keeps that result, then restores the in-memory object so the test carries on with the
	/// same save.
	/// </summary>
	static GAMESAVE Saved()
	{
		GAMESAVE now = GameData.gameSave;
		GameData.gameSave = null;
		GameData.LoadGame();
		GAMESAVE saved = GameData.gameSave;
		GameData.gameSave = now;
		return saved;
	}

	/// <summary>
	/// The call log only grows, so callers compare the count before and after an action.
	/// </summary>
	static int AdShows() => AndroidStandIns.Calls.Count(c => c == "ChannelAdsClient.ShowChannelAds");

	/// <summary>
	/// Goes from the menu into campaign 0's first mission, then appends the given commands after
	/// the frame wait.
	/// </summary>
	string[] ToMission(params string[] more) =>
		new[] { "click ButtonCampaigns", "click ButtonCampaign 0", "click ButtonMission", "click ButtonStart", "frames 400" }.Concat(more).ToArray();

	[Fact]
	public void ChannelPurchaseCreditsOnlyWhenPaid()
	{
		NoErrors(Host(Menu, "click ButtonStore"));
		long gold = GameData.gameSave.diamonds, funds = GameData.gameSave.funds;
		// Receiving a product notice alone must not credit anything; gold changes only once
		// PayChannel confirms payment.
		NoErrors(Host("click jsProductReceived 3"));
		Assert.Equal(gold, GameData.gameSave.diamonds);

		// Paying product 004 adds 400 gold. totalGoldEarned is exactly 400 because each test
		// starts with a null save in a new data folder.
		AndroidStandIns.PayChannel("004");
		Assert.Equal(gold + 400, GameData.gameSave.diamonds);
		Assert.Equal(400, GameData.gameSave.totalGoldEarned);

		NoErrors(Host("click jsProductReceived 8"));
		AndroidStandIns.PayChannel("009");
		// Checked on disk: the earlier 400 gold and product 009's 150,000 funds were both
		// persisted.
		GAMESAVE saved = Saved();
		Assert.Equal(gold + 400, saved.diamonds);
		Assert.Equal(funds + 150000, saved.funds);
		Assert.Equal(150000, saved.totalFundsEarned);
	}

	[Fact]
	public void UnityStoreShowsPricesAndCreditsOnlyWhenPaid()
	{
		NoErrors(Host(Menu, "click ButtonStore"));
		MenuControl m = M;
		// Before InitStore the label shows its default text; afterwards it must match the store
		// controller's localized price for the same index.
		Assert.Equal("￥30", m.textPrice[3].text);
		NoErrors(Host("click InitStore"));
		Assert.Equal(m.myIAP.m_StoreController.products.all[3].metadata.localizedPriceString, m.textPrice[3].text);
		Assert.NotEqual("￥30", m.textPrice[3].text);

		long gold = GameData.gameSave.diamonds, funds = GameData.gameSave.funds;
		// A buy click with no payment made ready leaves gold untouched.
		NoErrors(Host("click ButtonBuyProduct 3"));
		Assert.Equal(gold, GameData.gameSave.diamonds);

		// After PayNext("014"), the click on product 13 credits 100 gold and 100,000 funds, and
		// both are verified in the saved file.
		StoreStandIn.PayNext("014");
		NoErrors(Host("click ButtonBuyProduct 13"));
		GAMESAVE saved = Saved();
		Assert.Equal(gold + 100, saved.diamonds);
		Assert.Equal(funds + 100000, saved.funds);
	}

	[Fact]
	public void StoreBuyItemSuccessCreditsAndOpensThePurchaseDialog()
	{
		NoErrors(Host(Menu, "click InitStore"));
		MenuControl m = M;
		long funds = GameData.gameSave.funds, gold = GameData.gameSave.diamonds;

		// An unknown product id credits nothing and opens no dialog.
		Find<StoreControl>().BuyItemSuccess("999");
		Assert.False(m.dialog.gameObject.activeSelf);
		Assert.Equal(funds, GameData.gameSave.funds);

		// Product 010 gives 400,000 funds. The title is dynamic text 41, and the description
		// formats the amount with thousands separators.
		Find<StoreControl>().BuyItemSuccess("010");
		Assert.True(m.dialog.gameObject.activeSelf);
		Assert.Equal(m.menuText.tarrDynamic[41], m.dialogTitle.text);
		Assert.Equal("You received 400,000 funds.", m.dialogDesc.text);
		Assert.Equal(funds + 400000, Saved().funds);

		// The same dialog is reused, with its description replaced for product 002's 50 gold.
		Find<StoreControl>().BuyItemSuccess("002");
		Assert.Equal("You received 50 gold.", m.dialogDesc.text);
		Assert.Equal(gold + 50, Saved().diamonds);
	}

	[Fact]
	public void RewardButtonGivesGoldAndFundsThenHidesForAMinute()
	{
		NoErrors(Host(Menu, "click ButtonStore"));
		// The reward button is reached as the parent of price label 12.
		GameObject button = M.textPrice[12].transform.parent.gameObject;
		long gold = GameData.gameSave.diamonds, funds = GameData.gameSave.funds;

		// One reward grants 30 gold and 30,000 funds, saved to disk, and hides the button.
		NoErrors(Host("click ButtonBuyPack"));
		GAMESAVE saved = Saved();
		Assert.Equal(gold + 30, saved.diamonds);
		Assert.Equal(funds + 30000, saved.funds);
		Assert.False(button.activeSelf);

		// The button is still hidden 3,500 frames after the click and is back by 3,620 frames.
		NoErrors(Host("frames 3500"));
		Assert.False(button.activeSelf);
		NoErrors(Host("frames 120"));
		Assert.True(button.activeSelf);
	}

	[Fact]
	public void FailedRewardVideoHidesTheButtonForAMinuteAndGivesNothing()
	{
		NoErrors(Host(Menu, "click ButtonStore"));
		GameObject button = M.textPrice[12].transform.parent.gameObject;
		long gold = GameData.gameSave.diamonds;

		// A failed ad hides the button just like a reward does but leaves gold unchanged.
		AndroidStandIns.FailAd("2");
		Assert.False(button.activeSelf);
		Assert.Equal(gold, GameData.gameSave.diamonds);
		NoErrors(Host("frames 3620"));
		Assert.True(button.activeSelf);
	}

	[Fact]
	public void CloudSaveAndLoadRestoreTheSave()
	{
		// The first cloud-save click only signs in, so the status label stays empty.
		NoErrors(Host(Menu, "click ButtonSettings", "click ButtonCloudSave"));
		MenuControl m = M;
		Assert.True(Social.localUser.authenticated);
		Assert.Equal("", m.textCloud.text);

		// Loading before anything was saved shows dynamic text 52.
		NoErrors(Host("click ButtonCloudLoad"));
		Assert.Equal(m.menuText.tarrDynamic[52], m.textCloud.text);

		GameData.gameSave.funds = 12345;
		NoErrors(Host("click ButtonCloudSave"));
		Assert.Equal(m.menuText.tarrDynamic[53], m.textCloud.text);
		Assert.True(m.buttonCloud[0].interactable && m.buttonCloud[1].interactable);

		// Funds are overwritten locally, so the load must bring back 12345 both in memory and in
		// the file.
		GameData.gameSave.funds = 1;
		NoErrors(Host("click ButtonCloudLoad", "click ButtonCloudSaveUI"));
		Assert.Equal(m.menuText.tarrDynamic[54], m.textCloud.text);
		Assert.Equal(12345, GameData.gameSave.funds);
		Assert.Equal(12345, Saved().funds);
		Assert.Contains("csCloudSaveUI", PlatformPlugin.calls);
	}

	[Fact]
	public void AchievementButtonsSignInThenShowAndAMissionEndReports()
	{
		// The first achievement click only signs in; after that, each achievement or leaderboard
		// click opens its UI once.
		NoErrors(Host(Menu, "click ButtonAchievement"));
		Assert.True(Social.localUser.authenticated);
		Assert.Equal(0, Social.achievementsUIShown);
		NoErrors(Host("click ButtonAchievement", "click ButtonLeaderboard"));
		Assert.Equal(1, Social.achievementsUIShown);
		Assert.Equal(1, Social.leaderboardUIShown);

		// With 12 kills and 3 missions, finishing a mission returns to scene 1 and reports exactly
		// these three achievement ids (sorted ordinally for a stable order) and both scores.
		GameData.gameSave.planeKills = 12;
		GameData.gameSave.missionCompletes = 3;
		NoErrors(Host(ToMission("click UIFinish", "frames 2")));
		Assert.Equal(1, Engine.SceneIndex);
		Assert.Equal(new[] { "ACHIEVEMENT_KILLS_10_ID", "ACHIEVEMENT_KILLS_1_ID", "ACHIEVEMENT_MISSIONS_1_ID" }, Social.progress.Keys.OrderBy(k => k, StringComparer.Ordinal));
		Assert.Equal(12, Social.scores["LEADERBOARD_KILLS_ID"]);
		Assert.Equal(3, Social.scores["LEADERBOARD_MISSIONS_ID"]);
	}

	[Fact]
	public void NothingIsReportedWhenNotSignedIn()
	{
		// Without any sign-in click, the same mission end leaves progress and scores empty.
		NoErrors(Host(Menu));
		GameData.gameSave.planeKills = 12;
		NoErrors(Host(ToMission("click UIFinish", "frames 2")));
		Assert.Equal(1, Engine.SceneIndex);
		Assert.Empty(Social.progress);
		Assert.Empty(Social.scores);
	}

	[Fact]
	public void AdsInterstitialsByChanceAndBannerOnPause()
	{
		// Buying a plane in the hangar shows one channel ad and marks ad 3 shown.
		NoErrors(Host(Menu, "click ButtonHanger", "click ButtonRight"));
		int shows = AdShows();
		NoErrors(Host("click ButtonBuyPlane"));
		Assert.Equal(shows + 1, AdShows());
		Assert.Equal("shown", AndroidStandIns.Ads["3"]);

		NoErrors(Host("click ButtonCancel", "click ButtonBack", "click ButtonCampaigns", "click ButtonCampaign 0"));
		shows = AdShows();
		// Interstitials on mission switching come by chance, so forty alternating clicks need only
		// give between 1 and 39 shows.
		NoErrors(Host(Enumerable.Range(0, 40).Select(i => i % 2 == 0 ? "click ButtonMissionR" : "click ButtonMissionL").ToArray()));
		Assert.InRange(AdShows() - shows, 1, 39);

		// Pausing a mission with Escape and then resuming leaves banner 1 hidden; pausing again
		// shows it.
		NoErrors(Host("click ButtonMission", "click ButtonStart", "frames 400", "key Escape", "frames 2", "click ResumeGame"));
		Assert.Equal(2, Engine.SceneIndex);
		Assert.Equal("hidden", AndroidStandIns.Ads["1"]);
		NoErrors(Host("key Escape", "frames 2"));
		Assert.Equal("shown", AndroidStandIns.Ads["1"]);

		// The first interstitial request adds a plugin call. Once isAds is cleared, the second
		// adds none, so the total ends one above this count.
		int interstitials = PlatformPlugin.calls.Count;
		NoErrors(Host("click ResumeGame", "click jsShowInterstitial"));
		Assert.Equal("csShowInterstitial", PlatformPlugin.calls.Last());
		GameData.gameSave.isAds = false;
		NoErrors(Host("click jsShowInterstitial"));
		Assert.Equal(interstitials + 1, PlatformPlugin.calls.Count);
	}
}
