/*
 * Tests single-player races by stepping the game frame by frame through Play's helpers. Private
 * state such as the speed step, the ground list and the gesture banner sprites is read by
 * reflection. The tests check gestures, speed, combos, tutorial, difficulty, prizes, ads, dialogs
 * and persistence. WaitFor counts game time rather than frames. Most tests start with Launch and
 * ToRace, then either wait for a status or play every gesture right through RaceToEnd.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;
using Status = GameController.GameStatus;

public class RaceTests
{
	static void WaitFor(System.Func<bool> done, float seconds = 120)
	{
		// Time advances by Game.Step per frame, so the default bound is 120 seconds of game time,
		// not a frame count.
		for (float t = 0; t < seconds && !done(); t += Game.Step) Game.Frame();
		Assert.True(done());
	}

	static List<string> Anims(Ground ground)
	{
		// One entry per gesture banner: the current animation's name, such as "Green" or "Red", or
		// null when no animation is playing.
		return Field<List<PackedSprite>>(ground, "moveGestureBannerGesturePackedSpriteList").Select(s => s.GetCurAnim()?.name).ToList();
	}

	/// <summary>
	/// The player pet's current speed step, read from a private field.
	/// </summary>
	static int Step() { return Field<int>(Runner, "speedStepIndex"); }

	static void ToRacing() { WaitFor(() => GameController.Status == Status.RACING); }

	static Ground OnGestureGround()
	{
		WaitFor(() => GameController.Status == Status.RACING && GameController.RaceTrack.CurrentGround.MoveGestures.Count > 0);
		return GameController.RaceTrack.CurrentGround;
	}

	static Ground NextGroundLeftUndone()
	{
		Ground ground = GameController.RaceTrack.CurrentGround;
		// Waits for the pet to enter the next ground and then to leave it. No gesture is made in
		// between, so the returned ground was passed with every gesture undone.
		WaitFor(() => GameController.RaceTrack.CurrentGround != ground);
		ground = GameController.RaceTrack.CurrentGround;
		WaitFor(() => GameController.RaceTrack.CurrentGround != ground);
		return ground;
	}

	static GameController.MoveGesture WrongFor(GameController.MoveGesture g)
	{
		// UP for TOUCH and TOUCH for anything else, so the result always differs from g.
		return g == GameController.MoveGesture.TOUCH ? GameController.MoveGesture.UP : GameController.MoveGesture.TOUCH;
	}

	[Fact]
	public void GestureDrawNeverGivesNeutral()
	{
		// A draw of 4 distinct gestures, repeated 200 times, must never include NEUTRAL.
		for (int i = 0; i < 200; i++)
			Assert.DoesNotContain(GameController.MoveGesture.NEUTRAL, Utils.RandomEnumNoRepetitions<GameController.MoveGesture>(4));
	}

	[Fact]
	public void TutorialDemonstratesPausesFinishesAndRestartsTheRace()
	{
		Launch();
		// Fresh prefs have FirstPlay unset, so the Easy race starts in the tutorial.
		Do("tap PlayButton", "tap SinglePlayerButton", "tap EasyButton", "wait 0.1");
		Assert.Equal(Tutorial.TutorialStatusTypes.YOU_PET, Tutorial.TutorialStatus);
		// Index 1 is the first real ground; the tutorial demonstrates on it, turning its banners
		// green.
		Ground first = Field<List<Ground>>(GameController.RaceTrack, "groundList")[1];
		WaitFor(() => Tutorial.TutorialStatus == Tutorial.TutorialStatusTypes.MINMAP, 30);
		Assert.Equal(Status.PAUSE, GameController.Status);
		Assert.Contains("Green", Anims(first));
		WaitFor(() => Tutorial.TutorialStatus == Tutorial.TutorialStatusTypes.OFF, 30);
		Assert.Equal("Well done! Now race for real!", Text("TutorialFinishedText"));
		WaitFor(() => Tutorial.TutorialStatus == Tutorial.TutorialStatusTypes.DISABLED, 5);
		Assert.Equal(1, PlayerPrefs.GetInt(Constants.FirstPlay));
		Assert.Equal(Status.PRE_RACE, GameController.Status);
	}

	[Fact]
	public void RaceTrackCpuPetsCountdownAndRacing()
	{
		Launch();
		// Placing 1 last time raises the Easy difficulty to 2 for this race. The track then holds
		// that difficulty's grounds plus 2 more.
		PlayerPrefs.SetInt(Constants.LastRacePlacing, 1);
		ToRace();
		Assert.Equal(2f, PlayerPrefs.GetFloat(Constants.CurrentDifficulty));
		Assert.Equal(PetDashDifficulty.getDifficulty(2).numGrounds + 2, Field<List<Ground>>(GameController.RaceTrack, "groundList").Count);
		List<CpuRabbit> cpus = All<CpuRabbit>();
		Assert.Equal(3, cpus.Count);
		Assert.All(cpus, c => Assert.Contains(PetSkinsData.pets.Values, p => p.screenName == c.name));
		var counted = new HashSet<string>();
		// The countdown text is sampled every frame until the race begins; other values may
		// appear, so only a superset is required.
		while (GameController.Status == Status.PRE_RACE) { counted.Add(Text("CountdownText")); Game.Frame(); }
		Assert.Superset(new HashSet<string> { "3", "2", "1" }, counted);
		float pet = Runner.transform.position.x, camera = Camera.mainCamera.transform.position.x;
		Game.Wait(8);
		// After 8 seconds the pet has moved more than 40 units, the camera has followed, and the
		// minimap camera stays within 1 unit of the pet.
		Assert.True(Runner.transform.position.x > pet + 40);
		Assert.True(Camera.mainCamera.transform.position.x > camera);
		Assert.InRange(GameObject.Find("MiniMapCamera").transform.position.x - Runner.transform.position.x, -1, 1);
		Assert.Matches("^0[78]'", Text("RaceClockTime"));
	}

	[Fact]
	public void DifficultyLevelIsClampedToItsCourse()
	{
		Launch();
		ToRace("HardButton");
		// A win at 21 leaves 21, and a last place at 15 leaves 15; the test takes these two values
		// as the ends of the hard course's range.
		PlayerPrefs.SetFloat(Constants.CurrentDifficulty, 21);
		PlayerPrefs.SetInt(Constants.LastRacePlacing, 1);
		Do("tap RetryButton", "wait 0.1");
		Assert.Equal(21f, PlayerPrefs.GetFloat(Constants.CurrentDifficulty));
		PlayerPrefs.SetInt(Constants.LastRacePlacing, 4);
		PlayerPrefs.SetFloat(Constants.CurrentDifficulty, 15);
		Do("tap RetryButton", "wait 0.1");
		Assert.Equal(15f, PlayerPrefs.GetFloat(Constants.CurrentDifficulty));
	}

	[Fact]
	public void CpuPetsNeverShareAPet()
	{
		Launch();
		// Allowing cats widens the pool of skins. Over five retries, the three skins in use are
		// always distinct.
		PlayerPrefs.SetInt(Constants.CanUseCats, 1);
		ToRace("MediumButton");
		for (int i = 0; i < 5; i++)
		{
			Assert.Equal(3, PetSkinsData.getSkinsInUseList().Distinct().Count());
			Do("tap RetryButton", "wait 0.1");
		}
	}

	[Fact]
	public void RightAndWrongGesturesChangeSpeedAndShowCombos()
	{
		Launch();
		ToRace();
		Ground ground = OnGestureGround();
		// Two right gestures turn both banners green, raise the step from 0 to 2 and show "2
		// combo". A wrong third gesture turns it red and drops to 1, and an extra touch drops to
		// 0.
		Do(Gesture(ground.MoveGestures[0]), Gesture(ground.MoveGestures[1]));
		Assert.Equal(new List<string> { "Green", "Green" }, Anims(ground).Take(2).ToList());
		Assert.Equal(2, Step());
		Assert.Equal("2 combo", Game.Find("ComboText(Clone)").GetComponent<SpriteText>().Text);
		Do(Gesture(WrongFor(ground.MoveGestures[2])));
		Assert.Equal("Red", Anims(ground)[2]);
		Assert.Equal(1, Step());
		Do("touch");
		Assert.Equal(0, Step());
		Assert.All(Anims(NextGroundLeftUndone()), a => Assert.Equal("Red", a));
	}

	[Fact]
	public void KidsModeForgivesAndBabyModeTakesAnyGesture()
	{
		Launch();
		// In kids mode, finishing a ground's gestures plays the combo sound, an extra touch costs
		// no step, and an undone ground shows no banner animation.
		PlayerPrefs.SetInt(Constants.kidsMode, 2);
		ToRace();
		Ground ground = OnGestureGround();
		foreach (var g in ground.MoveGestures) Do(Gesture(g));
		Assert.True(Field<AudioSource[]>(GameController.unityRef.soundManager, "correctComboAudioSource")[0].isPlaying);
		int step = Step();
		Do("touch");
		Assert.Equal(step, Step());
		Assert.All(Anims(NextGroundLeftUndone()), a => Assert.Null(a));
		PlayerPrefs.SetInt(Constants.kidsMode, 0);
		// Baby mode accepts a wrong gesture and still shows it green.
		PlayerPrefs.SetInt(Constants.babyMode, 2);
		Do("tap RetryButton", "wait 0.1");
		ground = OnGestureGround();
		Do(Gesture(WrongFor(ground.MoveGestures[0])));
		Assert.Equal("Green", Anims(ground)[0]);
	}

	[Fact]
	public void PowerupsBoostThePetAndAreUsedUp()
	{
		Launch(culture: "de-DE");
		PlayerPrefs.SetInt("carrotSnack", 1);
		PlayerPrefs.SetInt("energyCookie", 2);
		PlayerPrefs.SetString(Constants.UserSelectedSkin, "pepper");
		Do("tap PlayButton", "tap PowerupButton", "tap carrotSnack/PowerupButton");
		ToRace();
		// Pet "pepper" runs at 1.02, plus 0.2 from the carrot snack, compared to 3 decimal places.
		Assert.Equal(1.02f + 0.2f, Runner.speedMultiplier, 3);
		RaceToEnd();
		Assert.Equal(0, PetDashPowerups.getPowerupCount("carrotSnack"));
		Assert.Null(GameController.Powerup);
		// The powerup is set directly for the retry. One of the two cookies is used, and since one
		// remains the powerup stays selected, unlike the carrot snack above.
		GameController.Powerup = PetDashPowerups.getPowerup("energyCookie");
		Do("tap RaceAgainButton", "wait 0.1");
		// The energy cookie starts the race at speed step 4.
		Assert.Equal(4, Step());
		RaceToEnd();
		Assert.Equal(1, PetDashPowerups.getPowerupCount("energyCookie"));
		Assert.NotNull(GameController.Powerup);
	}

	[Fact]
	public void PauseResumeMenuAndBackground()
	{
		Launch();
		ToRace();
		ToRacing();
		Do("tap PauseButton");
		Assert.Equal(Status.PAUSE, GameController.Status);
		// Pausing freezes game time; going to the main menu later restores a time scale of 1.
		Assert.Equal(0, Time.timeScale);
		Assert.Contains("sprite PauseScreen/ResumeButton", Game.Show());
		Do("tap ResumeButton");
		Assert.Equal(Status.RACING, GameController.Status);
		Do("key escape");
		Assert.Equal(Status.PAUSE, GameController.Status);
		Do("key escape");
		// The buffer is cleared so the banner assert sees only what the background pause logs.
		Output.GetStringBuilder().Clear();
		// Sending the game to the background also pauses the race and shows the ad banner.
		Do("pause");
		Assert.Equal(Status.PAUSE, GameController.Status);
		Assert.Contains("Ads: banner shown", Output.ToString());
		Do("tap MainMenuButton", "wait 0.1");
		Assert.Equal(1, Time.timeScale);
		Assert.True(InView("TitlePanel"));
	}

	[Fact]
	public void BackgroundHidesTheAdOnceAdsAreRemoved()
	{
		Launch();
		// Once ads are removed, a background pause hides the banner instead of showing it.
		PlayerPrefs.SetInt(Constants.noAds, 1);
		ToRace();
		ToRacing();
		Output.GetStringBuilder().Clear();
		Do("pause");
		Assert.Equal(Status.PAUSE, GameController.Status);
		Assert.Contains("Ads: banner hidden", Output.ToString());
		Assert.DoesNotContain("Ads: banner shown", Output.ToString());
	}

	[Fact]
	public void AWinPaysPostsTheScoreAndCelebrates()
	{
		Launch();
		PlayerPrefs.SetInt(Constants.NumberOfRaces, 199);
		ToRace();
		RaceToEnd();
		Assert.Equal(1, PlayerPrefs.GetInt(Constants.LastRacePlacing));
		// 72 starting coins plus the 20 Easy win prize; the score is half the prize, 10.
		Assert.Equal(72 + 20, PlayerPrefs.GetInt(Constants.Coins));
		Assert.Equal(10, PlayerPrefs.GetInt(Constants.Score));
		Assert.Equal("+20", Text("Competitor1Prize"));
		Assert.Equal("+6", Text("Competitor2Points"));
		Assert.Equal("Insert Name!", Game.Find("UserName").GetComponent<UITextField>().Text);
		List<string> cpus = All<CpuRabbit>().Select(c => c.name).ToList();
		Assert.Contains(Text("Competitor2"), cpus);
		Assert.Contains("score 10 posted to game set 1", Output.ToString());
		Assert.True(Unlocked(5));
		Assert.True(Unlocked(25));
		// The win releases 40 balloons, and after 8.1 seconds the waiting song is playing.
		Assert.Equal(40, All<Ballon>().Count);
		Game.Wait(8.1f);
		Assert.True(Field<AudioSource>(GameController.unityRef.soundManager, "waitingSong").isPlaying);
		Assert.Contains("Results Percentage EASY 100", Output.ToString());
	}

	[Fact]
	public void FinishingOrderGivesPlacesAndPrizes()
	{
		Launch();
		ToRace("MediumButton");
		WaitFor(() => GameController.Status == Status.GAME_OVER);
		int place = PlayerPrefs.GetInt(Constants.LastRacePlacing);
		// The game-over screen keeps the pets in finishing order, so the player sits at index
		// place - 1.
		var finished = Field<List<MonoBehaviour>>(GameController.unityRef.gameOverScreen, "rabbitList");
		Assert.Same(Runner, finished[place - 1]);
		for (int i = 1; i <= 4; i++)
			if (i != place) Assert.Equal(finished[i - 1].name, Text("Competitor" + i));
		Assert.Equal("+" + PetDashRewards.getReward(4, GameController.Difficulty.MEDIUM), Text("Competitor4Prize"));
		// Only first and second place score, at half their reward with integer division, for
		// example 20 / 2 = 10.
		Assert.Equal(place > 2 ? 0 : PetDashRewards.getReward(place, GameController.Difficulty.MEDIUM) / 2, PlayerPrefs.GetInt(Constants.Score));
	}

	[Fact]
	public void HardPerfectWinUnlocksHardAndFlawless()
	{
		Launch();
		// A score of 10 going in, plus the hard win, is expected to give the rank "Initiate",
		// shown 4.5 seconds later.
		PlayerPrefs.SetInt(Constants.Score, 10);
		ToRace("HardButton");
		RaceToEnd();
		Assert.Equal(1, PlayerPrefs.GetInt(Constants.LastRacePlacing));
		Assert.True(Unlocked(3));
		Assert.True(Unlocked(18));
		Game.Wait(4.5f);
		Assert.Equal("Initiate", PlayerPrefs.GetString(Constants.UserRank));
		Assert.Equal("Initiate", Text("RankPopup/RankText"));
	}

	[Fact]
	public void GameOverButtonsKeepTheNameAndLeave()
	{
		Launch();
		ToRace();
		WaitFor(() => GameController.Status == Status.GAME_OVER);
		// The typed name is saved when the leaderboard opens; with baby mode on, the same button
		// opens leaderboard 3 instead of 1.
		Do("type UserName Ann", "tap LeaderboardButton");
		Assert.Equal("Ann", PlayerPrefs.GetString(Constants.Name));
		Assert.Contains("dashboard leaderboard 1:", Output.ToString());
		PlayerPrefs.SetInt(Constants.babyMode, 2);
		Do("tap LeaderboardButton");
		Assert.Contains("dashboard leaderboard 3:", Output.ToString());
		Do("tap RaceAgainButton", "wait 0.1");
		Assert.Equal(Status.PRE_RACE, GameController.Status);
		Do("tap MenuButton", "wait 0.1");
		Assert.True(InView("TitlePanel"));
	}

	[Fact]
	public void RateDialogComesAtTheFourthRaceAndKeepsTheAnswer()
	{
		Launch();
		PlayerPrefs.SetInt(Constants.Score, 200);
		// The counter starts at 3, so this race brings it to 4 and the next race shows the rate
		// dialog. "LATER" resets the counter to 0, and "YES" records the answer in RateUsPopup.
		PlayerPrefs.SetInt(Constants.NumberOfRacesRateUs, 3);
		ToRace();
		RaceToEnd();
		Game.Wait(4.5f);
		Assert.Equal(4, PlayerPrefs.GetInt(Constants.NumberOfRacesRateUs));
		Do("tap RaceAgainButton");
		RaceToEnd();
		Game.Wait(4.5f);
		Assert.Contains("Dialog: " + Strings.Get("rate.us.popup1"), Output.ToString());
		Do("dialog LATER");
		Assert.Equal(0, PlayerPrefs.GetInt(Constants.NumberOfRacesRateUs));
		PlayerPrefs.SetInt(Constants.NumberOfRacesRateUs, 4);
		Do("tap RaceAgainButton");
		RaceToEnd();
		Game.Wait(4.5f);
		Do("dialog YES");
		Assert.Equal(1, PlayerPrefs.GetInt(Constants.RateUsPopup));
	}

	[Fact]
	public void AdsBannerUnlessRemovedAndInterstitialAfterRaces()
	{
		Launch();
		Assert.Contains("Ads: banner shown", Output.ToString());
		ToRace();
		RaceToEnd();
		Do("tap MenuButton", "wait 0.1");
		Output.GetStringBuilder().Clear();
		Do("tap PlayButton");
		// After a race, tapping Play shows an interstitial. After that ad, two more races pass
		// without one, and the third race brings the next.
		Assert.Contains("Ads: interstitial popup shown", Output.ToString());
		Output.GetStringBuilder().Clear();
		Do("tap SinglePlayerButton", "tap EasyButton", "wait 0.1");
		RaceToEnd();
		Do("tap RaceAgainButton");
		RaceToEnd();
		Assert.DoesNotContain("Ads: interstitial popup shown", Output.ToString());
		Do("tap RaceAgainButton");
		RaceToEnd();
		Assert.Contains("Ads: interstitial popup shown", Output.ToString());
		PlayerPrefs.SetInt(Constants.noAds, 1);
		PlayerPrefs.Save();
		// Relaunching from the saved prefs file keeps noAds, so no banner is shown.
		Launch(PlayerPrefs.path);
		Assert.DoesNotContain("Ads: banner shown", Output.ToString());
	}

	[Fact]
	public void NetworkPetPutsItsSpriteUnderTheManagerOnce()
	{
		Launch();
		ToRace();
		// A network pet's sprite is not managed right after instantiation. Within 0.1 seconds it
		// is registered with the game's sprite manager, and its first-time flag is cleared.
		var pet = (GameObject) Object.Instantiate(Resources.Load("Pets/nyan"));
		PackedSprite sprite = pet.GetComponent<PackedSprite>();
		Assert.False(sprite.managed);
		Game.Wait(0.1f);
		Assert.True(sprite.managed);
		Assert.Same(GameController.unityRef.spriteManager, sprite.manager);
		Assert.False(Field<bool>(pet.GetComponent<RabbitMultiplayer>(), "_isFirstTime"));
	}

	[Fact]
	public void PetLockIsKeptInPlayerPrefs()
	{
		Launch();
		// A new Pet starts locked. Unlock writes 0 under its id, so a second Pet with the same id,
		// and the reloaded prefs, both see it unlocked.
		var pet = new Pet("luna", "Luna", PetType.Cat, true, 200);
		Assert.True(pet.IsLocked);
		pet.Unlock();
		Assert.False(new Pet("luna", "Luna", PetType.Cat, true, 200).IsLocked);
		PlayerPrefs.Reload();
		Assert.Equal(0, PlayerPrefs.GetInt("luna", 1));
	}

	[Fact]
	public void QuitFromTheTitleEndsTheAnalyticsSession()
	{
		Launch();
		// Escape on the title asks whether to quit; "yes" quits and ends the analytics session.
		Do("key escape", "tap yesButton");
		Assert.True(Game.Quitting);
		Assert.Contains("Analytics: session ended", Output.ToString());
	}
}
