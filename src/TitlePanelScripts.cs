/*
 * Runs the title screen. On first launch it grants the starting pet, coins and rank. It reconnects
 * the services and opens the panel requested through the "TargetPanel" pref. It routes the title
 * buttons to the credits, store and selection panels. The static isInTitle flag ensures only one
 * panel is opened from the title at a time; returning to the title sets the flag again.
 */
using UnityEngine;

public class TitlePanelScripts : MonoBehaviour, TwoOptionsPopupCallback {

	private const int TargetSelectionPanel = 10;
	private const int TargetNone = 0;

	private static bool isInTitle = true;
	public static bool IsInTitle {
		get { return isInTitle; }
	}
		
	public PetShopPanelScripts petShop;
	/// <summary>
	/// Static, so it keeps its value across scene reloads within one app run. That lets Start tell
	/// a fresh launch from a return after a race.
	/// </summary>
	public static bool justStartedApp = true;
	private GameObject creditsPanel;
	private UIPanelManager _panelManager;
	private TwoOptionsPopup popup;
	
	void Awake() {
		creditsPanel = GameObject.Find("CreditsPanel");
		// An empty "petOwned" pref marks a first launch.
		if (PlayerPrefs.GetString("petOwned") == null || PlayerPrefs.GetString("petOwned").Length == 0) {
            // Add first pet and colocate the initial balance
            PetSkinsData.buyPet("jelly"); 
            PlayerPrefs.SetString("UserSelectedSkin", "jelly"); 
            PlayerPrefs.SetInt("Coins", 72); 
            RankPopup.initRank();
            PlayerPrefs.Save();
        }
        PlayphoneManager.Instance.StartPlayPhone();
        GameController.isServer = false;
	}

	// Use this for initialization
	void Start () {
		isInTitle = true;
		// After a race, the multiplayer game and room are left and the dashboard is hidden before
		// the title shows.
		if (!justStartedApp){
			PlayPhone.MultiNet.MNDirect.CancelGame();
			PlayPhone.MultiNet.MNDirect.GetSession().LeaveRoom();
			PlayPhone.MultiNet.MNDirectUIHelper.HideDashboard();
			PlayPhone.MultiNet.MNDirectButton.Show();
		}
		
		popup = GameObject.Find("TwoOptionsPopupScript").GetComponent<TwoOptionsPopup>();
		
		int targetPanel = PlayerPrefs.GetInt("TargetPanel");
		switch (targetPanel) {
			// A value of 10 opens the selection panel immediately and schedules the saved list
			// position to be restored.
			case TargetSelectionPanel:
				PlayerPrefs.DeleteKey("TargetPanel");
				_panelManager = GameObject.Find("PanelManager").GetComponent<UIPanelManager>();
				_panelManager.BringInImmediate("SelectionPanel", UIPanelManager.MENU_DIRECTION.Auto);
				SelectionPanelScripts.setScrollAndPosition();
			break;
			default:
			break;
		}
		// The request is cleared, so later visits open on the title.
		PlayerPrefs.SetInt("TargetPanel", TargetNone);
		PetSkinsData.LoadOwnedPets();
		if (justStartedApp){
        	GoogleAnalytics.startSession();
        }
        justStartedApp = false;
	}
	
	public void About() {
		if (false == isInTitle) {
			return;
		}
		isInTitle = false;
		GameObject.Find("menu_in").GetComponent<AudioSource>().Play();

        PlayphoneManager.Instance.unlockAchievement(19);
		
		creditsPanel.GetComponent<UIPanel>().BringIn();
		// Screens 320 pixels wide or narrower get the credits panel narrowed to 90% width.
		if(Screen.width <= 320)
			creditsPanel.transform.localScale = new Vector3(0.9f, 1, 1);
		GoogleAnalyticsFacade.trackEvent(GoogleAnalyticsCategory.navigation, 
			GoogleAnalyticsActions.about, string.Empty, PlayerPrefs.GetInt("Coins"));
	}
	
	public void DismissAbout() {
		isInTitle = true;
		creditsPanel.GetComponent<UIPanel>().Dismiss();
	}
	
	public void loadTitle() {
		isInTitle = true;
		TapJoy.refresh();
	}

	public void loadStore() {
		// While offline, the store and selection buttons show the dashboard instead of opening
		// their panels.
		if(!PlayPhone.MultiNet.MNDirect.IsOnline())
		{
			PlayPhone.MultiNet.MNDirectUIHelper.ShowDashboard ();
			return;
		}
		if (false == isInTitle) {
			return;
		}
		isInTitle = false;
		petShop.refreshCoinsTextTapJoy();
		
		GameObject.Find("menu_in").GetComponent<AudioSource>().Play();
		staticLoadStoreRabbits();
		GoogleAnalyticsFacade.trackEvent(GoogleAnalyticsCategory.navigation, GoogleAnalyticsActions.shop, "from_title", 0);
	}

	public void loadSelection() {
		if(!PlayPhone.MultiNet.MNDirect.IsOnline())
		{
			PlayPhone.MultiNet.MNDirectUIHelper.ShowDashboard ();
			return;
		}
		if (false == isInTitle) {
			return;
		}
		isInTitle = false;
		
		// The ad popup appears only when games were played since the last time it showed, and the
		// counter then resets.
		if(GameController.numTimesPlayed > 0) { 
			BCFAds.SDK.ShowPopup("YOUR_BCFADS_POPUP_ID");
			GameController.numTimesPlayed = 0;
		}
		
		GameObject.Find ("play").GetComponent<AudioSource> ().Play ();
		GameObject.Find ("PanelManager").GetComponent<UIPanelManager> ().BringIn ("SelectionPanel");
		GameObject.Find("SelectionPanelScripts").GetComponent<SelectionPanelScripts>().SetupPetSkin();
	}
	
	public void showAchievements() {
		PlayphoneManager.Instance.showAchievements();
	}
	
	private static void bringStore()
	{
		GameObject.Find ("PanelManager").GetComponent<UIPanelManager> ().BringIn ("PetShopPanel");
	}
	
	/// <summary>
	/// These three entry points share bringStore and differ only in which list fills the store.
	/// </summary>
	public static void staticLoadStoreRabbits()
	{
		bringStore();
		GameObject.Find("ScrollArea").GetComponent<PetList>().fillRabbit();
    }
	
	public static void staticLoadStoreCats()
	{
		bringStore();
		GameObject.Find("ScrollArea").GetComponent<PetList>().fillCats();
    }
    
    public static void staticLoadStoreSnacks()
	{
		bringStore();
		GameObject.Find("ScrollArea").GetComponent<PetList>().fillSnacksList();
    }
	
	void OnApplicationQuit()
	{
		GoogleAnalytics.endSession();
    }
	
	// Update is called once per frame
	void Update () {
		// Back on the title asks whether to quit. On any other panel it returns to the title.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (isInTitle) {
    			popup.show2OptionsPopup(Strings.Get("game.quit"), this);
    		} else {
    			DismissAbout();
				GameObject.Find ("PanelManager").GetComponent<UIPanelManager> ().BringIn ("TitlePanel");
                loadTitle();
    		}
    	}
	}
	
	public void onYes() {
		Application.Quit();
	}
	
	public void onNo(){}
}
