/*
 * Shop entry for one snack powerup: tapping shows its description in a yes/no popup, and Yes buys
 * it with saved coins. The status field lets the same popup callback answer two questions. It
 * handles the purchase, or, after a failed buy for lack of coins, it opens the coin packs list.
 */
using UnityEngine;

public class snackInfo : UnityEngine.MonoBehaviour, TwoOptionsPopupCallback
{
	public string description;
	private TwoOptionsPopup popup;
	public string powerupId;
	public int powerupCost;
	private PetShopPanelScripts petShopScript;
	
	private enum infoStatus
	{
		Info = 1, NoMoney = -1
	}
	
	private infoStatus status;
	
	private void Start()
	{	
		popup = GameObject.Find("TwoOptionsPopupScript").GetComponent<TwoOptionsPopup>();
		petShopScript = GameObject.Find("PetShopPanelScripts").GetComponent<PetShopPanelScripts>();
		status = infoStatus.Info;
	}

	public void showInfo()
	{
		popup.show2OptionsPopup(description + "\n" + Strings.Get("shop.WantoBuy"), this);
	}
	
	/// <summary>
	/// Deducts powerupCost from "Coins" and saves, then rewrites the count label and its shadow.
	/// The parent must have a child "SimpleText(Clone)" that holds a child "SimpleTextShadow", or
	/// the lookup fails.
	/// </summary>
	private void buySnack()
	{
		PetDashPowerups.buyPowerup(this.powerupId);
		PlayerPrefs.SetInt("Coins",(PlayerPrefs.GetInt("Coins") - this.powerupCost));
		PlayerPrefs.Save();
		petShopScript.refreshCoinsText();
		
		Transform powerUpCounter = this.transform.parent.FindChild("SimpleText(Clone)");
		powerUpCounter.GetComponent<SpriteText>().Text = PetDashPowerups.getPowerupCounterString(PetDashPowerups.getPowerupCount(this.powerupId));
		powerUpCounter.transform.FindChild("SimpleTextShadow").GetComponent<SpriteText>().Text = PetDashPowerups.getPowerupCounterString(PetDashPowerups.getPowerupCount(this.powerupId));
	
		checkSnackAchievements(this.powerupId);
		
		GoogleAnalyticsFacade.trackEvent(GoogleAnalyticsCategory.store, GoogleAnalyticsActions.snack, this.powerupId, PlayerPrefs.GetInt("Coins"));
	}
	
	public void onYes()
	{
		if(status == infoStatus.Info)
		{
			if(PlayerPrefs.GetInt("Coins") >= this.powerupCost)
			{
				buySnack();
			}
			else
			{
				status = infoStatus.NoMoney;
				// Called by method name after 0.1 s, so this string must match the name of
				// showPopUpNoName.
				Invoke("showPopUpNoName", 0.1f);
			}
		}
		else if(status == infoStatus.NoMoney)
		{
			GameObject.Find("ScrollArea").GetComponent<PetList>().fillCoinsList();
				
			status = infoStatus.Info;
		}
	}
	
	private void showPopUpNoName()
	{
		popup.show2OptionsPopup(Strings.Get("shop.NoMoney") + "\n" + Strings.Get("shop.WantoBuy"), this);
	}
	
	public void onNo()
	{
	}

	private void checkSnackAchievements(string snackId)
	{
		PlayphoneManager.Instance.unlockAchievement(23);
		
		PlayerPrefs.SetInt("PowerupsBought", (PlayerPrefs.GetInt("PowerupsBought") + 1));
		// Exact equality means achievement 22 unlocks once, on the tenth snack bought; the
		// eleventh and later purchases skip it.
		if(PlayerPrefs.GetInt("PowerupsBought") == 10)
		{
			PlayphoneManager.Instance.unlockAchievement(22);
		}
	}

	private void Update()
	{	
	}
}
