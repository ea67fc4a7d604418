/*
 * Handles a tap on a power-up in the selection list. The "noPowerup" entry clears the chosen
 * power-up, a power-up with stock becomes GameController.Powerup, and one with no stock opens a
 * purchase popup. All selections move one static highlight sprite onto the tapped item.
 */
using UnityEngine;

public class PowerupItemScript : MonoBehaviour, TwoOptionsPopupCallback{
		
	private static GameObject powerupSelection;
	private static GameObject noPowerupItem;
	
	public void SetPowerup() {
		string powerup = transform.parent.name;
		if(powerup.Equals("noPowerup"))
		{
			GameController.Powerup = null;
			if (powerupSelection == null) {
                powerupSelection = GameObject.Find("PowerupSelectedSprite");
            }
            // The highlight is turned off before it is moved and turned back on afterwards.
            powerupSelection.SetActiveRecursively(false);
            powerupSelection.transform.parent = transform.parent.transform;
            powerupSelection.transform.position = transform.parent.transform.position;
            powerupSelection.SetActiveRecursively(true);
		}
		else if(PetDashPowerups.getPowerupCount(powerup) > 0 )
		{
			GameController.Powerup = PetDashPowerups.getPowerup(powerup);
			if (powerupSelection == null) {
                powerupSelection = GameObject.Find("PowerupSelectedSprite");
            }
            powerupSelection.SetActiveRecursively(false);
            powerupSelection.transform.parent = transform.parent.transform;
            powerupSelection.transform.position = transform.parent.transform.position;
            powerupSelection.SetActiveRecursively(true);
		} else {
			GameObject.Find("TwoOptionsPopupScript").GetComponent<TwoOptionsPopup>().show2OptionsPopup("Would you like to buy this power-up?", this);
		}
	}
	
	public void onYes() {
		GameObject.Find("SelectionPanel").GetComponent<UIPanel>().Dismiss();
    	TitlePanelScripts.staticLoadStoreSnacks();
    	// The final argument, 1, separates these events from the pet-item events that send 0.
    	GoogleAnalyticsFacade.trackEvent(GoogleAnalyticsCategory.navigation, GoogleAnalyticsActions.shop, "from_selection", 1);
    }
       
    public void onNo(){
    	GoogleAnalyticsFacade.trackEvent(GoogleAnalyticsCategory.navigation, GoogleAnalyticsActions.shop, "from_selection_no", 1);
    }
    
    /// <summary>
    /// Static, so SelectionPanelScripts can reset to no power-up without a tapped item. It finds
    /// and caches the "noPowerup" object on first use.
    /// </summary>
    public static void setNoPowerup()
    {
    	GameController.Powerup = null;
		if (powerupSelection == null) {
            powerupSelection = GameObject.Find("PowerupSelectedSprite");
        }
        powerupSelection.SetActiveRecursively(true);
        if (noPowerupItem == null) {
            noPowerupItem = GameObject.Find("noPowerup");
        }
        powerupSelection.transform.parent = noPowerupItem.transform;
        powerupSelection.transform.position = noPowerupItem.transform.position;
    }
    
	// Use this for initialization
	void Start () {
		if(powerupSelection == null)
			powerupSelection = GameObject.Find( "PowerupSelectedSprite");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
