/*
 * Drives the selection panel: starting a race, switching between the rabbit, cat and power-up
 * lists, marking locked pets and showing the chosen pet, power-up stock and rank. Start treats the
 * rabbit list as current and builds locks, stock counts, rank text and wings. The visible list and
 * a timer are static, so TitlePanelScripts can call setScrollAndPosition. That call sets the
 * timer, and Update runs SetupPetSkin once about 0.1 s later.
 */
using UnityEngine;

public class SelectionPanelScripts : MonoBehaviour, TwoOptionsPopupCallback
{
	private static GameObject petSelection;
	/// <summary>
	/// Zero means no restore is pending, and any positive value is the time a restore was
	/// requested.
	/// </summary>
	private static float timer;
	/// <summary>
	/// The list currently shown. The other lists are parked at a fixed position.
	/// </summary>
	private static GameObject _currentScrollList;
	public GameObject _scrollCat;
	public GameObject _scrollRabbit;
	public GameObject _scrollPowerup;
    public SpriteText rankText;
    public SpriteText rankTextShadow;
    public TwoOptionsPopup popup;

    public void StartEasyRace()
    {
        // Each race button writes the difficulty index, resets the current difficulty, sets its
        // multiplier and then loads the race scene.
        PlayerPrefs.SetInt("Difficulty", 0);
        PlayerPrefs.SetFloat("CurrentDifficulty", 0f);
        PlayerPrefs.SetFloat("DifficultyMultiplier", Constants.EasyMultiplier);
        Application.LoadLevel("race");
    }

    public void StartMediumRace()
    {
        PlayerPrefs.SetInt("Difficulty", 1);
        PlayerPrefs.SetFloat("CurrentDifficulty", 0f);
        PlayerPrefs.SetFloat("DifficultyMultiplier", Constants.MediumMultiplier);
        Application.LoadLevel("race");
    }

    public void StartHardRace()
    {
        PlayerPrefs.SetInt("Difficulty", 2);
        PlayerPrefs.SetFloat("CurrentDifficulty", 0f);
        PlayerPrefs.SetFloat("DifficultyMultiplier", Constants.HardMultiplier);
        Application.LoadLevel("race");
    }
    
    /// <summary>
    /// Rebuilds the panel, then selects the radio button and list for the player's pet species. It
    /// scrolls to the saved index and attaches the highlight to the pet object named by its id, if
    /// that object exists.
    /// </summary>
    public void SetupPetSkin() {
        reload();
		PetSkinsData userPet = PetSkinsData.getUserPet();
        if (userPet.petSpecies == PetSkinsData.Animal.Cat) {
            GameObject.Find("CatButton").GetComponent<UIRadioBtn>().SetState(0);
            GameObject.Find("RabbitButton").GetComponent<UIRadioBtn>().SetState(1);
            BringInCatsScroll();
        } else {
            GameObject.Find("CatButton").GetComponent<UIRadioBtn>().SetState(1);
            GameObject.Find("RabbitButton").GetComponent<UIRadioBtn>().SetState(0);
            BringInRabbitsScroll();
        }
          
        _currentScrollList.GetComponent<UIScrollList>().ScrollToItem(PlayerPrefs.GetInt("UserSelectedSkinPosition"), 0);
        if (petSelection == null) {
            petSelection = GameObject.Find("PetSelectedSprite");
        }
        petSelection.SetActiveRecursively(true);

		GameObject userPetGo = GameObject.Find(userPet.id);
		if(userPetGo != null)
		{
			petSelection.transform.parent = userPetGo.transform;
			petSelection.transform.position = userPetGo.transform.position;
		}
    }
	
	public static void setScrollAndPosition()
	{
       _currentScrollList.GetComponent<UIScrollList>().ScrollToItem(PlayerPrefs.GetInt("UserSelectedSkinPosition"), 0);
       // Arms the delayed SetupPetSkin call in Update.
       timer = Time.time;
	}

    public void SinglePlayer()
    {
        PlayerPrefs.SetInt(Constants.gameMode, Constants.singlePlayer);
        GameController.isServer = true;
        // The course buttons appear only when the two-option popup is not showing.
        if(popup.isHide)
        	GameObject.Find("SelectionPanelManager").GetComponent<UIPanelManager>().BringIn("CourseButtons");
		GoogleAnalyticsFacade.trackEvent(GoogleAnalyticsCategory.playMode, GoogleAnalyticsActions.multiplayer, "Single", 0);
    }

    public void MultiplayerServer()
    {
		if(!PlayPhone.MultiNet.MNDirect.IsOnline())
		{
			popup.show2OptionsPopup("You must be logged at Playphone in order to play online!", this);
			return;
		}
		else{
			// With the yes button hidden, the popup works as a wait notice while matchmaking
			// starts.
			popup.show2OptionsPopup("Starting Multiplayer, please wait", this);
			popup.hideYes();
			PlayphoneManager.Instance.PlayNow();
			GoogleAnalyticsFacade.trackEvent(GoogleAnalyticsCategory.playMode, GoogleAnalyticsActions.multiplayer, "Server", 0);
		}
    }

    public void MultiplayerClient()
    {
    	if(!PlayPhone.MultiNet.MNDirect.IsOnline())
		{
			popup.show2OptionsPopup("You must be logged at Playphone in order to play online!", this);
			return;
		}
		else{
			PlayphoneManager.Instance.PlayWithAFriend();
			GoogleAnalyticsFacade.trackEvent(GoogleAnalyticsCategory.playMode, GoogleAnalyticsActions.multiplayer, "Client", 0);
		}
		
    }
    
    /// <summary>
    /// Empty, so the popup's answers only close it.
    /// </summary>
    public void onYes(){}
    public void onNo(){}

	public static void setScrollListPosition(int index) {
		PlayerPrefs.SetInt("UserSelectedSkinPosition", index);
	}
	
	public void BringInPowerupScroll() {
		// Swapping places the new list where the current one was and moves the old one to the
		// parking position. Choosing the list already shown changes nothing.
		if (_currentScrollList != _scrollPowerup) {
			_scrollPowerup.transform.position = _currentScrollList.transform.position;
			_currentScrollList.transform.position = new Vector3(145, 575, 1.5f);
			_currentScrollList = _scrollPowerup;
		}
    }
    
    public void BringInCatsScroll() {
		if (_currentScrollList != _scrollCat) {
			_scrollCat.transform.position = _currentScrollList.transform.position;
			_currentScrollList.transform.position = new Vector3(145, 575, 1.5f);
			_currentScrollList = _scrollCat;
		}
		setupLocks(_currentScrollList);
    }
    
    public void BringInRabbitsScroll() {
		if (_currentScrollList != _scrollRabbit) {
			_scrollRabbit.transform.position = _currentScrollList.transform.position;
			_currentScrollList.transform.position = new Vector3(145, 575, 1.5f);
			_currentScrollList = _scrollRabbit;
		}
		setupLocks(_currentScrollList);
    }
    
    private void setupWings(GameObject scrollList) {
    	foreach (GameObject petContainer in scrollList.GetComponent<UIScrollList>().sceneItems) {
    		PetSkinsData userPet = PetSkinsData.getPetSkinDataById(petContainer.name);
    		// Wings are added only when none exist yet, so repeated calls do not duplicate them.
    		Transform transform = petContainer.transform.FindChild("Wings(Clone)");
            if (transform == null) {
            	for (int i = 0; i < userPet.wings; i ++) {
            		GameObject wings = (GameObject) Instantiate(       
                    Resources.Load("Selection/Wings", typeof(GameObject)),
                    new Vector3(0, 0, 0), Quaternion.identity); 
                    wings.transform.parent = petContainer.transform;
                    // Wings are centred by shifting 5.5 units for each missing wing out of four.
                    // With 2 wings, x is 6 and 17. With 4 wings, x is -5, 6, 17 and 28.
                    wings.transform.localPosition = new Vector3(-5 + i*11 +(4-userPet.wings) * 5.5f, -52, -1);
                    PackedSprite packedSprite = wings.GetComponent<PackedSprite>();
					packedSprite.drawLayer = 0;
					// Each new sprite is registered with the selection sprite manager on draw
					// layer 0.
					SpriteManager manager = GameObject.Find("SelectionSpriteManager").GetComponent<SpriteManager>();
					packedSprite.manager = manager;
		           	manager.AddSprite(wings);
            	}
            }
    	}
    }
    
    /// <summary>
    /// Adds a lock icon to each pet the player has not bought and removes it from bought pets. This
    /// keeps the list correct after a purchase when reload runs again.
    /// </summary>
    private void setupLocks(GameObject scrollList) {
    	foreach (GameObject petContainer in scrollList.GetComponent<UIScrollList>().sceneItems) {
    		if(!PetSkinsData.hasUserBought(petContainer.name))
    		{
    			Transform transform = petContainer.transform.FindChild("Lock(Clone)");
	            if (transform == null) {
	            	GameObject lockImg = (GameObject) Instantiate(       
	                Resources.Load("Selection/Lock", typeof(GameObject)),
	                new Vector3(0, 0, 0), Quaternion.identity); 
	                lockImg.transform.parent = petContainer.transform;
	                lockImg.transform.localPosition = new Vector3(-2, -11, -1);
	                PackedSprite packedSprite = lockImg.GetComponent<PackedSprite>();
					packedSprite.drawLayer = 0;
					SpriteManager manager = GameObject.Find("SelectionSpriteManager").GetComponent<SpriteManager>();
					packedSprite.manager = manager;
	           		manager.AddSprite(lockImg);
	            }
    		}else   
            {
            	Transform transform = petContainer.transform.FindChild("Lock(Clone)");
	            if (null != transform ) {
	            	Destroy(transform.gameObject);
	            }
            
            }
    	}
    }
    
    private void setupPowerups() {
    	UIScrollList scrollList = _scrollPowerup.GetComponent<UIScrollList>();
    	// Starts at index 1, so the first list item gets no count label.
    	for(int i=1;i<scrollList.sceneItems.Length;i++)
    	{
    		GameObject powerup = scrollList.sceneItems[i];
    			SpriteText powerupCount = powerup.transform.FindChild("PowerupCount").gameObject.GetComponent<SpriteText>()as SpriteText;
    			powerupCount.Text = PetDashPowerups.getPowerupCounterString(PetDashPowerups.getPowerupCount(powerup.name));
    			SpriteText powerupCountShadow = powerupCount.transform.FindChild("PowerupCountShadow").gameObject.GetComponent<SpriteText>()as SpriteText;
    			powerupCountShadow.Text = powerupCount.Text;
    	}
    	scrollList.ScrollToItem(0, 0);
		// Reloading always resets the selection to no power-up.
		PowerupItemScript.setNoPowerup();
    }
    
    private void refreshRank() {
    	rankText.Text = "Rank: "+PlayerPrefs.GetString("UserRank");
		rankTextShadow.Text = rankText.Text;
    }
    
    public void reload() {
    	setupLocks(_scrollRabbit);
		setupLocks(_scrollCat);
		setupPowerups();
		refreshRank();
    }
    
	// Use this for initialization
	void Start () 
	{
		_currentScrollList = _scrollRabbit;
		reload();
    	setupWings(_scrollRabbit);
    	setupWings(_scrollCat);
    	
    	popup = GameObject.Find("TwoOptionsPopupScript").GetComponent<TwoOptionsPopup>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Waits 0.1 s after the request, then clears the timer so SetupPetSkin runs only once.
		if(timer > 0 && Time.time - timer > 0.1f)
		{
			timer = 0; 
			SetupPetSkin ();
		}
	}
}
