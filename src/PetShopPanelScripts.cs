/*
 * Shows the player's coin total on the shop panel and collects coins earned on the TapJoy offer
 * wall. ShowOffers starts a timer that Update reads. At 0.5 s it asks TapJoy to refresh once, and
 * at 3 s the new coins are added to the saved total, the labels are redrawn and the timer resets.
 */
using UnityEngine;

public class PetShopPanelScripts : MonoBehaviour 
{
	public SpriteText userCoins;
	public SpriteText userCoinsShadow;
	
	private bool showedOffers;
	private bool refreshedCoinsText;
	private float coinsTextTimer;

	private void Start()
	{
		showedOffers = false;
		refreshedCoinsText = false;
		
		if(Screen.width <= 320)
		{
			transform.parent.localScale = new Vector3(0.8f, 0.87f, 1f);
		}
	}
	
	private void Update()
	{
		if(showedOffers)
		{
			coinsTextTimer += Time.deltaTime;

			if(!refreshedCoinsText && coinsTextTimer >= 0.5f)
			{
				refreshedCoinsText = true;
				TapJoy.refresh();
			}

			if(coinsTextTimer >= 3f)
			{
				showedOffers = false;
				refreshedCoinsText = false;
				coinsTextTimer = 0f;
				refreshCoinsTextTapJoy();
			}
		}
	}

	public void ShowOffers()
	{
		TapJoy.ShowOffers();
		showedOffers = true;
		coinsTextTimer = 0f;
	}
	
	public void refreshCoinsTextTapJoy()
	{
		int coinsFromTapJoy = TapJoy.getNewCoins("TapJoyCoins");
		
		// Earned TapJoy coins are added on top of the stored "Coins" value, and the shadow label
		// always copies the main label's text.
		PlayerPrefs.SetInt("Coins",PlayerPrefs.GetInt("Coins") + coinsFromTapJoy);
		userCoins.Text = PlayerPrefs.GetInt("Coins").ToString();
		userCoinsShadow.Text = userCoins.Text;
	}
	
	public void refreshCoinsText()
	{
		userCoins.Text = PlayerPrefs.GetInt("Coins").ToString();
		userCoinsShadow.Text = userCoins.Text;
	}
}
