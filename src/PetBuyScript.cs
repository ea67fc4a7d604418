/*
 * Drives one shop entry's buy button for a pet or a snack through a shared two-option confirmation
 * popup. buyPet or buySnack checks the coin balance, records in buyType which question was asked,
 * and shows the popup with this object as callback. onYes then acts on that stored buyType: it
 * charges coins in PlayerPrefs, records the purchase, unlocks achievements and sends analytics, or
 * opens the coin list when coins were short. A pet purchase sets dirty, and the next Update
 * redraws the row as owned and refills the list. Start must run first, because the popup and shop
 * panel are looked up there.
 */
using UnityEngine;

public class PetBuyScript : MonoBehaviour, TwoOptionsPopupCallback {

	
	public string petID;
	public int price;
	public PetSkinsData.Animal kind;
	public string description;
	/// <summary>
	/// Set only after a pet purchase; Update polls it each frame and updateScreen clears it, so the
	/// redraw runs once.
	/// </summary>
	bool dirty = false;
	/// <summary>
	/// Remembers which prompt is on screen, because onYes and onNo are shared by every question
	/// this script asks.
	/// </summary>
	private	buyTypes buyType;
	private	TwoOptionsPopup popup;
	public PetShopPanelScripts petShopScript;  
	
	// Use this for initialization
	void Start () {
		popup = GameObject.Find("TwoOptionsPopupScript").GetComponent<TwoOptionsPopup> ();
		petShopScript = GameObject.Find("PetShopPanelScripts").GetComponent<PetShopPanelScripts>();
	}
	
	enum buyTypes
	{
		Pet = 1,
		Snack = 2,
		NoMoney = -1
	}
	
	void buyPet ()
	{
		// The balance is read from the "Coins" key, and a missing key reads as 0; an equal balance
		// is enough, so 100 coins buys an item priced 100.
		if(PlayerPrefs.GetInt("Coins") >= price){
			buyType = buyTypes.Pet;
			popup.show2OptionsPopup(Strings.Get("shop.AreSure"), this);  
		} else { 
			buyType = buyTypes.NoMoney;
			// Answering Yes to this prompt leads to the NoMoney branch of onYes, which opens the
			// coin list.
			popup.show2OptionsPopup(Strings.Get("shop.NoMoney") + "\n" + Strings.Get("shop.WantoBuy"), this);  
		}  
	}
	void buySnack ()
	{
		if(PlayerPrefs.GetInt("Coins") >= price){	
			buyType = buyTypes.Snack;  
			popup.show2OptionsPopup(description + "\n" + Strings.Get("shop.AreSure"), this);  
		} else {   
			buyType = buyTypes.NoMoney;
			popup.show2OptionsPopup(Strings.Get("shop.NoMoney") + "\n" + Strings.Get("shop.WantoBuy"), this);  
		}  
	}
	public void onYes() {
		// When offline the popup is reshown with Yes hidden, and buyType becomes -2, which matches
		// no branch below, so a later onYes does nothing.
		if(! PlayPhone.MultiNet.MNDirect.IsOnline())
		{
			popup.show2OptionsPopup("You must be logged at Playphone in order to buy!", this);
			popup.hideYes();
			buyType = /* someInvalidTypeforCoinsPopup*/ (buyTypes)(-2); 
			return;
		}
		
		if(buyType == buyTypes.Pet){
			PetSkinsData.buyPet(petID);  
			PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - price);  
			PlayerPrefs.Save();
			petShopScript.refreshCoinsText();
			dirty = true;
			// Looked up after buyPet so that checkAchievements sees a bought-pet count that
			// includes this pet.
			PetSkinsData data = PetSkinsData.getPetSkinDataById(petID);
			
			if(data.petSpecies == PetSkinsData.Animal.Cat){
				PlayerPrefs.SetInt("CanUseCats",1);
			}
			

			checkAchievements(data);
			
			// The value sent is the balance after the deduction.
			GoogleAnalyticsFacade.trackEvent(GoogleAnalyticsCategory.store, GoogleAnalyticsActions.pet, petID, PlayerPrefs.GetInt("Coins"));
			
		} else if(buyType == buyTypes.Snack) {
			PetDashPowerups.buyPowerup(petID);
			PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - price); 
			PlayerPrefs.Save();
			petShopScript.refreshCoinsText();
			
			// The counter label is a sibling text plus a shadow child, and both get the same
			// string; the count is read after buyPowerup, so it includes this snack.
			Transform sim = transform.parent.FindChild("SimpleText(Clone)");
			
			SpriteText ts =  sim.GetComponent<SpriteText>();
			ts.Text = PetDashPowerups.getPowerupCounterString(  PetDashPowerups.getPowerupCount(petID));
			SpriteText ts2 =  sim.transform.FindChild("SimpleTextShadow").GetComponent<SpriteText>();
			ts2.Text = PetDashPowerups.getPowerupCounterString(PetDashPowerups.getPowerupCount(petID));
			
			checkSnackAchievements(petID);
			GoogleAnalyticsFacade.trackEvent(GoogleAnalyticsCategory.store, GoogleAnalyticsActions.snack, petID, PlayerPrefs.GetInt("Coins"));
		} else if (buyType == buyTypes.NoMoney){
			GameObject.Find("ScrollArea").GetComponent<PetList>().fillCoinsList() ;
	
			
		}
	}
	public void onNo() {  
		Debug.Log("Cancel Bought");  
	}  
	
	
	/// <summary>
	/// Hides the price, buy button and coin by zeroing their size and clearing their text, then
	/// shows the "itsYours" sprite at 45 by 45 on layer 2, registered with the StoreManager sprite
	/// manager.
	/// </summary>
	void updateScreen ()
	{
		SpriteManager manager = GameObject.Find("StoreManager").GetComponent<SpriteManager>();
		PackedSprite itsYours = transform.parent.FindChild("itsYours").GetComponent<PackedSprite>();
		SpriteText priceLabel = transform.parent.FindChild("price").GetComponent<SpriteText>();
		UIButton buyButton = GetComponent<UIButton>();
		UIButton coin = transform.parent.FindChild("coin").GetComponent<UIButton>();
		priceLabel.Text = string.Empty;
		buyButton.width = 0.0f;
		buyButton.height = 0.0f;
		buyButton.transform.FindChild("GET").GetComponent<SpriteText>().Text = string.Empty;
		coin.width = 0.0f;
		coin.height = 0.0f;
		
		
		itsYours.width = 45.0f;
		itsYours.height = 45.0f;
		itsYours.drawLayer = 2;
		itsYours.manager = manager;
		itsYours.transform.FindChild("itsYoursLabel").GetComponent<SpriteText>().Text = "its's yours";
		
		manager.AddSprite(itsYours);
		dirty = false;
	}
	
	void Update()
	{
		if(dirty)
		{
			updateScreen();
			// Refills the list for this entry's animal kind in the same frame as the redraw.
			GameObject.Find("ScrollArea").GetComponent<PetList>().fillList(kind);
		}
	}
	
	
	// Snacks
	private void checkSnackAchievements(string snackId)
	{
		// Achievement 23 is requested on every snack purchase, as it also is for pets.
		PlayphoneManager.Instance.unlockAchievement(23);
		
		PlayerPrefs.SetInt("PowerupsBought", PlayerPrefs.GetInt("PowerupsBought") + 1);
		
		// Checked with ==, so achievement 22 is requested only on the purchase that brings the
		// counter to exactly 10.
		if(PlayerPrefs.GetInt("PowerupsBought") == 10) {
			PlayphoneManager.Instance.unlockAchievement(22);
		}
	}
	
	// New Animal
	private void checkAchievements(PetSkinsData pet)
	{
		PlayphoneManager.Instance.unlockAchievement(23);
		
		if(pet.id.Equals("nyan")){
			PlayphoneManager.Instance.unlockAchievement(15);
		}
		
		if(pet.id.Equals("RCO-0003")){
			PlayphoneManager.Instance.unlockAchievement(16);
		}
		
		if(pet.petSpecies == PetSkinsData.Animal.Cat){
			PlayphoneManager.Instance.unlockAchievement(14);
		}

		// Equality checks fire only on the purchase that reaches the count, for example the fifth
		// pet for achievement 24.
		if(PetSkinsData.getBoughtPetsCount() == 5)
		{
			PlayphoneManager.Instance.unlockAchievement(24);
		}
		
		if(PetSkinsData.getBoughtPetsCount() == 10) 
		{
			PlayphoneManager.Instance.unlockAchievement(17);	
		}
		
		// Achievement 11 is requested when every pet skin has been bought.
		if(PetSkinsData.getBoughtPetsCount() == PetSkinsData.getPetSkinsCount()){
			PlayphoneManager.Instance.unlockAchievement(11);
		}

	}
	
}
