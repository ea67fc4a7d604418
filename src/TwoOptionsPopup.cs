/*
 * Shows or hides a message panel by moving its parent's z position, reports the player's choice to
 * the stored callback, then hides; Start must run first to fill the references.
 */
using UnityEngine;

public class TwoOptionsPopup : MonoBehaviour
{	
	private GameObject go;
	private TwoOptionsPopupCallback popupCallback;
	private SpriteText message;
	private Transform popupTransform;
	private Transform yesButton;
	public bool isHide = true;
	
	public void show2OptionsPopup(string description, TwoOptionsPopupCallback popCallback)
	{
		popupTransform.localPosition = new Vector3(popupTransform.localPosition.x, popupTransform.localPosition.y, 1f);
		popupCallback = popCallback;
		message.Text = description;
		// Every show restores the confirm button, so hideYes must be called after this to keep it
		// hidden.
		showYes();
		isHide = false;
	}
	
	public void hideWindow()
	{
		popupTransform.localPosition = new Vector3(popupTransform.localPosition.x, popupTransform.localPosition.y, -1000f);
		message.Text = "";
		isHide = true;
	}
		
	public void hideYes()
	{
		yesButton.localPosition = new Vector3(yesButton.localPosition.x, yesButton.localPosition.y, -1000f);
	}
	
	public void showYes()
	{
		yesButton.localPosition = new Vector3(yesButton.localPosition.x, yesButton.localPosition.y, 0f);
	}
	
	public void yesClick()
	{
		// The callback runs before the panel hides, so it still sees isHide false and the old
		// text.
		popupCallback.onYes();
		hideWindow();
	}
	
	public void noClick()
	{
		popupCallback.onNo();
		hideWindow();
	}
	
	// Use this for initialization
	void Start () 
	{
		popupTransform = transform.parent;
		yesButton = popupTransform.FindChild("yesButton");
		message = GameObject.Find("TwoOptionsPopupText").GetComponent<SpriteText>();
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
