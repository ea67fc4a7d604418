/*
 * Drives the game's menus through the Play helpers and checks what each step leaves behind:
 * PlayerPrefs values, achievements the provider records, printed output, popups and which panels
 * are in view. Most tests start with Launch, then pass Do commands as strings such as "tap <object
 * path>", "key escape" or "wait <seconds>", and read results back through Text, Popup, InView and
 * Unlocked. Several tests write PlayerPrefs keys before tapping, so those values decide what the
 * shop and selection screens show next. The shop provider's checkout always raises its fail event,
 * so a paid purchase happens only where a test raises the success event itself.
 */
using System;
using System.IO;
using PlayPhone.MultiNet;
using PlayPhone.MultiNet.Providers;
using UnityEngine;
using Xunit;
using static Play;

public class MenuTests
{
	[Fact]
	public void FirstLaunchGivesJellyCoinsRankAndCountsPlays()
	{
		// The string this Launch returns is handed to the second Launch below; that run's NumPlays
		// of 2 and its enter_game value of 1 show the first run's counts carried over.
		string prefs = Launch();
		Assert.True(PetSkinsData.hasUserBought("jelly"));
		Assert.Equal("jelly", PlayerPrefs.GetString(Constants.UserSelectedSkin));
		// 72 is the starting balance that the shop tests below subtract prices from.
		Assert.Equal(72, PlayerPrefs.GetInt(Constants.Coins));
		Assert.Equal("Novice", PlayerPrefs.GetString(Constants.UserRank));
		Assert.True(MNDirect.IsOnline());
		// trackEvent prints category, action, label and value separated by single spaces, so this
		// line is category Navigation, action Title, label enter_game and value 0.
		Assert.Contains("Analytics: Navigation Title enter_game 0", Output.ToString());
		Do("quit");
		Launch(prefs);
		Assert.Contains("enter_game 1", Output.ToString());
		Assert.Equal(2, PlayerPrefs.GetInt(Constants.NumPlays));
	}

	[Fact]
	public void StoreAndSelectionOpenOnlyOnceSignedIn()
	{
		Launch();
		// With the status forced to 0, the first store tap must leave the title in view and show
		// the dashboard instead of the shop; the dashboard must be hidden again within 0.2 s, and
		// only then does a second tap open the shop.
		MNDirect.GetSession().SetStatus(0);
		Game.Wait(0.2f);
		Do("tap StoreButton");
		Assert.True(InView("TitlePanel"));
		Assert.True(MNDirectUIHelper.dashboardVisible);
		Game.Wait(0.2f);
		Assert.False(MNDirectUIHelper.dashboardVisible);
		Do("tap StoreButton");
		Assert.True(InView("PetShopPanel"));
	}

	[Fact]
	public void AboutBringsInCreditsAndUnlocks19()
	{
		Launch();
		Do("tap AboutButton");
		Assert.True(InView("CreditsPanel"));
		// Opening the credits alone must unlock achievement 19, which the achievements dashboard
		// output then lists.
		Assert.True(Unlocked(19));
		Do("tap CreditsBackButton", "tap AchievementsButton");
		Assert.False(InView("CreditsPanel"));
		Assert.Matches("dashboard achievements of Player: .*19", Output.ToString());
		// Escape with the dashboard open must hide it within 0.1 s and leave the title panel in
		// view.
		Do("key escape", "wait 0.1");
		Assert.False(MNDirectUIHelper.dashboardVisible);
		Assert.True(InView("TitlePanel"));
	}

	[Fact]
	public void SoundToggleSwitchesVolume()
	{
		Launch();
		UIStateToggleBtn toggle = Game.Find("SoundButton").GetComponent<UIStateToggleBtn>();
		// Each tap flips both the toggle's state name (SoundOFF, SoundOn) and AudioListener.volume
		// between 0 and 1.
		Do("tap SoundButton");
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal("SoundOFF", toggle.state);
		Do("tap SoundButton");
		Assert.Equal(1, AudioListener.volume);
		Assert.Equal("SoundOn", toggle.state);
		// Only the first tap's event is checked: category Play_Mode, action Sound, label Volume,
		// value 0.
		Assert.Contains("Play_Mode Sound Volume 0", Output.ToString());
	}

	[Fact]
	public void EscapeGoesBackOrAsksToQuit()
	{
		Launch();
		// Escape from the shop and from the selection each lead back to the title; only escape on
		// the title itself brings up the quit popup.
		Do("tap StoreButton", "key escape");
		Assert.True(InView("TitlePanel"));
		Do("tap PlayButton", "key escape");
		Assert.True(InView("TitlePanel"));
		Do("key escape");
		Assert.Equal(Strings.Get("game.quit"), Popup());
	}

	[Fact]
	public void ShopListsPetsSnacksModesAndCoins()
	{
		Launch();
		Do("tap StoreButton");
		// Each row is a roomListItemContainer<n> holding a cloned petItem; row 0 is the pet owned
		// from the first launch, and its label must match as spelled.
		Assert.Equal("its's yours", Text("roomListItemContainer0/petItem(Clone)/itsYours/itsYoursLabel"));
		Assert.Equal("Clover", Text("roomListItemContainer1/petItem(Clone)/PetName"));
		Assert.Equal("60", Text("roomListItemContainer1/petItem(Clone)/price"));
		Do("tap TabCatButton");
		Assert.Equal("Ginger", Text("catList/roomListItemContainer0/petItem(Clone)/PetName"));
		Do("tap SnacksButton");
		// Snack counts are shown with two digits, so none owned reads x 00.
		Assert.Equal("x 00", Text("snacksList/roomListItemContainer0/petItem(Clone)/SimpleText(Clone)"));
		Do("tap ModsButton");
		Assert.Equal("GET", Text("modesLis/coinContainer1/petItem(Clone)/buy/GET"));
		Assert.Equal("Any purchase will remove Ads", Text("NoAdsWarning"));
		Do("tap CoinsButton");
		Assert.Equal("40.000", Text("coinsList/coinContainer3/petItem(Clone)/PetName"));
	}

	[Fact]
	public void BuyingAPetTakesItsPriceOrOffersCoins()
	{
		Launch();
		Do("tap StoreButton");
		UIButton buy = Game.Find("roomListItemContainer1/petItem(Clone)/buy").GetComponent<UIButton>();
		float label = buy.spriteText.transform.position.y;
		// Setting ACTIVE by hand and running one frame must lower the button's label by 2 units;
		// the tap's release must put it back at the stored height.
		buy.controlState = UIButton.CONTROL_STATE.ACTIVE;
		Game.Frame();
		Assert.Equal(label - 2, buy.spriteText.transform.position.y);
		Do("tap roomListItemContainer1/petItem(Clone)/buy");
		Assert.Equal(label, buy.spriteText.transform.position.y);
		Assert.Equal(Strings.Get("shop.AreSure"), Popup());
		Do("tap yesButton");
		// Row 1's price label reads 60, so 72 - 60 leaves 12 coins; the purchase also records
		// clover in petOwned and unlocks 23.
		Assert.Equal(12, PlayerPrefs.GetInt(Constants.Coins));
		Assert.Contains("clover", PlayerPrefs.GetString("petOwned"));
		Assert.True(Unlocked(23));
		Game.Frame();
		Assert.Equal("its's yours", Text("roomListItemContainer1/petItem(Clone)/itsYours/itsYoursLabel"));
		Do("tap roomListItemContainer2/petItem(Clone)/buy");
		// The no-money popup joins its two strings with a newline, and yes must open the coins
		// list.
		Assert.Equal(Strings.Get("shop.NoMoney") + "\n" + Strings.Get("shop.WantoBuy"), Popup());
		Do("tap yesButton");
		Assert.NotNull(GameObject.Find("coinsList"));
	}

	[Fact]
	public void BuyingCatsLetsCpuCatsRaceAndUnlocksByPet()
	{
		Launch();
		// 5000 coins lets every purchase in this test go through without the no-money popup.
		PlayerPrefs.SetInt(Constants.Coins, 5000);
		Do("tap StoreButton", "tap TabCatButton", "tap roomListItemContainer4/petItem(Clone)/buy", "tap yesButton");
		Assert.Equal(1, PlayerPrefs.GetInt(Constants.CanUseCats));
		Assert.True(Unlocked(14));
		Assert.True(Unlocked(15));
		// Clover and pepper are bought through PetSkinsData directly, not the shop; the next tap
		// then buys row 0 of the list in view, and together these must unlock 24.
		foreach (string pet in new[] { "clover", "pepper" }) PetSkinsData.buyPet(pet);
		Game.Frame();
		Do("tap roomListItemContainer0/petItem(Clone)/buy", "tap yesButton");
		Assert.True(Unlocked(24));
	}

	[Fact]
	public void SnacksAreBoughtByButtonOrInfo()
	{
		Launch();
		PlayerPrefs.SetInt("PowerupsBought", 8);
		// From 72 coins, the row 0 snack costs 30 (72 - 30 = 42) and brings its count to 3; the
		// energyCookie bought through its info button costs 40 (42 - 40 = 2) and also ends at 3,
		// unlocking 22.
		Do("tap StoreButton", "tap SnacksButton", "tap roomListItemContainer0/petItem(Clone)/buy", "tap yesButton");
		Assert.Equal("x 03", Text("roomListItemContainer0/petItem(Clone)/SimpleText(Clone)"));
		Assert.Equal(42, PlayerPrefs.GetInt(Constants.Coins));
		Do("tap roomListItemContainer1/petItem(Clone)/info(Clone)", "tap yesButton");
		Assert.Equal(3, PetDashPowerups.getPowerupCount("energyCookie"));
		Assert.Equal(2, PlayerPrefs.GetInt(Constants.Coins));
		Assert.True(Unlocked(22));
		// With 2 coins left the row 2 snack cannot be paid for, so after 0.2 s the no-money popup
		// must show.
		Do("tap roomListItemContainer2/petItem(Clone)/info(Clone)", "tap yesButton", "wait 0.2");
		Assert.Equal(Strings.Get("shop.NoMoney") + "\n" + Strings.Get("shop.WantoBuy"), Popup());
		Do("tap yesButton");
		Assert.NotNull(GameObject.Find("coinsList"));
	}

	[Fact]
	public void ModesCheckOutUnpaidOrToggleWhenOwned()
	{
		Launch();
		// The checkout always fails here, so the game must print ShopFail and kidsMode stays 0.
		Do("tap StoreButton", "tap ModsButton", "tap coinContainer2/petItem(Clone)/buy", "tap yesButton", "wait 0.2");
		Assert.Contains("ShopFail", Output.ToString());
		Assert.Equal(0, PlayerPrefs.GetInt(Constants.kidsMode));
		// Once kidsMode is non-zero, the mode list, opened again, must show ON for 1; a tap sets 2
		// and OFF, and the next tap sets 1 again.
		PlayerPrefs.SetInt(Constants.kidsMode, 1);
		Do("tap CoinsButton", "tap ModsButton");
		Assert.Equal("ON", Text("coinContainer2/petItem(Clone)/buy/GET"));
		Do("tap coinContainer2/petItem(Clone)/buy");
		Assert.Equal(2, PlayerPrefs.GetInt(Constants.kidsMode));
		Assert.Equal("OFF", Text("coinContainer2/petItem(Clone)/buy/GET"));
		Do("tap coinContainer2/petItem(Clone)/buy");
		Assert.Equal(1, PlayerPrefs.GetInt(Constants.kidsMode));
	}

	[Fact]
	public void CoinPackagesAnswerUnpaidAndCreditOnlyWhenPaid()
	{
		Launch();
		Do("tap StoreButton", "tap CoinsButton", "tap coinContainer1/petItem(Clone)/buy", "tap yesButton", "wait 0.2");
		Assert.Contains("ShopFail", Output.ToString());
		// The unpaid checkout must leave the balance at 72.
		Assert.Equal(72, PlayerPrefs.GetInt(Constants.Coins));
		// The service's paid answer, played by the test: pack 1 holds 3000 coins (item 101).
		var paid = new MNVShopProvider.CheckoutVShopPackSuccessInfo { Transaction = new MNVShopProvider.TransactionInfo
			{ VItems = new[] { new MNVShopProvider.VItemInfo { Id = 101, Delta = 3000 } } } };
		// A field-like event keeps its handlers in a private field of the same name, so this reads
		// the game's success handler; DynamicInvoke then runs it at once rather than through
		// MNDirect.Post, and a null field (no handler subscribed) would make the call throw.
		var success = (Delegate) typeof(MNVShopProvider).GetField("CheckoutVShopPackSuccess",
			System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(MNDirect.GetVShopProvider());
		success.DynamicInvoke(paid);
		// 3000 coins from item 101 plus the 72 already held gives 3072; a paid purchase must also
		// set noAds to 1, as the shop's 'Any purchase will remove Ads' notice says.
		Assert.Equal(3072, PlayerPrefs.GetInt(Constants.Coins));
		Assert.Equal(1, PlayerPrefs.GetInt(Constants.noAds));
		Assert.True(Unlocked(23));
	}

	[Fact]
	public void OffersRefreshTheCoinsText()
	{
		Launch();
		Do("tap StoreButton", "tap OffersButton");
		PlayerPrefs.SetInt(Constants.Coins, 500);
		// TapJoy.getNewCoins always returns 0, so the 500 shown comes from the saved Coins value
		// alone; the 3.2 s wait gives the coin text time to refresh.
		Game.Wait(3.2f);
		Assert.Equal("500", Text("UserCoins"));
	}

	[Fact]
	public void SelectionShowsLocksWingsRankCountsAndMarker()
	{
		Launch();
		// The energyCookie count of 4 must show as x 04; clover, not bought, carries a cloned Lock
		// while jelly has none, and RCO-0003 must hold 4 Wings children.
		PlayerPrefs.SetInt("energyCookie", 4);
		Do("tap PlayButton");
		Assert.NotNull(Game.Find("clover/Lock(Clone)"));
		Assert.Null(Game.Find("jelly").transform.FindChild("Lock(Clone)"));
		Assert.Equal(4, Game.Find("RCO-0003").transform.children.FindAll(c => c.name == "Wings(Clone)").Count);
		Assert.Equal("Rank: Novice", Text("RankText"));
		Assert.Equal("x 04", Text("energyCookie/PowerupCount"));
		Assert.Equal("jelly", Game.Find("PetSelectedSprite").transform.parent.name);
	}

	[Fact]
	public void BackFromARaceOpensTheSelectionWithTheMarker()
	{
		Launch();
		Play.ToRace();
		// After a race, the selection button must bring the selection panel into view within 0.5
		// s, with the marker still on jelly.
		Do("tap SelectionButton", "wait 0.5");
		Assert.True(InView("SelectionPanel"));
		Assert.Equal("jelly", Game.Find("PetSelectedSprite").transform.parent.name);
	}

	[Fact]
	public void ChoosingAPetSelectsItOrOffersTheShop()
	{
		Launch();
		PetSkinsData.buyPet("pepper");
		// Pepper, bought directly, must become the selected skin at position 2; luna, not bought,
		// must ask to buy, and yes opens the shop at the cat list.
		Do("tap PlayButton", "tap pepper/PetButton");
		Assert.Equal("pepper", PlayerPrefs.GetString(Constants.UserSelectedSkin));
		Assert.Equal(2, PlayerPrefs.GetInt(Constants.UserSelectedSkinPosition));
		Do("tap CatButton", "tap luna/PetButton");
		Assert.Equal("Would you like to buy this pet?", Popup());
		Do("tap yesButton");
		Assert.True(InView("PetShopPanel"));
		Assert.NotNull(GameObject.Find("catList"));
	}

	[Fact]
	public void ChoosingAPowerupNeedsACount()
	{
		Launch();
		// A carrotSnack count of 2 lets it be chosen; noPowerup clears the choice to null, and
		// superCarrot, with no count, must ask to buy, with yes opening the snacks list.
		PlayerPrefs.SetInt("carrotSnack", 2);
		Do("tap PlayButton", "tap PowerupButton", "tap carrotSnack/PowerupButton");
		Assert.Equal("carrotSnack", GameController.Powerup.id);
		Do("tap noPowerup/PowerupButton");
		Assert.Null(GameController.Powerup);
		Do("tap superCarrot/PowerupButton");
		Assert.Equal("Would you like to buy this power-up?", Popup());
		Do("tap yesButton");
		Assert.NotNull(GameObject.Find("snacksList"));
	}

	[Fact]
	public void CourseButtonsStartARaceOfThatDifficulty()
	{
		Launch();
		PlayerPrefs.SetInt(Constants.FirstPlay, 1);
		Do("tap PlayButton", "tap SinglePlayerButton");
		Assert.True(InView("CourseButtons"));
		Do("tap HardButton", "wait 0.1");
		// Hard must store Difficulty 2 and DifficultyMultiplier 1; GetFloat returns a value only
		// if it was saved with SetFloat, and 0 otherwise.
		Assert.Equal(2, PlayerPrefs.GetInt(Constants.Difficulty));
		Assert.Equal(1f, PlayerPrefs.GetFloat(Constants.DifficultyMultiplier));
		Assert.Equal(GameController.Difficulty.HARD, GameController.RaceTrack.difficulty);
	}

	[Fact]
	public void StringsOfTheSystemLanguageComeFirst()
	{
		// Resources.Load looks for Resources/<name>.txt beside the program and the system language
		// is English, so a file of this name must override the default wording.
		string file = Path.Combine(AppContext.BaseDirectory, "Resources", "strings-English.txt");
		File.WriteAllText(file, "game.quit=Leave the race track?\n");
		// The file is deleted in finally, so a failed assertion does not leave it behind for later
		// launches.
		try
		{
			Launch();
			Assert.Equal("Leave the race track?", Strings.Get("game.quit"));
		}
		finally { File.Delete(file); }
		// With the file gone, a new launch must fall back to the default wording.
		Launch();
		Assert.Equal("Do you really want to quit?", Strings.Get("game.quit"));
	}
}
