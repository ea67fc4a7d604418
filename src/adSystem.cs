using UnityEngine;


//
// this script interfaces with the "AdMob API for Unity" (a product of appxy, LLC) which
// wraps the "AdMob SDKs" for iOS and Android

public class adSystem : MonoBehaviour
{
	private bool isAdmobVisible;
	
	// Use this for initialization
	void Start ()
	{
		if(isAdmobVisible)
		{
			return;
		}

		// since we are using the start method to do things that don't work in awake (such as start apple in-app purchase service)
		// add some delay for admob, too.
		Invoke("startAds",0.5f);
	}

	void startAds()
	{
		if(PlayerPrefs.GetInt("noAds") == 1)
		{
			AdMobFacade.Instance.hide();
		}
		else
		{
			AdMobFacade.Instance.startAd("YOUR_ADMOB_AD_UNIT_ID");
			AdMobFacade.Instance.show();
			isAdmobVisible = true;
		}
	}

	public void OnApplicationPause(bool pause) {}	

	// Update is called once per frame
	void Update()
	{
	
	}
}
