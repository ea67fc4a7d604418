// Test helper: launches the game through host/ with empty PlayerPrefs and drives it by commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using PlayPhone.MultiNet;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
	public static StringWriter Output = new StringWriter();

	// A fresh start of the app on a device of the given locale, with empty PlayerPrefs unless a
	// prefs file is given.
	public static string Launch(string prefs = null, string culture = "")
	{
		CultureInfo.CurrentCulture = new CultureInfo(culture);
		PetSkinsData.pets.Clear();
		PetSkinsData.petsSpecies.Clear();
		PetDashPowerups.init();
		prefs ??= Path.Combine(Path.GetTempPath(), "prefs-" + Path.GetRandomFileName() + ".json");
		Output = new StringWriter();
		System.Console.SetOut(Output);
		PetSkinsData.PetOwned.Clear();
		TitlePanelScripts.justStartedApp = true;
		typeof(GoogleAnalytics).GetField("appStart", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
		GameController.Powerup = null;
		GameController.numTimesPlayed = 0;
		GameController.numTime4BCFGAd = 3;
		AudioListener.volume = 1;
		FreshService();
		Game.Boot(prefs);
		Game.Wait(1);
		return prefs;
	}

	// As in a new process, the service and the game's link to it know nothing of earlier launches:
	// no session, achievements, scores, queued events or subscribers.
	static void FreshService()
	{
		MNDirect.GetSession().LeaveRoom();
		foreach (object o in new object[] { null, MNDirect.GetSession(), MNDirect.GetAchievementsProvider(),
			MNDirect.GetMyHiScoresProvider(), MNDirect.GetVShopProvider(), MNDirect.GetPlayerListProvider() })
			foreach (FieldInfo f in (o?.GetType() ?? typeof(MNDirect)).GetFields(BindingFlags.NonPublic | (o == null ? BindingFlags.Static : BindingFlags.Instance)))
			{
				object value = f.GetValue(o);
				if (value is Delegate) f.SetValue(o, null);
				else if (value is IDictionary d) d.Clear();
				else if (value is IList l && !l.IsFixedSize) l.Clear();
			}
		MNDirect.GetSession().status = 0;
		MNDirectUIHelper.dashboardVisible = false;
		typeof(PlayphoneManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	public static string Text(string path) { return Game.Find(path).GetComponent<SpriteText>().Text; }
	public static string Popup() { return Text("TwoOptionsPopupText"); }
	public static bool InView(string panel) { return Game.Find(panel).GetComponent<UIPanel>().inView; }
	public static bool Unlocked(int id) { return PlayPhone.MultiNet.MNDirect.GetAchievementsProvider().IsPlayerAchievementUnlocked(id); }

	public static void Do(params string[] commands)
	{
		foreach (string c in commands) Game.Command(c);
	}

	// From the title to a race of the given course button, the tutorial done already.
	public static void ToRace(string course = "EasyButton")
	{
		PlayerPrefs.SetInt(Constants.FirstPlay, 1);
		Do("tap PlayButton", "tap SinglePlayerButton", "tap " + course);
		Game.Wait(0.1f);
	}

	// Swipes or touches the right gesture for each ground until the race is over.
	public static void RaceToEnd()
	{
		Game.Frame();
		for (int i = 0; i < 30 * 300 && GameController.Status != GameController.GameStatus.GAME_OVER; i++)
		{
			RaceTrack track = GameController.RaceTrack;
			int index = GameController.unityRef.inputManager.GestureIndexOnCurrentTerrain;
			if (GameController.Status == GameController.GameStatus.RACING && index < track.CurrentGround.MoveGestures.Count)
				Do(Gesture(track.CurrentGround.MoveGestures[index]));
			else Game.Frame();
		}
	}

	public static T Field<T>(object o, string name)
	{
		return (T) o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
	}

	public static List<T> All<T>() where T : class
	{
		return Engine.AllObjects().SelectMany(g => g.components.OfType<T>()).ToList();
	}

	public static Rabbit Runner { get { return GameController.unityRef.rabbit; } }

	public static string Gesture(GameController.MoveGesture g)
	{
		return g == GameController.MoveGesture.TOUCH ? "touch" : "swipe " + g.ToString().ToLowerInvariant();
	}
}
