// Stand-ins for the small native plugins: analytics, banner ads, an interstitial ad popup, an
// offer wall (no offer is ever completed) and the native alert dialog. Each prints what it is asked.
using System;
using UnityEngine;

public static class GoogleAnalyticsFacade
{
	public static void startSession(string accountId, int dispatchInterval) { Console.WriteLine("Analytics: session started"); }
	public static void trackEvent(string category, string action, string label, int value)
	{
		Console.WriteLine("Analytics: " + category + " " + action + " " + label + " " + value);
	}
	public static void endSession() { Console.WriteLine("Analytics: session ended"); }
}

public class AdMobFacade
{
	public static readonly AdMobFacade Instance = new AdMobFacade();
	public void startAd(string adUnitId) { Console.WriteLine("Ads: banner started"); }
	public void show() { Console.WriteLine("Ads: banner shown"); }
	public void hide() { Console.WriteLine("Ads: banner hidden"); }
}

namespace BCFAds
{
	public static class SDK
	{
		public static void ShowPopup(string popupId) { Console.WriteLine("Ads: interstitial popup shown"); }
	}
}

public static class TapJoy
{
	public static void refresh() { Console.WriteLine("Offers: refreshed"); }
	public static void ShowOffers() { Console.WriteLine("Offers: offer wall shown"); }
	public static int getNewCoins(string key) { return 0; }
}

// The native dialog's answer (host/ command `dialog`) reaches the RatingDialog object's OnClick.
public class AlertDialogFacade
{
	public static readonly AlertDialogFacade Instance = new AlertDialogFacade();
	internal bool showing;

	public void ShowDialog(string title, string message)
	{
		showing = true;
		Console.WriteLine("Dialog: " + title + " / " + message + " [YES|NO|LATER]");
	}

	internal void Answer(string answer)
	{
		if (!showing) return;
		showing = false;
		GameObject dialog = GameObject.Find("RatingDialog");
		if (dialog != null) Engine.SendMessage(dialog, "OnClick", answer);
	}
}
