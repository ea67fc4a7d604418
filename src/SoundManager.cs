/*
 * Builds all race and menu audio sources from prefabs in Resources when Start runs, and exposes
 * play and stop calls for race events. Gesture feedback shares state: each correct combo steps
 * through four rising clips and then stays on the last, while a wrong gesture or wrong combo sends
 * it back to the first. The two wrong-combo clips alternate. startLoweringRaceMusicVolume makes
 * Update fade the race music a little each frame. Pausing works through the global listener
 * volume, so it silences every source, not only these. On screens 320 pixels wide or narrower, the
 * crowd and running sources are never created, so calls that touch them check for null.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

	private AudioSource raceMusicSource;
	private AudioSource raceCountdownAudioSource;
	private AudioSource raceCrowdBgAudioSource;
	private AudioSource correctGestureAudioSource;
	private AudioSource wrongGestureAudioSource;
	/// <summary>
	/// Filled in Start in order of combo length; playRaceCorrectGesture walks through it.
	/// </summary>
	private AudioSource[] correctComboAudioSource = new AudioSource[4];
	private AudioSource[] wrongComboAudioSource = new AudioSource[2];
	private AudioSource racePetRunningAudioSource;
	/// <summary>
	/// Index of the next correct-combo clip, kept within 0 to 3.
	/// </summary>
	private int correctComboIndex;
	/// <summary>
	/// Toggles between 0 and 1 on each wrong combo.
	/// </summary>
	private int wrongComboIndex;
	private AudioSource crowdVictoryAudioSource;
	private AudioSource race1PlaceAudioSource;
	private AudioSource race2_3PlaceAudioSource;
	private AudioSource race4PlaceAudioSource;
	private AudioSource waitingSong;
	/// <summary>
	/// Set by startLoweringRaceMusicVolume and cleared only when Start runs.
	/// </summary>
	private bool isFinishingGame = false;

	/// <summary>
	/// SoundMenu reads the same global volume to decide whether sound is on, so pausing and
	/// unpausing also change what its toggle shows.
	/// </summary>
	public void pauseSounds(){
		AudioListener.volume = 0.0f;
	}

	public void unpauseSounds(){
		AudioListener.volume = 1.0f;	
	}

	public void playGameOverMusicByPlacement(int place){
		// Places outside 1 to 4 play nothing; places 2 and 3 share one clip.
		switch(place){
			case 1:
				playAudioSourceOnce(race1PlaceAudioSource);
				break;
			case 2:
				playAudioSourceOnce(race2_3PlaceAudioSource);
				break;
			case 3:
				playAudioSourceOnce(race2_3PlaceAudioSource);
				break;
			case 4:
				playAudioSourceOnce(race4PlaceAudioSource);
				break;
		}
	}

	public void playCrowdVictory(){
		playAudioSourceOnce(crowdVictoryAudioSource);
	}

	public void setRacePetRunningSpeed(float speed){
		if(racePetRunningAudioSource != null){
			// Pitch is speed divided by 10, so speed 10 gives normal pitch 1.0 and speed 15 gives
			// 1.5.
			racePetRunningAudioSource.pitch = speed/10.0f;
		}
	}

	public void playRacePetRunning(){
		playAudioSourceOnLoop(racePetRunningAudioSource);
	}

	public void stopRacePetRunning(){
		if(racePetRunningAudioSource != null){
			racePetRunningAudioSource.Stop();
		}
	}

	public void playRaceNewTerrain(){
		
	}

	public void playRaceWrongGesture(){
		wrongGestureAudioSource.Play();
		// Resetting the index makes the next combo start again from the first combo clip.
		correctComboIndex = 0;
	}

	public void playRaceWrongCombo(){
		wrongComboAudioSource[wrongComboIndex].Play();
		wrongComboIndex = (wrongComboIndex==1)?0:1;
		correctComboIndex = 0;
	}

	public void playRaceCorrectGesture(bool isCombo){
		if(isCombo){
			correctComboAudioSource[correctComboIndex].Play();
			correctComboIndex ++;
			// After playing index 3 the index becomes 4, which equals the array length, so it
			// drops back to 3 and later combos repeat the fourth clip.
			correctComboIndex = (correctComboIndex!=correctComboAudioSource.Length)?correctComboIndex:correctComboIndex-1; 
		}else{
			correctGestureAudioSource.Play();
		}
	}

	public void playRaceCountdown(){
		playAudioSourceOnce(raceCountdownAudioSource);
	}

	public void playRaceMusic(){
		playAudioSourceOnLoop(raceMusicSource);
	}

	public void stopRaceMusic(){
		if(raceMusicSource != null){
			raceMusicSource.Stop();
		}
	}

	public void playRaceCrowdBg(){
		playAudioSourceOnLoop(raceCrowdBgAudioSource);
	}

	public void stopyRaceCrowdBg(){
		if(raceCrowdBgAudioSource != null){
			raceCrowdBgAudioSource.Stop();	
		}
	}

	public void playWaitingSong(){
		playAudioSourceOnLoop(waitingSong);
	}

	public void stopWaitingSong(){
		if(waitingSong != null){
			waitingSong.Stop();
		}
	}

	/// <summary>
	/// Does not restart a clip that is already playing and does not check for null; its callers use
	/// sources that Start always creates.
	/// </summary>
	private void playAudioSourceOnce(AudioSource a){
		if(!a.isPlaying)
			a.Play();
	}

	/// <summary>
	/// The null check covers the crowd and running sources that Start skips on narrow screens.
	/// </summary>
	private void playAudioSourceOnLoop(AudioSource a){
		if(a != null){
			if(!a.isPlaying){
				a.loop = true;
				a.Play();
			}
		}
	}

	public void startLoweringRaceMusicVolume(){
		isFinishingGame = true;
	}

	void Start () {	
		//Creating sounds
		if(Screen.width>320){
			raceCrowdBgAudioSource = (Instantiate(Resources.Load("Sounds/RaceCrowdBgAudioSource", typeof(GameObject)),new Vector3(0,0,0),Quaternion.identity) as GameObject).GetComponent<AudioSource>();
			racePetRunningAudioSource = (Instantiate(Resources.Load("Sounds/RacePetRunningAudioSource", typeof(GameObject)),new Vector3(0,0,0),Quaternion.identity) as GameObject).GetComponent<AudioSource>();
		}
		raceMusicSource = (Instantiate(Resources.Load("Sounds/RaceMusicAudioSource", typeof(GameObject)),new Vector3(0,0,0),Quaternion.identity) as GameObject).GetComponent<AudioSource>();
		raceMusicSource.volume = 0.8f; //I need this to make the music low
		raceCountdownAudioSource = (Instantiate(Resources.Load("Sounds/RaceCountdownAudioSource", typeof(GameObject)),new Vector3(0,0,0),Quaternion.identity) as GameObject).GetComponent<AudioSource>();
		crowdVictoryAudioSource = (Instantiate(Resources.Load("Sounds/CrowdVictoryAudioSource", typeof(GameObject)),new Vector3(0,0,0),Quaternion.identity) as GameObject).GetComponent<AudioSource>();
		wrongGestureAudioSource = (Instantiate(Resources.Load("Sounds/WrongGestureAudioSource", typeof(GameObject)),new Vector3(0,0,0),Quaternion.identity) as GameObject).GetComponent<AudioSource>();
		correctGestureAudioSource = (Instantiate(Resources.Load("Sounds/CorrectGestureAudioSource", typeof(GameObject)),new Vector3(0,0,0),Quaternion.identity) as GameObject).GetComponent<AudioSource>();
		correctComboAudioSource[0] = (Instantiate(Resources.Load("Sounds/CorrectCombo1AudioSource", typeof(GameObject)),new Vector3(0,0,0),Quaternion.identity) as GameObject).GetComponent<AudioSource>();
		correctComboAudioSource[1] = (Instantiate(Resources.Load("Sounds/CorrectCombo2AudioSource", typeof(GameObject)),new Vector3(0,0,0),Quaternion.identity) as GameObject).GetComponent<AudioSource>();	
		correctComboAudioSource[2] = (Instantiate(Resources.Load("Sounds/CorrectCombo3AudioSource", typeof(GameObject)),new Vector3(0,0,0),Quaternion.identity) as GameObject).GetComponent<AudioSource>();				
		correctComboAudioSource[3] = (Instantiate(Resources.Load("Sounds/CorrectCombo4AudioSource", typeof(GameObject)),new Vector3(0,0,0),Quaternion.identity) as GameObject).GetComponent<AudioSource>();
		wrongComboAudioSource[0] = (Instantiate(Resources.Load("Sounds/WrongCombo1AudioSource", typeof(GameObject)),new Vector3(0,0,0),Quaternion.identity) as GameObject).GetComponent<AudioSource>();
		wrongComboAudioSource[1] = (Instantiate(Resources.Load("Sounds/WrongCombo2AudioSource", typeof(GameObject)),new Vector3(0,0,0),Quaternion.identity) as GameObject).GetComponent<AudioSource>();
		correctComboIndex = 0;
		wrongComboIndex = 0;
		race1PlaceAudioSource = (Instantiate(Resources.Load("Sounds/Race1PlaceAudioSource", typeof(GameObject)),new Vector3(0,0,0),Quaternion.identity) as GameObject).GetComponent<AudioSource>();
		race2_3PlaceAudioSource = (Instantiate(Resources.Load("Sounds/Race2_3PlaceAudioSource", typeof(GameObject)),new Vector3(0,0,0),Quaternion.identity) as GameObject).GetComponent<AudioSource>();
		race4PlaceAudioSource = (Instantiate(Resources.Load("Sounds/Race4PlaceAudioSource", typeof(GameObject)),new Vector3(0,0,0),Quaternion.identity) as GameObject).GetComponent<AudioSource>();
		isFinishingGame = false;
		waitingSong = (Instantiate(Resources.Load("Sounds/WaitingSong", typeof(GameObject)),new Vector3(0,0,0),Quaternion.identity) as GameObject).GetComponent<AudioSource>();
	}

	void Update () {
		if(isFinishingGame){
			// The fade depends on frame rate: from 0.8, losing 0.01 per frame reaches zero after
			// 80 frames, which is about 1.3 seconds at 60 fps.
			raceMusicSource.volume -= 0.01f;
		}
	}
}
