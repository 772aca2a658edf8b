/*
 * Drives the menu scene's hangar through host commands and checks MenuControl's panels and texts
 * together with the save they change. Hangar loads the menu, lets a test edit gameSave before the
 * hangar opens, and keeps the MenuControl in m. Run wraps each command list in NoErrors. Purchases
 * are checked both ways: with enough funds or gold, and without, where a dialog opens and the save
 * stays as it was. Successful purchases and timers end by reloading the save to prove the change
 * was stored.
 */
using System;
using UnityEngine;
using Xunit;

// The hangar, buying planes, upgrades and fuel, driven through the host's menu.
public class HangarTests : GameTest
{
	MenuControl m;
	/// <summary>
	/// A property, so it follows gameSave when LoadGame sets a new one.
	/// </summary>
	GAMESAVE s => GameData.gameSave;

	// Loads the menu, lets setup change the save, then opens the hangar.
	void Hangar(Action<GAMESAVE> setup = null)
	{
		Run("frames 320");
		m = Find<MenuControl>();
		// The setup runs after the menu is up and before ButtonHanger, so the hangar opens on the
		// changed save.
		setup?.Invoke(GameData.gameSave);
		Run("click ButtonHanger", "frames 2");
	}

	void Run(params string[] commands) => NoErrors(Host(commands));

	static bool On(Component c) => c.gameObject.activeInHierarchy;

	/// <summary>
	/// A UTC tick time the given minutes in the past, used for finish and fuel times that are
	/// already due.
	/// </summary>
	static long Ago(double minutes) => DateTime.UtcNow.Ticks - (long)(minutes * TimeSpan.TicksPerMinute);

	void Dialog(string title, Component button)
	{
		Assert.True(On(m.dialog));
		Assert.Equal(title, m.dialogTitle.text);
		Assert.True(On(button));
	}

	[Fact]
	public void HangarBrowsesPlanesShowsSpecsAndOrbitsByDrag()
	{
		Hangar();
		Assert.Equal(4, m.menuID);
		Assert.Equal("PF-1 Sparrow", m.textModel.text);
		Assert.Equal("30.0", m.textPV.text);
		Assert.Equal(0.30f, m.uiSpec[1].localScale.x, 3);
		Assert.True(On(m.panelUpgrade) && On(m.upgradeEnabled[1]));
		Assert.False(On(m.panelBuy) || On(m.panelStart) || On(m.panelFinish));

		Run("click ButtonRight", "frames 2");
		Assert.Equal(2, m.planeID);
		Assert.Equal("PF-3 Gadfly", m.textModel.text);
		Assert.Equal("36.0", m.textPV.text);
		Assert.Equal(0.38f, m.uiSpec[1].localScale.x, 3);
		Assert.True(On(m.panelBuy));
		Assert.Equal("25,000", m.textBPrice[1].text);
		Assert.False(On(m.panelUpgrade));
		Assert.Equal(1.5f, m.dots[1].transform.localScale.x);

		Run("click ButtonLeft", "click ButtonLeft", "frames 2");
		Assert.Equal(0, m.planeID);
		Assert.Equal("PF-1 Sparrow", m.textModel.text);

		// Dragging 100 px to the right turns the plane; let go, it comes to rest.
		Run("touch 600 300", "click DragBegin", "frames 1");
		float y = m.Orbit.eulerAngles.y;
		Run("touch 700 300", "frames 1");
		// 100 px of drag turns the orbit between 15 and 17 degrees in one frame; 200 frames after
		// release it has stopped turning.
		Assert.InRange(m.Orbit.eulerAngles.y - y, 15, 17);
		Run("untouch", "click DragEnd", "frames 200");
		y = m.Orbit.eulerAngles.y;
		Run("frames 10");
		Assert.InRange(m.Orbit.eulerAngles.y - y, -0.01f, 0.01f);
	}

	[Fact]
	public void PanelFollowsTheWayInAndTheTopPlanesCannotBeUpgraded()
	{
		// Plane 10 is made owned, so it opens on the upgrade panel with its upgrades disabled.
		Hangar(save => save.planeSave[10].state = 1);
		for (int i = 0; i < 6; i++) Run("click ButtonRight");
		Run("frames 2");
		Assert.Equal(10, m.planeID);
		Assert.True(On(m.panelUpgrade) && On(m.upgradeDisabled[1]));
		Assert.False(On(m.upgradeEnabled[1]));

		// From a survival map the owned plane shows the start panel.
		Run("click ButtonBack", "click ButtonSurvival 10", "click ButtonScene 0", "frames 2");
		Assert.Equal(21, m.menuID);
		Assert.Equal(0, m.planeID);
		Assert.True(On(m.panelStart) && On(m.upgradeEnabled[0]));
		Assert.False(On(m.panelUpgrade) || On(m.panelInfo));
	}

	[Fact]
	public void BuyPlaneWithFundsThenFinishWithGold()
	{
		Hangar(save => save.funds = 30000);
		// Plane 2 costs 25,000, so 30,000 leaves 5,000. The plane goes to state 2, shown with the
		// finish panel, about 20 minutes from ready and 5 gold to finish now.
		Run("click ButtonRight", "click ButtonBuyPlane");
		Dialog("Buy plane", m.buttonDialBuy);
		Run("click ButtonDialBuy", "frames 2");
		Assert.False(On(m.dialog));
		Assert.Equal(5000, s.funds);
		Assert.Equal(2, s.planeSave[2].state);
		Assert.True(On(m.panelFinish));
		Assert.False(On(m.panelBuy));
		Assert.StartsWith("Ready in 00:19:", m.textFinishTime.text);
		Assert.Equal("5", m.textBFPrice.text);

		// Finishing with gold takes 5 of the 20 and sets state 1, which shows the upgrade panel.
		Run("click ButtonBuyFin", "frames 2");
		Assert.Equal(15, s.diamonds);
		Assert.Equal(1, s.planeSave[2].state);
		Assert.True(On(m.panelUpgrade));
		Assert.False(On(m.panelFinish));
		GameData.LoadGame();
		Assert.Equal(1, s.planeSave[2].state);
		Assert.Equal(5000, s.funds);
	}

	[Fact]
	public void BuyingNeedsFundsAndFinishingNeedsGold()
	{
		Hangar();
		Run("click ButtonRight", "click ButtonBuyPlane");
		// 20,000 is short of the 25,000 price, so the dialog offers funds and nothing changes; its
		// button opens the store.
		Dialog("Not enough funds", m.buttonDialFund);
		Assert.False(On(m.buttonDialBuy));
		Assert.Equal(20000, s.funds);
		Assert.Equal(0, s.planeSave[2].state);
		Run("click ButtonDialFund");
		Assert.True(On(m.canvasStore));

		s.funds = 25000;
		Run("click ButtonClose", "click ButtonBuyPlane", "click ButtonDialBuy");
		Assert.Equal(2, s.planeSave[2].state);
		s.diamonds = 4;
		Run("click ButtonBuyFin");
		Dialog("Not enough gold", m.buttonDialDiam);
		Assert.Equal(4, s.diamonds);
		Assert.Equal(2, s.planeSave[2].state);
	}

	[Fact]
	public void PlaneIsReadyWhenItsFinishTimeHasPassed()
	{
		Hangar(save =>
		{
			save.planeSave[0].state = 2;
			save.planeSave[0].finishTime = DateTime.UtcNow.Ticks + TimeSpan.TicksPerHour;
		});
		Assert.True(On(m.panelFinish));
		Assert.StartsWith("Ready in 00:59:", m.textFinishTime.text);

		// With the finish time a minute in the past, the plane completes within 40 frames: state
		// 1, finishTime 0 and an empty timer text.
		s.planeSave[0].finishTime = Ago(1);
		Run("frames 40");
		Assert.Equal(1, s.planeSave[0].state);
		Assert.Equal(0, s.planeSave[0].finishTime);
		Assert.Equal("", m.textFinishTime.text);
		Assert.True(On(m.panelUpgrade));
		Assert.False(On(m.panelFinish));
		GameData.LoadGame();
		Assert.Equal(1, s.planeSave[0].state);
	}

	[Fact]
	public void UpgradeWithFundsFinishWithGoldAndLastStageWithGold()
	{
		// Setting stage 1 to 4 sets up the gold purchase of its next stage.
		Hangar(save => save.planeSave[0].upgradeStage[1] = 4);
		Run("click ButtonUpgrade", "frames 2");
		Assert.Equal(42, m.menuID);
		Assert.True(On(m.menuUpgrade));
		Assert.False(On(m.menuPlane));
		Assert.Equal("2,000", m.textUPrice[0].text);
		Assert.Equal(0.34f, m.uiDelta[0].localScale.x, 3);
		Assert.True(On(m.buttonUpgradeBuyGold[1]));
		Assert.Equal("12", m.textUPriceGold[1].text);

		// The first upgrade costs 2,000 (20,000 to 18,000) and puts slot 0 in state 2 for about 15
		// minutes, with a 4-gold finish offered.
		Run("click ButtonBuyUpgrade 0", "frames 2");
		Assert.Equal(18000, s.funds);
		Assert.Equal(2, s.planeSave[0].upgradeState[0]);
		Assert.True(On(m.buttonUpgradeFin[0]));
		Assert.False(On(m.buttonUpgradeBuy[0]));
		Assert.StartsWith("Done in 00:14:", m.textUTime[0].text);
		Assert.Equal("4", m.textUFPrice[0].text);

		// A second upgrade in progress, far from done, costs more to finish: the first keeps its own price.
		s.planeSave[0].upgradeState[2] = 2;
		s.planeSave[0].upgradeTime[2] = DateTime.UtcNow.Ticks + 1000 * TimeSpan.TicksPerHour;
		Run("frames 60");
		Assert.Equal("75", m.textUFPrice[2].text);
		// Finishing slot 0 takes 4 gold (20 to 16), raises its stage to 1 and doubles its next
		// price to 4,000.
		Run("click ButtonUpgradeFin 0", "frames 2");
		Assert.Equal(16, s.diamonds);
		Assert.Equal(new[] { 1, 4, 0, 0 }, s.planeSave[0].upgradeStage);
		Assert.Equal(0, s.planeSave[0].upgradeState[0]);
		Assert.Equal("4,000", m.textUPrice[0].text);
		Assert.Equal(0.34f, m.uiSpec[0].localScale.x, 3);

		// The gold purchase costs 12 (16 to 4) and raises stage 1 from 4 to 5, after which all
		// three of its buttons are hidden.
		Run("click ButtonBuyUpgradeGold 1", "frames 2");
		Assert.Equal(4, s.diamonds);
		Assert.Equal(5, s.planeSave[0].upgradeStage[1]);
		Assert.False(On(m.buttonUpgradeBuy[1]) || On(m.buttonUpgradeBuyGold[1]) || On(m.buttonUpgradeFin[1]));
		Assert.Equal("36.0", m.textPV.text);
		Assert.Equal("6/20", m.textUFinished[1].text);
		GameData.LoadGame();
		Assert.Equal(new[] { 1, 5, 0, 0 }, s.planeSave[0].upgradeStage);
	}

	[Fact]
	public void UpgradesNeedFundsOrGoldAndFinishWhenTheTimeHasPassed()
	{
		Hangar(save => save.planeSave[0].upgradeStage[1] = 4);
		// Slot 2 is started while funds are full, so a running upgrade is there to finish by time
		// later.
		Run("click ButtonUpgrade", "click ButtonBuyUpgrade 2");
		Assert.Equal(2, s.planeSave[0].upgradeState[2]);

		s.funds = 100;
		s.diamonds = 3;
		Run("click ButtonBuyUpgrade 0");
		// With 100 funds and 3 gold, each purchase fails into a dialog, and ButtonCancel closes it
		// before the next one.
		Dialog("Not enough funds", m.buttonDialFund);
		Assert.Equal(0, s.planeSave[0].upgradeState[0]);
		Run("click ButtonCancel", "click ButtonBuyUpgradeGold 1");
		Dialog("Not enough gold", m.buttonDialDiam);
		Run("click ButtonCancel", "click ButtonUpgradeFin 2");
		Dialog("Not enough gold", m.buttonDialDiam);
		Assert.Equal(new[] { 0, 4, 0, 0 }, s.planeSave[0].upgradeStage);
		Assert.Equal(3, s.diamonds);
		Assert.Equal(100, s.funds);

		// Once slot 2's time is past, 40 frames finish it: stage 1, state 0, the buy button back
		// and a price of 4,000.
		s.planeSave[0].upgradeTime[2] = Ago(1);
		Run("frames 40");
		Assert.Equal(new[] { 0, 4, 1, 0 }, s.planeSave[0].upgradeStage);
		Assert.Equal(0, s.planeSave[0].upgradeState[2]);
		Assert.True(On(m.buttonUpgradeBuy[2]));
		Assert.Equal("4,000", m.textUPrice[2].text);
		GameData.LoadGame();
		Assert.Equal(1, s.planeSave[0].upgradeStage[2]);
	}

	[Fact]
	public void FuelDialogVideoAndRefill()
	{
		Run("frames 320");
		m = Find<MenuControl>();
		s.fuel = 12;
		Run("click ButtonFuel", "frames 40");
		Dialog("Fuel", m.buttonDialFuel);
		Assert.True(On(m.textTime));
		Assert.False(On(m.buttonDialFuelFull));
		Assert.Equal("12/20", m.textFuel.text);

		// A watched video adds 1 fuel. The refill then costs 5 gold and fills the tank to 20,
		// which swaps the fuel button for the full one.
		Run("click ShowRewardedAd");
		Assert.Equal(13, s.fuel);
		Assert.StartsWith("Thanks for watching! You got 1 fuel.", m.dialogDesc.text);

		Run("click ButtonRefill", "frames 10");
		Assert.Equal(15, s.diamonds);
		Assert.Equal(20, s.fuel);
		Assert.Equal("Your fuel tank is full.", m.dialogDesc.text);
		Assert.True(On(m.buttonDialFuelFull));
		Assert.False(On(m.buttonDialFuel));
		Assert.Equal("20/20", m.textFuel.text);
		GameData.LoadGame();
		Assert.Equal(20, s.fuel);
	}

	[Fact]
	public void RefillNeedsGoldAndVideoNeedsFill()
	{
		Run("frames 320");
		m = Find<MenuControl>();
		s.fuel = 12;
		s.diamonds = 4;
		Run("click ButtonFuel", "click ButtonRefill");
		Dialog("Not enough gold", m.buttonDialDiam);
		Assert.Equal(12, s.fuel);
		Assert.Equal(4, s.diamonds);

		// noFill makes the video fail, so no fuel is added.
		PlatformPlugin.noFill = true;
		Run("click ButtonFuel", "click ShowRewardedAd");
		Assert.Equal(12, s.fuel);
		Assert.StartsWith("No video is available", m.dialogDesc.text);
	}

	[Fact]
	public void FuelComesBackOverTimeUpToTheTank()
	{
		Run("frames 320");
		m = Find<MenuControl>();
		s.fuel = 5;
		// Three units come back over 25 minutes, and the next is due 4 to 5 minutes ahead, which
		// fits one unit every ten minutes.
		s.fuelTime = Ago(25);
		Run("frames 40");
		Assert.Equal(8, s.fuel);
		Assert.InRange(s.fuelTime - DateTime.UtcNow.Ticks, 4 * TimeSpan.TicksPerMinute, 5 * TimeSpan.TicksPerMinute);
		GameData.LoadGame();
		Assert.Equal(8, s.fuel);

		s.fuel = 19;
		// From 19, an hour's wait fills only to 20, and the next refill time is reset to between 9
		// minutes ahead and fuelTicks ahead.
		s.fuelTime = Ago(60);
		Run("frames 40");
		Assert.Equal(20, s.fuel);
		Assert.InRange(s.fuelTime - DateTime.UtcNow.Ticks, 9 * TimeSpan.TicksPerMinute, GameData.fuelTicks);
		Run("click ButtonFuel");
		Assert.True(On(m.buttonDialFuelFull));
		Assert.False(On(m.buttonDialFuel));
	}
}
