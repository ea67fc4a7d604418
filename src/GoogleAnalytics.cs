/*
 * Starts and ends analytics sessions. startSession opens a session with a 30 s interval. On its
 * first call per app run it sends an enter_game event carrying the stored play count, then stores
 * the count plus one, e.g. stored 4 sends 4 and stores 5.
 */
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour {

	private static string AnalyticsID = "UA-00000000-0";

	private static int Interval = 30;

	private static bool appStart = true;
	public static void startSession()
	{
		int numPlayes = PlayerPrefs.GetInt(Constants.NumPlays);
		GoogleAnalyticsFacade.startSession(AnalyticsID, Interval);
		if (appStart) {
			GoogleAnalyticsFacade.trackEvent(GoogleAnalyticsCategory.navigation,
			                                 GoogleAnalyticsActions.title,
			                                 "enter_game",
			                                 numPlayes);
			appStart = false;
		}

		++numPlayes;
		PlayerPrefs.SetInt(Constants.NumPlays, numPlayes);

	}

	public static void endSession()
	{
		GoogleAnalyticsFacade.endSession();
	}
}
