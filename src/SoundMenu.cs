/*
 * Keeps a sound toggle button in step with the global listener volume, where 0 means off.
 * changeSoundState flips the volume only on the title screen; elsewhere it just resyncs the toggle
 * to the current volume.
 */
using UnityEngine;

public class SoundMenu : MonoBehaviour {

	void Start () {
		UIStateToggleBtn ui = GetComponent<UIStateToggleBtn>();
		if(AudioListener.volume == 0){
			ui.SetToggleState("SoundOFF");
		}
		else{
			ui.SetToggleState("SoundOn");
		}
	}

	public void changeSoundState(){
		if(!TitlePanelScripts.IsInTitle)
		{
			UIStateToggleBtn ui = GetComponent<UIStateToggleBtn>();
			if(AudioListener.volume == 0){
				ui.SetToggleState("SoundOFF");
			}
			else{
				ui.SetToggleState("SoundOn");
			}
		} else {
			if(AudioListener.volume == 0){
				AudioListener.volume = 1.0f;
			}else{
				AudioListener.volume = 0.0f;
			}
			// The volume is cast to int, so the value sent is 0 or 1.
			GoogleAnalyticsFacade.trackEvent(GoogleAnalyticsCategory.playMode, GoogleAnalyticsActions.sound, "Volume", (int)AudioListener.volume);
		}
	}

	void Update () {

	}
}
