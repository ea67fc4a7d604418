/*
 * Runs a race scene through static state that the pets, track and screens reach via unityRef and
 * Status. Start parses the CSV data, resets statics left over from earlier scenes and builds the
 * player's pet, track, camera and HUD. It then sets up a tutorial, a single-player race against
 * three CPU pets with a countdown, or a multiplayer wait. Update moves PRE_RACE to RACING after
 * the countdown, and GAME_OVER_DELAY to finishGame. Finishing pets report through
 * addFinishLineRabbit and rabbitInFinishLine, which both call tryToFinishGame.
 */
using System;
using System.Globalization;
using UnityEngine;
using System.Collections.Generic;

public class GameController : MonoBehaviour {
	public enum Difficulty {
		NONE = -1,
		EASY = 0,
		MEDIUM = 1,
		HARD = 2
	}
	
	public enum GameStatus {
		PRE_RACE = 0,
		RACING = 1,
		GAME_OVER = 2,
		PAUSE = 3,
		GAME_OVER_DELAY = 4,
		TUTORIAL = 5,
		WAITING_PLAYER = 6
	}
	
	public enum MoveGesture {
		NEUTRAL = -1,
		UP = 0,
		RIGHT = 1,
		LEFT = 2,
		DOWN = 3,
		TOUCH = 4
	}
	
	public enum MultiplayerStatus {
		SINGLEPLAYER = 0,
		MULTI_SERVER = 1,
		MULTI_CLIENT = 2
	}
			
	/// <summary>
	/// Inspector reference copied into the static unityRef in Start. Static members that use
	/// unityRef need Start to have run.
	/// </summary>
	public UnityReferences _unityRef = null;
	public static UnityReferences unityRef;

	#region DUAL_COINS
	public const int ENABLE_MEDIUM = 5;
	public const int ENABLE_HARD = 10;
	#endregion
	
	/// <summary>
	/// Both lists and the other statics outlive a scene load, which is why Start clears them. CPU
	/// pets are added to the finish list as they arrive, so its order is the finishing order.
	/// </summary>
	private static List<CpuRabbit> cpuRabbitList = new List<CpuRabbit>(3);
	private static List<CpuRabbit> finishLineCpuRabbitList = new List<CpuRabbit>(3);
	/// <summary>
	/// With 0, finishGame runs on the first Update where Time.time has moved past the moment
	/// GAME_OVER_DELAY was set.
	/// </summary>
	private readonly float GAME_OVER_SCREEN_COUNTDOWN = 0;
	
	private static GameStatus _status = GameStatus.PRE_RACE;
	private static bool userRabbitFinished = false;
	
	private static RaceTrack _raceTrack = null;
	
	private static GameObject pauseScreen;
	
	private static bool raceMusicStarted = false;
	/// <summary>
	/// The countdown lasts 4 seconds from countdownStatusChange. Race music starts after 1 second.
	/// </summary>
	private readonly float START_RACE_COUNTDOWN = 4;
	private static float countdownStatusChange = 0f;
	
	#region Multiplayer
	public static bool isMultiplayerWinner = true;
	public static bool isMultiplayer = false;
	public static bool hasRemotePetFinished = false;
	public static bool isServer = true;

	#endregion	
	
	#region 4BCFG
	public static int numTimesPlayed 	= 0;
	public static int numTime4BCFGAd 	= 3;
	#endregion
	
	private static PetDashPowerups powerup = null;
	
	public static PetDashPowerups Powerup {
		get { return GameController.powerup; }
		set { GameController.powerup = value; }
	}
	
	#region DUAL_COINS
	/// <summary>
	/// Only writes through this property are logged. Code in this class sets _status directly.
	/// </summary>
	public static GameStatus Status {
		get { return _status; }
		set {
			Debug.Log ("Changing Status to: " + value);
			_status = value; 
		}
	}
	#endregion
	
	#region GETTERS
	public static RaceTrack RaceTrack{
		get { return _raceTrack; }
	}
	#endregion
	// ---------------
	// Main caller methods
	// Every game setting has to go here! Since we'll need
	// to init scripts from anywhere
	// ---------------
	
	// Runs when scene is loaded
	void Start(){
		System.GC.Collect();
		Resources.UnloadUnusedAssets();
		#region DUAL_COINS
		// The pet data must be parsed before createPlayerRabbit and createCpuRabbits look pets up.
		PetSkinsData.parseCSV();
		PetDashDifficulty.parseCSV();
		PetDashRewards.parseCSV();
		PetDashPowerups.parseCSV();
		
		_status = GameStatus.PRE_RACE;
		#endregion
		userRabbitFinished = false;
		raceMusicStarted = false;
		cpuRabbitList.Clear();
		finishLineCpuRabbitList.Clear();
		countdownStatusChange = 0;
		unityRef = _unityRef;
		
		// Initializes Game Elements
		unityRef.init();
		GroundManager.init();
		
		isMultiplayer = 
			PlayerPrefs.GetInt(Constants.gameMode) == Constants.multiPlayer;
		hasRemotePetFinished = false;
		// if it is the first time the user is playing, show the tutorial
		if (PlayerPrefs.GetInt(Constants.FirstPlay) == 0 && !isMultiplayer) {	
			unityRef.tutorial.startTutorial();
			createPlayerRabbit();
			_raceTrack = GroundManager.loadTutorialRaceTrack();
			unityRef.rabbit.setDifficultyMultiplier(Constants.EasyMultiplier);
			unityRef.getCamerasRefs();
			// The camera speed is the mean of SPEED_STEPS[1] and [2], e.g. 8 and 12 give 10. The
			// track must be loaded first, because init reads its start position. initHud must
			// follow, because it reads ScreenWidth.
			unityRef.mainCamera.init(
				(unityRef.rabbit.SPEED_STEPS[2] + unityRef.rabbit.SPEED_STEPS[1]) / 2);
			initHud();
			unityRef.miniMapCamera.init();
			unityRef.soundManager.playRaceCrowdBg();
			
			PlayPhone.MultiNet.MNDirectButton.Hide();
		} else {
			unityRef.tutorial.disableTutorial();
			
			createPlayerRabbit();
			// When isServer is false, the track, camera and HUD are not built here. loadRaceTrack
			// repeats this sequence so it can be done later.
			if (isServer) {
				_raceTrack = GroundManager.loadRaceTrack();
				
				unityRef.getCamerasRefs();
				unityRef.mainCamera.init(
					(unityRef.rabbit.SPEED_STEPS[2] + unityRef.rabbit.SPEED_STEPS[1]) / 2);
				initHud();
				unityRef.miniMapCamera.init();
				unityRef.soundManager.playRaceCrowdBg();
			}
		}
		
		// This also runs after the tutorial branch, so the tutorial race gets CPU pets and the
		// countdown too. Multiplayer instead clears the retry flags and waits in WAITING_PLAYER.
		if(!isMultiplayer) {
			createCpuRabbits();
			initCountdown();
			
			PlayPhone.MultiNet.MNDirectButton.Hide();
		} else {
			PlayphoneManager.Instance.receivedRetry = false;
			PlayphoneManager.Instance.askedRetry = false;
			Status = GameStatus.WAITING_PLAYER;
		}
		
	}
	
	public static void loadRaceTrack() {
		//This should be called depending on mode of game (tutorial or not)
		_raceTrack = GroundManager.loadRaceTrack();
		
		unityRef.getCamerasRefs();
		unityRef.mainCamera.init(
			(unityRef.rabbit.SPEED_STEPS[2] + unityRef.rabbit.SPEED_STEPS[1]) / 2);
		initHud();
		unityRef.miniMapCamera.init();
		unityRef.soundManager.playRaceCrowdBg();
	}
	
	// Initializes HUD
	public static void initHud(){
		// Init Raceclock
		unityRef.raceClock.init();
		
		// Inits pause button
		GameObject _pauseButton = GameObject.Find("PauseButton");
		
		// Places the pause button at the camera's top-left corner: half a screen left of and half
		// a screen above the camera centre.
		_pauseButton.transform.position = 
			new Vector3(unityRef.mainCamera.transform.position.x - unityRef.mainCamera.ScreenWidth / 2, 
			unityRef.mainCamera.transform.position.y + unityRef.mainCamera.ScreenHeight / 2, 1f);
		
		GameObject _hudBg = GameObject.Find("HudBg");
		_hudBg.GetComponent<HudBg>().init();
		
		// Cached here so PauseScreen can move it without searching again.
		pauseScreen = GameObject.Find("PauseScreen");
	}
	
	// Main Menu from Pause Screen
	public void MainMenu()
	{
		
		// Pausing sets timeScale to 0, so it is restored before leaving the scene.
		Time.timeScale = 1;
		unityRef.rabbit.unpauseAnimation();
		foreach(CpuRabbit rabbit in cpuRabbitList)
		{
			rabbit.unpauseAnimation();
		}
		// We must unpause the sound manager before going back to the menu.
		unityRef.soundManager.unpauseSounds();
		
			
		_status = GameStatus.GAME_OVER;	
		
		unityRef.soundManager.stopRaceMusic();
		unityRef.soundManager.stopyRaceCrowdBg();
		Application.LoadLevel("menus");
		
		GoogleAnalyticsFacade.trackEvent(GoogleAnalyticsCategory.navigation , GoogleAnalyticsActions.title , "FromPause" , 0);
	}
	
	// Toogles Pause Screen
	public static void PauseScreen(){
		// In Multiplayer, you can't pause!
		if (isMultiplayer)
			return;
		
		// Toggles between RACING and PAUSE. Other states are ignored. When resumed, the screen is
		// parked at y 300.
		switch(_status)
		{
			case GameStatus.RACING:
				pauseGameplay();
				pauseScreen.transform.position = new Vector3(unityRef.mainCamera.transform.position.x, 
					unityRef.mainCamera.transform.position.y + 1f, 
					unityRef.mainCamera.transform.position.z + 1f);
				break;
			
			case GameStatus.PAUSE:
				resumeGameplay();
				pauseScreen.transform.position = new Vector3(0, 300, 0);
				break;
		}
	}
	
	public void PauseGame(){
		PauseScreen();
	}
	
	public static void pauseGameplay()
	{
		_status = GameStatus.PAUSE;
		// With timeScale 0, Time.deltaTime is 0, so pets and camera stop moving.
		Time.timeScale = 0;
		unityRef.rabbit.pauseAnimation();
		foreach(CpuRabbit rabbit in cpuRabbitList)
		{
			rabbit.pauseAnimation();
		}
		
		// Reached only when pauseGameplay is called directly, since PauseScreen returns early in
		// multiplayer. The remote side is told to pause too.
		if (isMultiplayer) {
			GameObject.Find ("RemotePlayer").GetComponent<SimplePet>().pauseAnimation();
			PlayphoneManager.Instance.SendNetMessage("pauseGame");
		}
		
		unityRef.soundManager.pauseSounds();
	}
	
	public static void resumeGameplay()
	{
		_status = GameStatus.RACING;
		Time.timeScale = 1;
		unityRef.rabbit.unpauseAnimation();
		foreach(CpuRabbit rabbit in cpuRabbitList)
		{
			rabbit.unpauseAnimation();
		}
		unityRef.soundManager.unpauseSounds();
		
		if (isMultiplayer) {
			PlayphoneManager.Instance.SendNetMessage("resumeGame");
			GameObject.Find ("RemotePlayer").GetComponent<SimplePet>().unpauseAnimation();
		}
	}
	
	// Instantiates the player pet
	public static void createPlayerRabbit()
	{
		PetSkinsData userPet = PetSkinsData.getUserPet();
		
		// Loads the prefab at Pets/<id>, spawns it at (-5, 6, 0) and registers it with the sprite
		// manager on draw layer 2.
		GameObject rabbitPrefab = (GameObject) Instantiate(
			Resources.Load("Pets/" + userPet.id, typeof(GameObject)), 
			new Vector3(-5, 6, 0), 
			Quaternion.identity);
		
		PackedSprite rabbitSprite = rabbitPrefab.GetComponent<PackedSprite>();
		rabbitSprite.drawLayer = 2;
		rabbitSprite.manager = GameController.unityRef.spriteManager;
		GameController.unityRef.spriteManager.AddSprite(rabbitPrefab);
		
		Rabbit rabbit = rabbitPrefab.AddComponent<Rabbit>();
		rabbit.speedMultiplier = userPet.userSpeed;
		// SPEED_BOOST adds to the pet's multiplier, e.g. 1.0 + 0.2 gives 1.2. START_BOOST is
		// handed to the pet. Other types change nothing.
		if (Powerup != null) {
			switch(Powerup.type) {
			case PetDashPowerups.PowerupType.SPEED_BOOST :
				rabbit.speedMultiplier += Powerup.boost;
				break;
			case PetDashPowerups.PowerupType.START_BOOST :
				rabbit.setStartBoost();
				break;
			default :
				break;
			}
		}
		rabbitPrefab.name = userPet.screenName;
		rabbit.SkinId = userPet.id;
		
		GameController.unityRef.rabbit = rabbit;
		
		GameObject comboText = (GameObject) Instantiate(GameController.unityRef.comboTextPrefab, 
			new Vector3(0, 0, 0), Quaternion.identity);
		
		comboText.transform.parent = rabbitPrefab.transform;
		// The combo text is parented to the pet, so it follows the pet as it moves.
		comboText.transform.position = new Vector3(-5, 10, -6);
		
		rabbit.ComboText = comboText.GetComponent<SpriteText>();
		
		GoogleAnalyticsFacade.trackEvent(GoogleAnalyticsCategory.playMode , GoogleAnalyticsActions.pet, userPet.id, 0); 
		
		if (isMultiplayer){
			// Send pet id
			if (Powerup != null) {
				// Message format: newRabbit;id;speed;powerup type;boost. It ends with 0;0 when no
				// powerup is set.
				PlayphoneManager.Instance.SendNetMessage("newRabbit;" + userPet.id + ";" + userPet.userSpeed.ToString(CultureInfo.InvariantCulture)
					+ ";" + Powerup.type + ";" + Powerup.boost.ToString(CultureInfo.InvariantCulture));
			} else {
				PlayphoneManager.Instance.SendNetMessage("newRabbit;" + userPet.id + ";" + userPet.userSpeed.ToString(CultureInfo.InvariantCulture)
					+ ";0;0");
			}
		}
		
	}
	
	// Instantiates Rabbit - CPU - Pre-raceMusic state
	public static void createCpuRabbits(){
		cpuRabbitList.Clear();
		
		// Three CPU pets are chosen by probability, so repeats are possible. They spawn at y 1, -4
		// and -9, below the player's pet at y 6.
		for(int i = 0; i < 3; i++)
		{
			PetSkinsData cpuPet = PetSkinsData.getPetByProbability();
			
			GameObject rabbitPrefab = (GameObject) Instantiate(
				Resources.Load("Pets/" + cpuPet.id, typeof(GameObject)), 
				new Vector3(-5, 1-(i*5), 0), 
				Quaternion.identity);
			
			PackedSprite rabbitSprite = rabbitPrefab.GetComponent<PackedSprite>();
			rabbitSprite.drawLayer = 2;
			rabbitSprite.manager = GameController.unityRef.spriteManager;
			GameController.unityRef.spriteManager.AddSprite(rabbitPrefab);
			
			CpuRabbit cpuRabbit = rabbitPrefab.AddComponent<CpuRabbit>();
			cpuRabbit.setSpeed(cpuPet.minSpeed, cpuPet.maxSpeed);
			cpuRabbitList.Add(cpuRabbit);
			
			rabbitPrefab.name = cpuPet.screenName;
		}
	}
	
	public static void addFinishLineRabbit(CpuRabbit rabbit)
	{
		// In multiplayer there are no CPU pets to place.
		if (isMultiplayer)
			return;
		
		finishLineCpuRabbitList.Add(rabbit);
		GameController.unityRef.gameOverScreen.AddRabbit(rabbit);
		tryToFinishGame();	
	}
	
	public static void tryToFinishGame()
	{
		// Single player ends only when the player and all three CPU pets have finished. Both
		// finish paths call this, so arrival order does not matter.
		if (userRabbitFinished && finishLineCpuRabbitList.Count == 3)
		{
			_status = GameController.GameStatus.GAME_OVER_DELAY;
			countdownStatusChange = Time.time;
		}
		
		if (isMultiplayer && userRabbitFinished && hasRemotePetFinished)
		{
			// A tie counts as a local win. Example: remote 30.2 against local 31.0 means the
			// remote time is smaller, so the local player loses.
			if (PlayphoneManager.Instance.remotePetElapsedTime < unityRef.raceClock.getElapsedTime())
				isMultiplayerWinner = false;
			else
				isMultiplayerWinner = true;
			
			_status = GameController.GameStatus.GAME_OVER_DELAY;
			countdownStatusChange = Time.time;
		}
		
	}
	
	public static void rabbitInFinishLine() {
		userRabbitFinished = true;
		GameController.unityRef.gameOverScreen.AddRabbit(unityRef.rabbit);
		unityRef.rabbit.changeToStoppedAnimation();
		unityRef.rabbit.stop();
		
		if (isMultiplayer) {
			// The elapsed time is read and sent before the clock is stopped below.
			PlayphoneManager.Instance.SendNetMessage("gameFinished;" +
				unityRef.raceClock.getElapsedTime().ToString(CultureInfo.InvariantCulture));
		}
		
		tryToFinishGame();
		unityRef.raceClock.stop();
	}
	
	// Save Game
	public static void finishGame()
	{
		_status = GameStatus.GAME_OVER;
		
		if (isMultiplayer)
			GameController.unityRef.gameOverScreen.AddRabbit(GameObject.Find ("RemotePlayer").GetComponent<SimplePet>());
		else
		{
			// CPU pets that never finished are added after those that did, in the order this sort
			// leaves them.
			cpuRabbitList.Sort();
			foreach(CpuRabbit rabbit in cpuRabbitList)
			{
				if (!finishLineCpuRabbitList.Contains(rabbit))
				{
					GameController.unityRef.gameOverScreen.AddRabbit(rabbit);
				}
			}
		}
		
		unityRef.soundManager.stopRaceMusic();
		unityRef.soundManager.stopyRaceCrowdBg();
		
		// Results are set only after every pet has been added.
		GameController.unityRef.gameOverScreen.SetResults();
	}
	
	// PreRaceMusic screen 
	
	//Initializes Countdown - 3 ... 2 ... 1 ... GO!!!
	public static void initCountdown()
	{
		countdownStatusChange = Time.time;
		// A combo text instance at (12, 0, -7) is given to the track to show the countdown.
		// countdownStatusChange marks time zero.
		_raceTrack.initCountdown((GameObject) Instantiate(unityRef.comboTextPrefab, 
			new Vector3(12f, 0f, -7f), Quaternion.identity));
	}
	
	// ---------------
	// Monobehavior Game loop
	// ---------------
	
	// Check for PreRaceMusic countdown and Game Over delay!!
	void Update () 
	{
		if (_status == GameStatus.PRE_RACE)
		{
			// The track may still be null while a multiplayer client waits for loadRaceTrack.
			if(_raceTrack != null)
				_raceTrack.updateCountdown();
			
			if (!raceMusicStarted && Time.time - countdownStatusChange >= 1)
			{
				raceMusicStarted = true;
				unityRef.soundManager.playRaceMusic();
				unityRef.soundManager.playRaceCountdown();
			}
			
			// Once the countdown passes 4 seconds, the race switches to RACING and every pet
			// starts its running animation: the remote pet in multiplayer, the CPU pets otherwise.
			if (Time.time - countdownStatusChange > START_RACE_COUNTDOWN)
			{	
				if (isMultiplayer) {
					_status = GameStatus.RACING;
					unityRef.rabbit.changeToRunningAnimation();
					GameObject.Find ("RemotePlayer").GetComponent<SimplePet>().changeToRunningAnimation ();
				} else {
					_status = GameStatus.RACING;
					unityRef.rabbit.changeToRunningAnimation();
					foreach(CpuRabbit rabbit in cpuRabbitList)
					{
						rabbit.changeToRunningAnimation();
					}
				}
			}
		}
		
		if (_status == GameStatus.GAME_OVER_DELAY && Time.time - countdownStatusChange > GAME_OVER_SCREEN_COUNTDOWN)
		{
			finishGame();
		}
	}
	
	public void RetryRace(){
		// resumeGameplay restores timeScale and status before the scene reloads, so a retry from
		// pause does not start frozen.
		resumeGameplay();
		Application.LoadLevel("race");
	}
}
