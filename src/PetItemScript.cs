/*
 * Handles a tap on a pet in the selection list. An owned pet becomes the persisted choice and gets
 * the shared highlight sprite. An unowned pet opens a yes/no purchase popup, and this object
 * receives the popup's answer.
 */
using UnityEngine;

public class PetItemScript : MonoBehaviour, TwoOptionsPopupCallback {

	private static GameObject petSelection;
	/// <summary>
	/// Static so that onYes, called later by the popup, still knows which pet was tapped.
	/// </summary>
	private static string petId;
	
	public void SetPetSkin(){
		// The parent object's name is the pet id used by PetSkinsData.
		petId = transform.parent.name;
		
		if (PetSkinsData.hasUserBought(petId)) 
		{
			if (petSelection == null) {
                petSelection = GameObject.Find("PetSelectedSprite");
            }
            petSelection.SetActiveRecursively(true);
            PlayerPrefs.SetString("UserSelectedSkin", petId);
            petSelection.transform.parent = transform.parent.transform;
            petSelection.transform.position = transform.parent.transform.position;
            // Stores the item's list index so SelectionPanelScripts can scroll back to it later.
            SelectionPanelScripts.setScrollListPosition(transform.parent.GetComponent<UIListItemContainer>().Index);
        } else {
            GameObject.Find("TwoOptionsPopupScript").GetComponent<TwoOptionsPopup>().show2OptionsPopup("Would you like to buy this pet?", this);
        }
    }
    
    public void onYes() {
        // Opens the store list that matches the tapped pet's species. Other species only log the
        // analytics event.
        switch (PetSkinsData.getPetSkinDataById(petId).petSpecies) {
        	case PetSkinsData.Animal.Rabbit: 
        		GameObject.Find("SelectionPanel").GetComponent<UIPanel>().Dismiss();
        		TitlePanelScripts.staticLoadStoreRabbits();
        		break;
        	case PetSkinsData.Animal.Cat:
        		GameObject.Find("SelectionPanel").GetComponent<UIPanel>().Dismiss();
                TitlePanelScripts.staticLoadStoreCats();
                break;
        }
        GoogleAnalyticsFacade.trackEvent(GoogleAnalyticsCategory.navigation, GoogleAnalyticsActions.shop, "from_selection", 0);
    }
       
    public void onNo(){
   		GoogleAnalyticsFacade.trackEvent(GoogleAnalyticsCategory.navigation, GoogleAnalyticsActions.shop, "from_selection_no", 0);
    }

	// Use this for initialization
	void Start () {
		if(petSelection == null)
			petSelection = GameObject.Find( "PetSelectedSprite");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
