/*
 * Runs a Unity shop screen with five scroll lists: rabbit skins, cat skins, modes, coin packs and
 * snacks. All five come from one scene list, and InitLists clones the other four from it. Start
 * finds the tab buttons, loads the pet and powerup catalogs into static dictionaries only when
 * they are empty, then opens the rabbit list. Each fill method hides every list, activates its
 * own, points shopList at that list's UIScrollList and sets the tab states. It then builds rows
 * from the "Store/petItem" prefab, each wrapped in a UIListItemContainer. Every sprite is
 * registered with the "scrollManager" SpriteManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class PetList : MonoBehaviour
{
	/// <summary>
	/// The list the current fill method writes to; fillList reads this field rather than taking a
	/// list, so callers must set it to the target list before calling it.
	/// </summary>
	UIScrollList shopList;
	/// <summary>
	/// Holds the scene object named "ShopList", which InitLists renames and uses as the template
	/// for the other four lists.
	/// </summary>
	GameObject rabbitListGO;
	GameObject catListGO;
	GameObject modesListGO;
	GameObject coinsListGO;
	GameObject snacksListGO;

	/// <summary>
	/// Bottom tab radio buttons; each fill method sets its own tab to state 0 and the other three
	/// to state 1.
	/// </summary>
	UIRadioBtn petsButton;
	UIRadioBtn modesButton;
	UIRadioBtn coinsButton;
	UIRadioBtn snacksButton;

	/// <summary>
	/// Parent of the rabbit/cat sub-tabs; only the two pet lists activate it, the other three hide
	/// it.
	/// </summary>
	GameObject topMenu;
	UIRadioBtn rabbitTopButton;

    /// <summary>
    /// Start replaces both dictionaries with the static catalog dictionaries themselves, so the
    /// empty instances created here are discarded.
    /// </summary>
    public Dictionary<string, PetSkinsData> pets = new Dictionary<string, PetSkinsData>();
    public Dictionary<string, PetDashPowerups> powerups = new Dictionary<string, PetDashPowerups>();

    /// <summary>
    /// Must run after Start has found rabbitListGO. Each clone takes the template's position and
    /// parent and starts inactive, so only the rabbit list can show at first.
    /// </summary>
    private void InitLists()
	{
		rabbitListGO.name = "rabbitList";

		catListGO =  (GameObject)Instantiate (rabbitListGO, rabbitListGO.transform.position, Quaternion.identity);
		catListGO.transform.parent=rabbitListGO.transform.parent;
		// Setting transform.parent keeps the world scale, so localScale is reset to 1 to match the
		// template's sibling scale.
		catListGO.transform.localScale = new Vector3(1,1,1);
	
		catListGO.name="catList";
		catListGO.SetActiveRecursively(false);

		modesListGO = (GameObject)Instantiate(rabbitListGO, rabbitListGO.transform.position, Quaternion.identity);
		modesListGO.transform.parent=rabbitListGO.transform.parent;
		modesListGO.transform.localScale = new Vector3(1,1,1);
		modesListGO.name="modesLis";
		modesListGO.SetActiveRecursively(false);

		coinsListGO = ( GameObject)Instantiate (rabbitListGO, rabbitListGO.transform.position, Quaternion.identity);
		coinsListGO.transform.parent=rabbitListGO.transform.parent;
		coinsListGO.transform.localScale = new Vector3(1,1,1);
		coinsListGO.name="coinsList";
		coinsListGO.SetActiveRecursively(false);

		snacksListGO = (GameObject)Instantiate (rabbitListGO, rabbitListGO.transform.position, Quaternion.identity);
		snacksListGO.transform.parent=rabbitListGO.transform.parent;
		snacksListGO.transform.localScale = new Vector3(1,1,1);
		snacksListGO.name="snacksList";
		snacksListGO.SetActiveRecursively(false);
	}

	/// <summary>
	/// Order matters: the scene lookups must come before InitLists, which dereferences
	/// rabbitListGO, and the catalogs must be loaded before fillRabbit reads pets.
	/// </summary>
	void Start()
	{
		petsButton= GameObject.Find("PetsButton").GetComponent<UIRadioBtn>();	
		modesButton=GameObject.Find("ModsButton").GetComponent<UIRadioBtn>();	
		coinsButton= GameObject.Find("CoinsButton").GetComponent<UIRadioBtn>();	
		snacksButton= GameObject.Find("SnacksButton").GetComponent<UIRadioBtn>();	

		rabbitListGO= GameObject.Find("ShopList");
		topMenu= GameObject.Find("TopMenu");
		rabbitTopButton=GameObject.Find("TabRabitButton").GetComponent<UIRadioBtn>();

		InitLists();

		shopList=rabbitListGO.GetComponent<UIScrollList>();
		// The CSV is parsed only when the static catalog is empty, so a later Start reuses the
		// loaded data.
		if (PetSkinsData.pets.Count == 0)
		{
			PetSkinsData.parseCSV();
		}
		// The owned set loads only when empty; a player who owns nothing triggers a reload on each
		// Start.
		if (PetSkinsData.PetOwned.Count == 0)
		{
			PetSkinsData.LoadOwnedPets();
		}
		pets= PetSkinsData.pets;

		if(  PetDashPowerups.powerups.Count == 0)
		{
			PetDashPowerups.parseCSV();
		}
		powerups=PetDashPowerups.powerups;

		fillRabbit();
	}
	
	void Update()
	{
	}

	/// <summary>
	/// Hides all five lists; every fill method calls this first and then activates exactly one
	/// list.
	/// </summary>
	private void deactivatedLists()
	{
			rabbitListGO.SetActiveRecursively(false);
			catListGO.SetActiveRecursively(false);
			modesListGO.SetActiveRecursively(false);
			coinsListGO.SetActiveRecursively(false);
			snacksListGO.SetActiveRecursively(false);
	}


	/// <summary>
	/// Shows the rabbit list with its sub-tab selected (TabRabitButton state 0, TabCatButton state
	/// 1) and clears the no-ads warning and its shadow.
	/// </summary>
	public void fillRabbit()
	{
		GameObject.Find ("NoAdsWarning").GetComponent<SpriteText>().Text = string.Empty;
		GameObject.Find ("NoAdsWarningShadow").GetComponent<SpriteText>().Text = string.Empty;

		deactivatedLists();
		rabbitListGO.SetActiveRecursively(true);

		topMenu.SetActiveRecursively(true);
		
		topMenu.transform.FindChild("TabCatButton").GetComponent<UIRadioBtn>().SetState(1);
		topMenu.transform.FindChild("TabRabitButton").GetComponent<UIRadioBtn>().SetState(0);
		rabbitTopButton.SetState(0);
		
		
		shopList= rabbitListGO.GetComponent<UIScrollList>();	
		
		// Rows are built only while the list is empty, so later visits keep the rows and their
		// owned or price state from the first build.
		if (shopList.Count == 0)
		{
			fillList(PetSkinsData.Animal.Rabbit);	
		}

		petsButton.SetState(0);
		modesButton.SetState(1);
		snacksButton.SetState(1);
		coinsButton.SetState(1);

	}

	/// <summary>
	/// Mirrors fillRabbit for the cat list, with the cat sub-tab selected.
	/// </summary>
	public void fillCats()
	{
		GameObject.Find ("NoAdsWarning").GetComponent<SpriteText>().Text = string.Empty;
		GameObject.Find ("NoAdsWarningShadow").GetComponent<SpriteText>().Text = string.Empty;

		deactivatedLists();
		catListGO.SetActiveRecursively(true);
		topMenu.SetActiveRecursively(true);
		topMenu.transform.FindChild("TabCatButton").GetComponent<UIRadioBtn>().SetState(0);
		topMenu.transform.FindChild("TabRabitButton").GetComponent<UIRadioBtn>().SetState(1);

		// Must be set before fillList, which clears and fills whatever shopList points at.
		shopList= catListGO.GetComponent<UIScrollList>();	
		
		if (shopList.Count == 0)
		{
		
			fillList(PetSkinsData.Animal.Cat);
		
		}
		petsButton.SetState(0);
		modesButton.SetState(1);
		snacksButton.SetState(1);
		coinsButton.SetState(1);

	}




	/// <summary>
	/// Builds the snacks list once; later calls only switch the visible list and the tab states.
	/// </summary>
	public void fillSnacksList()
	{
		GameObject.Find ("NoAdsWarning").GetComponent<SpriteText>().Text = string.Empty; 
		GameObject.Find ("NoAdsWarningShadow").GetComponent<SpriteText>().Text = string.Empty; 
		deactivatedLists();
		snacksListGO.SetActiveRecursively(true);
		topMenu.SetActiveRecursively(false);
		
		
		shopList= snacksListGO.GetComponent<UIScrollList>();

		petsButton.SetState(1);
		modesButton.SetState(1);
		snacksButton.SetState(0);
		coinsButton.SetState(1);
		// A non-empty list returns early, leaving the existing rows and the counts they showed
		// when built.
		if (shopList.Count != 0)
			return;

		shopList.ClearList(true);

		int i = 0;

		// Adds one row per powerup, in the dictionary's enumeration order.
		foreach(PetDashPowerups powerup in powerups.Values)
		{

			GameObject g =  (GameObject) Instantiate (Resources.Load("Store/petItem"), new Vector3(0,10,0), Quaternion.identity);
			
			SpriteManager overSpriteManager = GameObject.Find("scrollManager").GetComponent<SpriteManager>();
			
			SpriteText nameText= g.transform.FindChild("PetName").GetComponent<SpriteText>();
			nameText.text = powerup.name;
			nameText.transform.FindChild("PetNameShadow").GetComponent<SpriteText>().Text = nameText.Text;


			// The counter label is spawned from "SimpleText" and shows getPowerupCounterString of
			// the player's count for this powerup id.
			GameObject priceText= (GameObject) Instantiate (Resources.Load("SimpleText"), new Vector3(0,0,0), Quaternion.identity);
			priceText.transform.parent= g.transform;
			priceText.GetComponent<SpriteText>().Text = PetDashPowerups.getPowerupCounterString(PetDashPowerups.getPowerupCount(powerup.id));

			// This is a world position, set after parenting, so it does not move with the row.
			priceText.transform.position= new Vector3(10,-40,-70);

			// The shadow is a child of the counter at local (1,-1,0.1): one unit right and down
			// and slightly behind, drawn in black.
			GameObject priceShadow = (GameObject) Instantiate (Resources.Load("SimpleText"), new Vector3(1,-1,0.1f), Quaternion.identity);
			priceShadow.name = "SimpleTextShadow";
			priceShadow.transform.parent = priceText.transform;
			priceShadow.GetComponent<SpriteText>().Text = PetDashPowerups.getPowerupCounterString(PetDashPowerups.getPowerupCount(powerup.id));

			priceShadow.transform.localPosition = new Vector3(1,-1,0.1f);
			priceShadow.GetComponent<SpriteText>().Color = Color.black;

			// The icon prefab path is "Store/snacks/" plus the powerup id, so each id needs a
			// matching resource.
			GameObject snack =  (GameObject) Instantiate (Resources.Load("Store/snacks/"+powerup.id));
			PackedSprite snackPS = snack.GetComponent<PackedSprite>();
			snackPS.manager = overSpriteManager;
			snack.transform.parent = g.transform;
			snack.transform.position = g.transform.position+new Vector3(15,-20,0);
	    
			// Draw layer -2 places the icon below sprites on higher layers in the same manager.
			snackPS.drawLayer= -2;			
			
			overSpriteManager.GetComponent<SpriteManager>().AddSprite(snack);
			
			PackedSprite itsYours= g.transform.FindChild("itsYours").GetComponent<PackedSprite>();
			SpriteText priceText1= g.transform.FindChild("price").GetComponent<SpriteText>();			
			UIButton buyButton=g.transform.FindChild("buy").GetComponent<UIButton>();
			UIButton coinButton=g.transform.FindChild("coin").GetComponent<UIButton>();
			
				itsYours.transform.FindChild("itsYoursLabel").GetComponent<SpriteText>().Text = string.Empty;
				
				priceText1.Text= powerup.cost.ToString();
				priceText1.transform.FindChild("priceShadow").GetComponent<SpriteText>().Text = priceText1.Text;
				
				buyButton.manager = overSpriteManager;
				// The buy button invokes "buySnack"; the PetBuyScript on the same child holds the
				// id, cost and description that row passes along.
				buyButton.methodToInvoke="buySnack";
				g.transform.FindChild("buy").GetComponent<PetBuyScript>().petID = powerup.id;
				g.transform.FindChild("buy").GetComponent<PetBuyScript>().price = powerup.cost;
				g.transform.FindChild("buy").GetComponent<PetBuyScript>().description = powerup.description;
				
				coinButton.manager = overSpriteManager;

			// The info button's snackInfo component receives the same description, cost and id as
			// the buy button.
			GameObject snackInfoGO =  (GameObject) Instantiate (Resources.Load("Store/snacks/info"));
			UIButton snackInfoButton = snackInfoGO.GetComponent<UIButton>();
			snackInfoButton.manager = overSpriteManager;
			snackInfoGO.transform.parent = g.transform;
			snackInfoGO.transform.position = g.transform.position+new Vector3(-22,5,-70);
    
			snackInfoButton.drawLayer= -2;			
			overSpriteManager.GetComponent<SpriteManager>().AddSprite(snackInfoGO);
		    snackInfoGO.GetComponent<snackInfo>().description = powerup.description;
		    snackInfoGO.GetComponent<snackInfo>().powerupCost = powerup.cost;
		    snackInfoGO.GetComponent<snackInfo>().powerupId = powerup.id;

			// The running index i gives each container a distinct name.
			GameObject roomContainer = new GameObject("roomListItemContainer" + i++);
			UIListItemContainer item1= roomContainer.AddComponent<UIListItemContainer>();
			item1.MakeChild(g);
			shopList.AddItem(item1);
		}
	}


	/// <summary>
	/// Rebuilds the modes list on every call, with no Count check, so each visit reads the current
	/// PlayerPrefs flags.
	/// </summary>
	public void fillModesList()
	{
		GameObject.Find ("NoAdsWarning").GetComponent<SpriteText>().Text = "Any purchase will remove Ads"; 
		GameObject.Find ("NoAdsWarningShadow").GetComponent<SpriteText>().Text = "Any purchase will remove Ads"; 

		int purchased = 0;

		deactivatedLists();
		modesListGO.SetActiveRecursively(true);
		topMenu.SetActiveRecursively(false);
		
		
		shopList= modesListGO.GetComponent<UIScrollList>();
		shopList.ClearList(true);
		// Two rows: j == 1 is Baby Mode and j == 2 is Kids Mode.
		for (int j = 1; j < 3; j++) 
		{



		GameObject g =  (GameObject) Instantiate (Resources.Load("Store/petItem"), new Vector3(0,10,0), Quaternion.identity);
		
		SpriteManager overSpriteManager = GameObject.Find("scrollManager").GetComponent<SpriteManager>();
		
		SpriteText nameText= g.transform.FindChild("PetName").GetComponent<SpriteText>();
			GameObject gg;

			if (j == 1)
			{
				// GetInt returns 0 for a missing key, so a mode never recorded counts as not
				// purchased. Only 1 loads the "Off" art; 0, 2 and any other value load the normal
				// art.
				purchased =PlayerPrefs.GetInt("babyMode");
				if (purchased == 1)
				{
					 gg =  (GameObject) Instantiate (Resources.Load("Store/babyModeOff"));
				}
				else
				{
					 gg =  (GameObject) Instantiate (Resources.Load("Store/babyMode"));
				}
			}
			else
			{
				purchased=PlayerPrefs.GetInt("kidsMode");
				if (purchased == 1)
				{
					gg =  (GameObject) Instantiate (Resources.Load("Store/kidsModeOff"));
				}
				else
				{
					 gg =  (GameObject) Instantiate (Resources.Load("Store/kidsMode"));
				}
			}
		
			PackedSprite itemPS = gg.GetComponent<PackedSprite>();
			itemPS.manager = overSpriteManager;
		
			gg.transform.parent = g.transform;
			gg.transform.position = g.transform.position+new Vector3(15,-30,0);
		
			GameObject.Find("scrollManager").GetComponent<SpriteManager>().AddSprite(gg);
		
		    PackedSprite itsYours= g.transform.FindChild("itsYours").GetComponent<PackedSprite>();
			SpriteText priceSpriteText= g.transform.FindChild("price").GetComponent<SpriteText>();			
			UIButton buyButton=g.transform.FindChild("buy").GetComponent<UIButton>();
			UIButton coinButton=g.transform.FindChild("coin").GetComponent<UIButton>();
		
			// The coin icon button is hidden by shrinking it to zero, since these rows are priced
			// in USD rather than coins.
			coinButton.width = 0;
			coinButton.height = 0;
				
			itsYours.transform.FindChild("itsYoursLabel").GetComponent<SpriteText>().Text = string.Empty;
			priceSpriteText.transform.position=new Vector3(40,-75,-70);
			priceSpriteText.SetCharacterSize(14);
			buyButton.manager = overSpriteManager;
			// Purchase calls go to the PurchaseCoinsManager on the "IAPListener" object.
			buyButton.scriptWithMethodToInvoke = GameObject.Find("IAPListener").GetComponent<PurchaseCoinsManager>();
		
		
		// The value 0 shows "GET" with a USD price. The value 1 shows "ON" and the value 2 shows
		// "OFF"; both lower the name to y = -60 and blank the price. Any other value leaves the
		// prefab's label and name untouched.
		switch (purchased)
		{
			case 0:
				buyButton.transform.FindChild("GET").GetComponent<SpriteText>().Text = "GET";
				switch(j)
				{
				case 1:
					nameText.Text= "Baby Mode";
					priceSpriteText.Text = "4.99 USD";
					coinButton.transform.position=new Vector3(-70,0,0);
					buyButton.methodToInvoke = "Purchase_BabyMode";
					break;
				case 2:
					nameText.Text= "Kids Mode";
					priceSpriteText.Text= "1.99 USD";
					coinButton.transform.position=new Vector3(-20,0,0);
					buyButton.methodToInvoke = "Purchase_KidsMode";
					break;
				}
				break;
	
			case 1:
				buyButton.transform.FindChild("GET").GetComponent<SpriteText>().Text = "ON";
				switch(j)
				{
				case 1:
					nameText.Text= "Baby Mode";
					nameText.transform.position=new Vector3(nameText.transform.position.x, -60, nameText.transform.position.z);
					priceSpriteText.Text= string.Empty;
					coinButton.transform.position=new Vector3(-70,0,0);
					// Both the ON and OFF states still route a tap to the same purchase method as
					// the GET state.
					buyButton.methodToInvoke = "Purchase_BabyMode";
					break;
				case 2:
					nameText.Text= "Kids Mode";
					nameText.transform.position=new Vector3(nameText.transform.position.x, -60, nameText.transform.position.z);
					priceSpriteText.Text= string.Empty;
					coinButton.transform.position=new Vector3(-20,0,0);
					buyButton.methodToInvoke = "Purchase_KidsMode";
					break;
				}
				break;
					case 2:
						buyButton.transform.FindChild("GET").GetComponent<SpriteText>().Text = "OFF";
						switch(j)
						{
						case 1:
							nameText.Text= "Baby Mode";
							nameText.transform.position=new Vector3(nameText.transform.position.x, -60, nameText.transform.position.z);
							priceSpriteText.Text= string.Empty;
							coinButton.transform.position=new Vector3(-70,0,0);
							buyButton.methodToInvoke = "Purchase_BabyMode";
							break;
						case 2:
							nameText.Text= "Kids Mode";
							nameText.transform.position=new Vector3(nameText.transform.position.x, -60, nameText.transform.position.z);
							priceSpriteText.Text= string.Empty;
							coinButton.transform.position=new Vector3(-20,0,0);
							buyButton.methodToInvoke = "Purchase_KidsMode";
							break;
						}
						break;
		}

			nameText.transform.FindChild("PetNameShadow").GetComponent<SpriteText>().Text = nameText.Text;		
			SpriteText pricrShadowText= priceSpriteText.transform.FindChild("priceShadow").GetComponent<SpriteText>();
			pricrShadowText.Text = priceSpriteText.Text;
			// The shadow copies both the text and the character size, so it stays aligned with the
			// 14-point price set above.
			pricrShadowText.SetCharacterSize(priceSpriteText.characterSize);
			coinButton.manager = overSpriteManager;
		
		
			GameObject roomContainer = new GameObject("coinContainer"+j);
			UIListItemContainer item1= roomContainer.AddComponent<UIListItemContainer>();
		item1.MakeChild(g);
		shopList.AddItem(item1);
			shopList.SetSelectedItem(2);
		}
		
		petsButton.SetState(1);
		modesButton.SetState(0);
		snacksButton.SetState(1);
		coinsButton.SetState(1);

		// The list is repositioned after its rows are added, at a fixed local offset of
		// (-75,-35,0).
		modesListGO.transform.localPosition = new Vector3(-75,-35, 0);

	}

/// <summary>
/// Builds the coin pack list once. The tab states are set here through fresh Find calls and set
/// again at the end through the cached fields.
/// </summary>
public void fillCoinsList()
	{
		GameObject.Find("CoinsButton").GetComponent<UIRadioBtn>().SetState(0);
		GameObject.Find("PetsButton").GetComponent<UIRadioBtn>().SetState(1);
		GameObject.Find("SnacksButton").GetComponent<UIRadioBtn>().SetState(1);
		GameObject.Find("ModsButton").GetComponent<UIRadioBtn>().SetState(1);

		GameObject.Find ("NoAdsWarning").GetComponent<SpriteText>().Text = "Any purchase will remove Ads"; 
		GameObject.Find ("NoAdsWarningShadow").GetComponent<SpriteText>().Text = "Any purchase will remove Ads"; 

		deactivatedLists();
		coinsListGO.SetActiveRecursively(true);
		topMenu.SetActiveRecursively(false);
		
		
		shopList= coinsListGO.GetComponent<UIScrollList>();
		// A non-empty list returns early, so the three packs are created only on the first visit.
		if (shopList.Count != 0)
			return;



		shopList.ClearList(true);
		// Three packs, j = 1 to 3; the art path "Store/coin" + j needs coin1 through coin3.
		for (int j = 1; j < 4; j++) 
		{
			
			
			
			GameObject g =  (GameObject) Instantiate (Resources.Load("Store/petItem"), new Vector3(0,10,0), Quaternion.identity);
			
			SpriteManager overSpriteManager = GameObject.Find("scrollManager").GetComponent<SpriteManager>();
			
			SpriteText nameText= g.transform.FindChild("PetName").GetComponent<SpriteText>();
			
				GameObject gg =  (GameObject) Instantiate (Resources.Load("Store/coin"+j));

			PackedSprite itemPS = gg.GetComponent<PackedSprite>();
			itemPS.manager = overSpriteManager;
			
			gg.transform.parent = g.transform;
				gg.transform.position = g.transform.position+new Vector3(15,-30,0);
			
			GameObject.Find("scrollManager").GetComponent<SpriteManager>().AddSprite(gg);
			
			PackedSprite itsYours= g.transform.FindChild("itsYours").GetComponent<PackedSprite>();
			SpriteText priceText= g.transform.FindChild("price").GetComponent<SpriteText>();			
			UIButton buyButton=g.transform.FindChild("buy").GetComponent<UIButton>();
			UIButton coinButton=g.transform.FindChild("coin").GetComponent<UIButton>();
				
				coinButton.width = 0;
				coinButton.height = 0;
				
			itsYours.transform.FindChild("itsYoursLabel").GetComponent<SpriteText>().Text = string.Empty;
			priceText.transform.position=new Vector3(40,-75,-70);
			priceText.SetCharacterSize(14);
			buyButton.manager = overSpriteManager;
			// GetComponent<MonoBehaviour> returns the first MonoBehaviour on "IAPListener", which
			// must define the Purchase_Icons_Package_0N methods.
			buyButton.scriptWithMethodToInvoke = GameObject.Find("IAPListener").GetComponent<MonoBehaviour>();
			
			// For example, j = 1 gives the name "3.000", the price "0.99 USD" and the method
			// "Purchase_Icons_Package_01". Only j = 1 moves the coin button.
			switch(j)
			{
				case 1:
					nameText.Text= "3.000";
					priceText.Text = "0.99 USD";
					coinButton.transform.position=new Vector3(-10,0,0);
					// Prefixing "0" yields a two-digit suffix only because j stays below 10.
					buyButton.methodToInvoke = "Purchase_Icons_Package_0"+j;
					break;
				case 2:
				nameText.Text= "15.000";
				priceText.Text= "2.99 USD";
				buyButton.methodToInvoke = "Purchase_Icons_Package_0"+j;
				break;
			case 3:
				nameText.Text= "40.000";
				priceText.Text= "4.99 USD";
				buyButton.methodToInvoke = "Purchase_Icons_Package_0"+j;
				break;
			}
			nameText.transform.FindChild("PetNameShadow").GetComponent<SpriteText>().Text = nameText.Text;		
			SpriteText priceShadowText= priceText.transform.FindChild("priceShadow").GetComponent<SpriteText>();
			priceShadowText.Text = priceText.Text;
			priceShadowText.SetCharacterSize(priceText.characterSize);
			coinButton.manager = overSpriteManager;
			
			
			GameObject roomContainer = new GameObject("coinContainer"+j);
			UIListItemContainer item1= roomContainer.AddComponent<UIListItemContainer>();
			item1.MakeChild(g);
			shopList.AddItem(item1);
			shopList.SetSelectedItem(2);
		}
		
		petsButton.SetState(1);
		modesButton.SetState(1);
		snacksButton.SetState(1);
		coinsButton.SetState(0);
	}








	/// <summary>
	/// Clears shopList and adds a row for each pet whose petSpecies equals animalKind, in
	/// dictionary order; a species with no pets leaves the list empty.
	/// </summary>
	public void fillList(PetSkinsData.Animal animalKind)
	{
		
		GameObject.Find ("NoAdsWarning").GetComponent<SpriteText>().Text = string.Empty; 
		GameObject.Find ("NoAdsWarningShadow").GetComponent<SpriteText>().Text = string.Empty; 

		shopList.ClearList(true);
		
		int i = 0;
		foreach(PetSkinsData pet in pets.Values)
		{
			if(pet.petSpecies != animalKind)
				continue;
			
			GameObject g =  (GameObject) Instantiate (Resources.Load("Store/petItem"), new Vector3(0,10,0), Quaternion.identity);
			
			SpriteManager overSpriteManager = GameObject.Find("scrollManager").GetComponent<SpriteManager>();
			
			SpriteText nameText= g.transform.FindChild("PetName").GetComponent<SpriteText>();
			nameText.text = pet.screenName;
			nameText.transform.FindChild("PetNameShadow").GetComponent<SpriteText>().Text = nameText.Text;
			
			// The pet art loads from "Pets/" plus the pet id, then sits 50 units below the row
			// origin.
			GameObject gg =  (GameObject) Instantiate (Resources.Load("Pets/"+pet.id));
			PackedSprite itemPS = gg.GetComponent<PackedSprite>();
			itemPS.manager = overSpriteManager;
			
			gg.transform.parent = g.transform;
			gg.transform.position = g.transform.position+new Vector3(15,-50,0);
		
			// Every pet sprite gets the same fixed size, except cats, which get a wider override,
			// and the whole sprite is scaled 18 times.
			itemPS.width=3.683342f;
			itemPS.height = 3.791676f;
			if (pet.petSpecies ==PetSkinsData.Animal.Cat)
			{
				itemPS.width=4.06251f;
				itemPS.height = 3.683342f;
			}
			gg.transform.localScale = new Vector3(18f, 18f, 1f);
			itemPS.drawLayer= -2;			
			
			overSpriteManager.GetComponent<SpriteManager>().AddSprite(gg);
			
			PackedSprite itsYours= g.transform.FindChild("itsYours").GetComponent<PackedSprite>();
			SpriteText priceText= g.transform.FindChild("price").GetComponent<SpriteText>();			
			UIButton buyButton=g.transform.FindChild("buy").GetComponent<UIButton>();
			UIButton coinButton=g.transform.FindChild("coin").GetComponent<UIButton>();
			
			// An owned pet hides its price and shrinks the buy and coin buttons to zero size.
			// Instead it shows a 45 × 45 "itsYours" badge on layer 2, added to the manager.
			if (PetSkinsData.PetOwned.Contains( pet.id))
			{
				priceText.Text= string.Empty;
				buyButton.width=0;
				buyButton.height=0;
				buyButton.transform.FindChild("GET").GetComponent<SpriteText>().Text=string.Empty;
				coinButton.width=0;
				coinButton.height=0;
				itsYours.width=45f;
				itsYours.height = 45f;
				itsYours.drawLayer= 2;
				itsYours.manager = overSpriteManager;
				itsYours.transform.FindChild("itsYoursLabel").GetComponent<SpriteText>().Text="its's yours";
				
				overSpriteManager.AddSprite(itsYours);
				
			}
			else
			{
				itsYours.transform.FindChild("itsYoursLabel").GetComponent<SpriteText>().Text = string.Empty;
				
				priceText.Text= pet.price.ToString();
				
				buyButton.manager = overSpriteManager;
				// For pets not yet owned, the buy child's PetBuyScript receives the id, price and
				// species.
				g.transform.FindChild("buy").GetComponent<PetBuyScript>().petID = pet.id;
				g.transform.FindChild("buy").GetComponent<PetBuyScript>().price = pet.price;
				g.transform.FindChild("buy").GetComponent<PetBuyScript>().kind = pet.petSpecies;
				
				coinButton.manager = overSpriteManager;
				
			}
			// Copied after the branch, so owned pets get an empty price shadow too.
			priceText.transform.FindChild("priceShadow").GetComponent<SpriteText>().Text = priceText.Text;

			// One wing prefab sits at world (15,-48,0); pet.wings values of 2, 3 or 4 add copies,
			// and any other value keeps this single wing.
			GameObject wings = (GameObject) Instantiate (Resources.Load("Store/wings"), new Vector3(15,-48,0), Quaternion.identity);
			wings.transform.parent = g.transform;
			wings.GetComponent<PackedSprite>().Managed = true;
			wings.GetComponent<PackedSprite>().manager = overSpriteManager;
	
			switch (pet.wings)
			{
				case 2:
					// Two wings: the copy at x = 23 and the original moved to x = 8. Copies made
					// from wings carry its Managed and manager settings.
					GameObject wings01 = (GameObject) Instantiate (wings, new Vector3(23,-48,0), Quaternion.identity);
					wings.transform.position = new Vector3(8,-48,0);
					wings01.transform.parent = g.transform;
					break;
					
				case 3:
					// Three wings at x = 0, 15 and 30, with the original in the middle.
					GameObject wings02 = (GameObject) Instantiate (wings, new Vector3(30,-48,0), Quaternion.identity);
					GameObject wings03 = (GameObject) Instantiate (wings, new Vector3(0,-48,0), Quaternion.identity);
					wings.transform.position = new Vector3(15,-48,0);
					wings03.transform.parent = g.transform;
					wings02.transform.parent = g.transform;
					break;
					
				case 4:
					// Four wings at x = -10, 4, 18 and 32, spaced 14 apart, with the original
					// moved to the far left.
					GameObject wings04 = (GameObject) Instantiate (wings, new Vector3(32,-48,0), Quaternion.identity);
					wings02 = (GameObject) Instantiate (wings, new Vector3(18,-48,0), Quaternion.identity);
					wings03 = (GameObject) Instantiate (wings, new Vector3(4,-48,0), Quaternion.identity);
					wings.transform.position = new Vector3(-10,-48,0);
					wings03.transform.parent = g.transform;
					wings02.transform.parent = g.transform;
					wings04.transform.parent = g.transform;
					break;

			}
			// Only the original wing's PackedSprite is passed to AddSprite here.
			overSpriteManager.AddSprite(wings.GetComponent<PackedSprite>());
			
			// Containers are named with a running index counted over matching pets only.
			GameObject roomContainer = new GameObject("roomListItemContainer" + i++);
			UIListItemContainer item1= roomContainer.AddComponent<UIListItemContainer>();
			item1.MakeChild(g);
			shopList.AddItem(item1);
		}
		
	}

}
