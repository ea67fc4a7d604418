/*
 * Counts races in PlayerPrefs and, after enough races, shows a rate-us dialog. It stops asking for
 * good once the player answers yes or no.
 */
using UnityEngine;

public class RatingDialog : MonoBehaviour {
	
	/// <summary>
	/// Static and set by Start only while the "RateUsPopup" pref is still 0.
	/// </summary>
	private static bool rateUsPopup;
	
	static RatingDialog()
	{
	}
	
	public static void ShowRateDialog()
	{
		if(rateUsPopup)
		{
			// The counter rises by one per call until it reaches 4. From then on every call shows
			// the dialog without incrementing further.
			if(PlayerPrefs.GetInt("NumberOfRacesRateUs") == 4)
				AlertDialogFacade.Instance.ShowDialog(Strings.Get("rate.us.popup1"), Strings.Get("rate.us.popup2"));
			else{
				PlayerPrefs.SetInt("NumberOfRacesRateUs", PlayerPrefs.GetInt("NumberOfRacesRateUs") + 1); //just to count 4 time on game 
			}
		}	
	}
		
	/// <summary>
	/// Receives the dialog's answer string. YES and NO save a permanent opt-out. LATER resets the
	/// race counter and silences the popup only for the current session.
	/// </summary>
	void OnClick(string message)
	{
		if (message == "YES")
        {
			rateUsPopup = false;
			PlayerPrefs.SetInt("RateUsPopup", 1);
			PlayerPrefs.Save();
		}
		else if (message == "NO")
        {
			rateUsPopup = false;
            PlayerPrefs.SetInt("RateUsPopup", 1);
            PlayerPrefs.Save();
        }
		else if (message == "LATER")
        {
            rateUsPopup = false;
            PlayerPrefs.SetInt("NumberOfRacesRateUs", 0);
        }
		
		GoogleAnalyticsFacade.trackEvent(GoogleAnalyticsCategory.navigation, GoogleAnalyticsActions.rateUs, message, 1);
    }
	// Use this for initialization
	void Start () {
		if(PlayerPrefs.GetInt("RateUsPopup") == 0)
			rateUsPopup = true;
	}
	
	// Update is called once per frame
	void Update () {
	}
	
}
