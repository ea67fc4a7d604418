/*
 * Runs the store flow for coin packs and the Kids and Baby modes. A Purchase_ method records the
 * chosen buyType and opens a yes/no popup with this object as callback. onYes hands buyType to
 * PlayphoneManager. The purchase callbacks then credit coins through PlaceOrder or set a mode
 * flag, remove ads, log to Google Analytics and unlock achievement 23. State lives in the
 * PlayerPrefs keys "Coins", "kidsMode", "babyMode" and "noAds".
 */
using UnityEngine;

public class PurchaseCoinsManager : MonoBehaviour, TwoOptionsPopupCallback
{
	private const int Coins_Package_1 = 3000;
	private const int Coins_Package_2 = 15000;
	private const int Coins_Package_3 = 40000;
	
	private GameObject cashMachineSound;
	/// <summary>
	/// Set by the Purchase_ methods and read by onYes, so it holds whichever option was chosen last
	/// before the popup was answered.
	/// </summary>
	private buyTypes buyType;
	private TwoOptionsPopup popup;
	
	/// <summary>
	/// The values 1 to 5 are what PurchasedItem receives as an int and casts back to this enum.
	/// </summary>
	public enum buyTypes
	{
		Coin1 = 1,Coin2 = 2, Coin3 = 3,
		Kids = 4, Baby = 5
	}
	
	private void Start()
	{	
		popup = GameObject.Find("TwoOptionsPopupScript").GetComponent<TwoOptionsPopup>();
	}
	
	public void OnBillingSupported( string message )
	{
		if( message == "YES" )
		{
		}
		else if( message == "NO" )
		{	
			Debug.Log("Billing NOT Supported");
		}
	}
	
	public void OnIAPInitialized()
	{
	}
	
	/// <summary>
	/// A cancelled mode purchase resets its flag to 0, so that mode shows as not bought again.
	/// </summary>
	public void OnPurchaseCanceledItem( string item )
	{
		int amount = 0;

		switch( item )
		{
			case "kids_mode":
				PlayerPrefs.SetInt("kidsMode", 0);
				break;
			case "baby_mode":
				PlayerPrefs.SetInt("babyMode", 0);
				break;
		}

		GoogleAnalyticsFacade.trackEvent(GoogleAnalyticsCategory.store, GoogleAnalyticsActions.canceled, "Coins_" + amount, amount);
	}

	/// <summary>
	/// Item strings are store product IDs matched exactly. An unmatched ID changes no state but is
	/// still logged and still unlocks achievement 23.
	/// </summary>
	public void OnPurchasedItem( string item )
	{
		switch( item )
		{
		case "coins_3k":
			PlaceOrder(Coins_Package_1);
			Debug.Log("item coins_3k; bought");
			removeAds();
			break;
		case "coins_15k":
			PlaceOrder(Coins_Package_2);
			Debug.Log("item coins_15k; bought");
			removeAds();
			break;
		case "coin_40k":
			PlaceOrder(Coins_Package_3);
			Debug.Log("item coins_40k; bought");
			removeAds();
			break;
		case "android.test.purchased":
			Debug.Log("bought conclude with success");
			break;
		case "kids_mode":
			PlayerPrefs.SetInt("kidsMode", 1);
			removeAds();
			break;
		case "baby_mode":
			PlayerPrefs.SetInt("babyMode", 1);
			removeAds();
			break;
		}
		
		// The analytics value is the coin balance after crediting, not the size of the pack.
		GoogleAnalyticsFacade.trackEvent(GoogleAnalyticsCategory.store, GoogleAnalyticsActions.buy, item, PlayerPrefs.GetInt("Coins"));
		
		PlayphoneManager.Instance.unlockAchievement(23);
		
	}

	public void PurchasedCoins(int amount)
	{
		PlaceOrder(amount);
		Debug.Log("PlayPhone --- coins bought = " + amount);
		removeAds();
		
		GoogleAnalyticsFacade.trackEvent(GoogleAnalyticsCategory.store, GoogleAnalyticsActions.buy, "Coins" + amount, PlayerPrefs.GetInt("Coins"));
		
		PlayphoneManager.Instance.unlockAchievement(23);
	}
	
	public void PurchasedBabyMode()
	{
		PlayerPrefs.SetInt("babyMode", 1);
		removeAds();
		
		GoogleAnalyticsFacade.trackEvent(GoogleAnalyticsCategory.store, GoogleAnalyticsActions.buy, "baby_mode", PlayerPrefs.GetInt("Coins"));
		
		PlayphoneManager.Instance.unlockAchievement(23);
	}
	
	public void PurchasedKidsMode()
	{
		PlayerPrefs.SetInt("kidsMode", 1);
		removeAds();
		
		GoogleAnalyticsFacade.trackEvent(GoogleAnalyticsCategory.store, GoogleAnalyticsActions.buy, "kids_mode", PlayerPrefs.GetInt("Coins"));
		
		PlayphoneManager.Instance.unlockAchievement(23);
	}
	
	/// <summary>
	/// For a value outside 1 to 5 no case runs, yet achievement 23 is still unlocked.
	/// </summary>
	public void PurchasedItem(int buyType)
	{
		switch ((buyTypes)buyType)
		{
			case buyTypes.Coin1:
				PlaceOrder(Coins_Package_1);
				Debug.Log("item coins_3k; bought");
				removeAds();
				GoogleAnalyticsFacade.trackEvent(GoogleAnalyticsCategory.store, GoogleAnalyticsActions.buy, "coins_3k", PlayerPrefs.GetInt("Coins"));
				break;
			case buyTypes.Coin2:
				PlaceOrder(Coins_Package_2);
				Debug.Log("item coins_15k; bought");
				removeAds();
				GoogleAnalyticsFacade.trackEvent(GoogleAnalyticsCategory.store, GoogleAnalyticsActions.buy, "coins_15k", PlayerPrefs.GetInt("Coins"));
				break;
			case buyTypes.Coin3:
				PlaceOrder(Coins_Package_3);
				Debug.Log("item coins_40k; bought");
				removeAds();
				GoogleAnalyticsFacade.trackEvent(GoogleAnalyticsCategory.store, GoogleAnalyticsActions.buy, "coin_40k", PlayerPrefs.GetInt("Coins"));
				break;
			case buyTypes.Kids:
				PlayerPrefs.SetInt("kidsMode", 1);
				removeAds();
				GoogleAnalyticsFacade.trackEvent(GoogleAnalyticsCategory.store, GoogleAnalyticsActions.buy, "kids_mode", PlayerPrefs.GetInt("Coins"));
				break;
			case buyTypes.Baby:
				PlayerPrefs.SetInt("babyMode", 1);
				removeAds();
				GoogleAnalyticsFacade.trackEvent(GoogleAnalyticsCategory.store, GoogleAnalyticsActions.buy, "baby_mode", PlayerPrefs.GetInt("Coins"));
				break;
		}
		
		PlayphoneManager.Instance.unlockAchievement(23);
		
	}
	
	/// <summary>
	/// Called by every purchase path in this class except the test product. Saving at once keeps
	/// "noAds" = 1 even if the app quits before PlayerPrefs is flushed otherwise.
	/// </summary>
	public static void removeAds()
	{
		AdMobFacade.Instance.hide();
		PlayerPrefs.SetInt("noAds", 1);
		PlayerPrefs.Save();
	}
	
	public void Purchase_Icons_Package_01()
	{	
		buyType = buyTypes.Coin1;
		popup.show2OptionsPopup("Do you want to buy this?", this);
	}
	public void Purchase_Icons_Package_02()
	{
		buyType = buyTypes.Coin2;
		popup.show2OptionsPopup("Do you want to buy this?", this);
	}
	public void Purchase_Icons_Package_03()
	{
		buyType = buyTypes.Coin3;
		popup.show2OptionsPopup("Do you want to buy this?", this);
	}
	
	/// <summary>
	/// A "kidsMode" of 0 means not owned and opens the buy popup. Once owned, the value toggles
	/// between 1 and 2 on each tap and the mode list is rebuilt: 1 becomes 2, and a second tap
	/// returns it to 1. Any other value does nothing.
	/// </summary>
	public void Purchase_KidsMode()
	{
		switch (PlayerPrefs.GetInt("kidsMode")) {
			case 0:
				buyType = buyTypes.Kids;
				popup.show2OptionsPopup("The Kid Mode change the game to an easier version, perfect for your kids!\nDo you want to buy this?", this);
				break;
			case 1:
				PlayerPrefs.SetInt("kidsMode", 2);
				GameObject.Find("ScrollArea").GetComponent<PetList>().fillModesList();
				break;
			case 2:
				PlayerPrefs.SetInt("kidsMode", 1);
				GameObject.Find("ScrollArea").GetComponent<PetList>().fillModesList();
				break;
		}
	}
	
	/// <summary>
	/// Same three-state rule as Purchase_KidsMode, applied to "babyMode".
	/// </summary>
	public void Purchase_BabyMode()
	{
		switch (PlayerPrefs.GetInt("babyMode")) {
			case 0:
				buyType = buyTypes.Baby;
				popup.show2OptionsPopup("The Baby Mode makes it easier for anyone with any ages to enjoy the race.\nDo you want to buy this?", this);
				break;
			case 1:
				PlayerPrefs.SetInt("babyMode", 2);
				GameObject.Find("ScrollArea").GetComponent<PetList>().fillModesList();
				break;
			case 2:
				PlayerPrefs.SetInt("babyMode", 1);
				GameObject.Find("ScrollArea").GetComponent<PetList>().fillModesList();
				break;
		}
	}
	
	public void onYes()
	{
		Debug.Log("PlayPhone --- onYes = " + buyType);
		PlayphoneManager.Instance.buyItem(buyType, this);
	}

	public void onNo()
	{
		Debug.Log("Cancel Bought");
	}
	
	/// <summary>
	/// Reads the saved total, adds the pack, writes it back and saves. For example, 1200 coins plus
	/// the 3000 pack gives 4200. It then redraws the shop labels, so a GameObject named
	/// "PetShopPanelScripts" with that component must exist in the scene.
	/// </summary>
	public void PlaceOrder(int packageLoot)
	{
		int userCoins = PlayerPrefs.GetInt("Coins");
		userCoins = userCoins + packageLoot;
		PlayerPrefs.SetInt("Coins", userCoins);
		PlayerPrefs.Save();
		GameObject.Find("PetShopPanelScripts").GetComponent<PetShopPanelScripts>().refreshCoinsText();
	}
}
