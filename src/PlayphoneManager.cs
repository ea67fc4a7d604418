/*
 * Bridges the race game and the PlayPhone MultiNet service through one shared instance.
 * StartPlayPhone initialises the service and subscribes the handlers, and SessionReady then
 * attaches the provider handlers. Multiplayer traffic is plain text split on ';'. Incoming
 * messages spawn the opponent pet, change its speed, queue track grounds for NextGround, or drive
 * the start, finish and retry handshakes. Outgoing messages pass through SendNetMessage or the
 * Append/Flush buffer, and are sent only while the game-mode pref is 1, which
 * DoStartGameWithParams sets. Purchases keep the PurchaseCoinsManager passed to buyItem so the
 * checkout callback can credit it.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using PlayPhone.MultiNet.Providers;
using PlayPhone.MultiNet;
using PlayPhone.MultiNet.Core;

public class PlayphoneManager : TwoOptionsPopupCallback {

	/// <summary>
	/// One track ground received from the peer: its surface type and the gestures that NextGround
	/// copies into Ground.netMoveGestures.
	/// </summary>
	private struct NetGround{
		public Ground.GroundType	Type;
		public List<GameController.MoveGesture>	Gestures;

	}

	// Service credentials
	private const int	GAME_ID_PLACEHOLDER			= 0;
	private const uint	SECRET_PART1_PLACEHOLDER	= 0u;
	private const uint	SECRET_PART2_PLACEHOLDER	= 0u;
	private const uint	SECRET_PART3_PLACEHOLDER	= 0u;
	private const uint	SECRET_PART4_PLACEHOLDER	= 0u;

	// Classes

	private PurchaseCoinsManager pcm;

	// General Instance
	
	private MNUserInfo currentUserInfo;
	/// <summary>
	/// Lazily created by Instance, so every caller shares the same subscriptions and race state.
	/// </summary>
	private static PlayphoneManager _instance;

	/// <summary>
	/// Holds the previous session status, which MNDirect_SessionStatusChanged compares against
	/// before overwriting it.
	/// </summary>
	protected int curSessionStatus;

	/// <summary>
	/// Grounds in arrival order. NextGround reads them by groundIndex, and the list is emptied when
	/// a game starts or a retry arrives.
	/// </summary>
	private List<NetGround>		groundsReceived = new List<NetGround>();
	private SimplePet			petScript;
	private GameObject			remotePet;
	/// <summary>
	/// Accumulates "msg;" pieces until FlushNetMessage sends them as a single message.
	/// </summary>
	private string				tempMessage = string.Empty;
	private int					groundIndex;

	/// <summary>
	/// askedRetry is set outside this class. A retry restarts only once both flags meet in the
	/// "retryRace" handler.
	/// </summary>
	public bool 	askedRetry,
					receivedRetry;
	/// <summary>
	/// The opponent's finishing time, parsed from the "gameFinished" message.
	/// </summary>
	public float	remotePetElapsedTime;

	public PlayphoneManager() : base() {

	}

	public static PlayphoneManager Instance {
		get {
			if (_instance == null) {
				_instance = new PlayphoneManager ();
			}
			
			return _instance;
		}
	}

	/// <summary>
	/// Returns early when already online. Otherwise every call that gets past the check adds
	/// another set of event subscriptions.
	/// </summary>
	public void StartPlayPhone() {
		if (MNDirect.IsOnline ()) {
			return;
		}
		Debug.Log ("StartPlayPhone - PlayphoneManager.StartPlayPhone");
		MNDirect.Init(GAME_ID_PLACEHOLDER, MNDirect.MakeGameSecretByComponents(SECRET_PART1_PLACEHOLDER,SECRET_PART2_PLACEHOLDER,SECRET_PART3_PLACEHOLDER,SECRET_PART4_PLACEHOLDER));
		
		MNDirectButton.InitWithLocation(85);
		MNDirectButton.Hide();
		MNDirectPopup.Init(3);
		MNDirectButton.Show();
		
		// Must call MNDirectUIHelper.BindHostActivity() in mandatory-PlayPhone mode.
		MNDirectUIHelper.BindHostActivity();
		
		// Predefined game status event handlers
		MNDirect.ViewDoGoBack += new MNDirect.ViewDoGoBackEventHandler (MNDirect_ViewDoGoBack);
		MNDirect.ErrorOccurred += new MNDirect.ErrorOccurredEventHandler (MNDirect_ErrorOccured);
		MNDirect.SessionReady += new MNDirect.SessionReadyEventHandler (MNDirect_SessionReady);
		MNDirect.DoStartGameWithParams += new MNDirect.DoStartGameWithParamsEventHandler (MNDirect_DoStartGameWithParams);
		MNDirect.DidReceiveGameMessage += new MNDirect.DidReceiveGameMessageEventHandler(MNDirect_DidReceiveGameMessage);
		MNDirect.SessionStatusChanged += new MNDirect.SessionStatusChangedEventHandler(MNDirect_SessionStatusChanged);
		MNDirect.DoFinishGame += new MNDirect.DoFinishGameEventHandler(MNDirect_DoFinishGame);		
	}
	protected void MNDirect_ViewDoGoBack() {
		//Event handler for MNDirect.ViewDoGoBack 
		MNDirectUIHelper.HideDashboard ();
	}
	/// <summary>
	/// Provider events are attached only here, once a session exists. The dashboard opens when no
	/// signed-in user has been recorded yet.
	/// </summary>
	protected void MNDirect_SessionReady(MNSession session) {
		//Event handler for MNDirect.SessionReady 
		MNDirect.GetAchievementsProvider ().GameAchievementListUpdated += new MNAchievementsProvider.GameAchievementListUpdatedEventHandler (MNDirect_GameAchievementListUpdated);
		MNDirect.GetAchievementsProvider ().PlayerAchievementUnlocked += new MNAchievementsProvider.PlayerAchievementUnlockedEventHandler (MNDirect_PlayerAchievementUnlocked);
		MNDirect.GetVShopProvider ().VShopInfoUpdated += new MNVShopProvider.VShopInfoUpdatedEventHandler (PPS_VShopInfoUpdated);
		MNDirect.GetPlayerListProvider ().PlayerJoin += new MNPlayerListProvider.PlayerJoinEventHandler(PPS_PlayerJoined);
		MNDirect.GetPlayerListProvider ().PlayerLeft += new MNPlayerListProvider.PlayerLeftEventHandler(PPS_PlayerLeft);
		MNDirect.GetMyHiScoresProvider ().NewHiScore += new MNMyHiScoresProvider.NewHiScoreEventHandler(PPS_NewHiScore);
		MNDirect.GetSession ().UserChanged += new MNSession.UserChangedEventHandler(MNSession_UserChanged);

		MNDirect.GetVShopProvider ().CheckoutVShopPackSuccess += new MNVShopProvider.CheckoutVShopPackSuccessEventHandler (MNDirectVShopProvider_OnCheckoutVShopPackSuccess);
		MNDirect.GetVShopProvider ().CheckoutVShopPackFail += new MNVShopProvider.CheckoutVShopPackFailEventHandler(MNDirectVShopProvider_OnCheckoutVShopPackFail);
		MNDirect.GetVShopProvider ().ShowDashboard += new MNVShopProvider.ShowDashboardEventHandler(MNDirectVShopProvider_OnShowDashboard);
		MNDirect.GetVShopProvider ().HideDashboard += new MNVShopProvider.HideDashboardEventHandler(MNDirectVShopProvider_OnHideDashboard);

		if (currentUserInfo == null) {
			MNDirectUIHelper.ShowDashboard();
		}
	}
	protected void MNDirect_ErrorOccured(MNErrorInfo error) {
		//Event handler for MNDirect.ErrorOccurred 
		MNTools.DLog ("MNDirect_ErrorOccured:" + error.ToString());
	}
	protected void MNDirect_GameAchievementListUpdated() {
		//Event handler for MNDirect.GameAchievementListUpdated, MNDirect.GetAchievementsProvider().GameAchievementListUpdated
		MNTools.DLog ("MNDirect_GameAchievementListUpdated");
	}
	protected void MNDirect_PlayerAchievementUnlocked(int achievementId) {
		//Event handler for MNDirect.PlayerAchievementUnlocked, MNDirect.GetAchievementsProvider().PlayerAchievementUnlocked
		MNTools.DLog ("MNDirect_PlayerAchievementUnlocked");
	}
	protected void PPS_VShopInfoUpdated() {
		//Event handler for MNVShopProvider.VShopInfoUpdated 
		Debug.Log ("PlayPhone --- PPS_VShopInfoUpdated");
		MNTools.DLog ("PPS_VShopInfoUpdated");
	}
	protected void PPS_PlayerJoined(MNUserInfo player) {
		//Event handler for MNPlayerListProvider.PlayerJoined 
		
		Debug.Log ("PPS_PlayerJoined");
	}
	protected void PPS_PlayerLeft(MNUserInfo player) {
		//Event handler for MNPlayerListProvider.PlayerLeft 
		
		Debug.Log ("PPS_PlayerLeft");
		
		// Only an opponent leaving raises the popup, and it compares against the recorded local
		// user.
		if (currentUserInfo != null && player.UserId != currentUserInfo.UserId && GameObject.Find("TwoOptionsPopupScript") != null) {
			GameObject.Find("TwoOptionsPopupScript").GetComponent<TwoOptionsPopup>().show2OptionsPopup("The other player has left the game", this);
		}
	}
	private void PPS_NewHiScore(long newScore, int gameSetId, int periodMask) {
		//Event handler for MNMyHiScoresProvider.NewHiScore 
	}
	protected void MNSession_UserChanged(long userId) {
		//Event handler for MNSession.UserChanged 
	}

	/// <summary>
	/// Statuses 0 and 1 are handled as logged off. A move from 0 or 1 to 50 records the signed-in
	/// user and hides the dashboard. The room popups check newStatus, the status being entered, and
	/// curSessionStatus is replaced at the end.
	/// </summary>
	protected void MNDirect_SessionStatusChanged(int newStatus) {
		//Event handler for MNDirect.SessionStatusChanged 
		
		if (curSessionStatus == 0 || curSessionStatus == 1) {
			if (newStatus == 50) {
				MNDirectUIHelper.HideDashboard();
				currentUserInfo = MNDirect.GetSession().GetMyUserInfo();
			}
		}
		
		if (newStatus == 0 || newStatus == 1) {
			// User is logged off
			currentUserInfo = null;
		}
		if(newStatus == 100) {
			if(GameObject.Find("TwoOptionsPopupScript") != null &&  MNDirect.GetSession().IsInGameRoom() == true){
				GameObject.Find("TwoOptionsPopupScript").GetComponent<TwoOptionsPopup>().show2OptionsPopup("Waiting for opponent...", this);
				GameObject.Find("TwoOptionsPopupScript").GetComponent<TwoOptionsPopup>().hideYes();
			}
			 
			
		}else if(newStatus == 110){
			
			if(GameObject.Find("TwoOptionsPopupScript") != null &&  MNDirect.GetSession().IsInGameRoom() == true){
				GameObject.Find("TwoOptionsPopupScript").GetComponent<TwoOptionsPopup>().show2OptionsPopup("Starting Game", this);
				GameObject.Find("TwoOptionsPopupScript").GetComponent<TwoOptionsPopup>().hideYes();
			}
		}
		
		curSessionStatus = newStatus;
		
	}
	public void onYes(){
		
	}
	/// <summary>
	/// Only in GAME_OVER does this abandon the game, leave the room and close the dashboard. In any
	/// other state it does nothing.
	/// </summary>
	public void onNo(){
		if (GameController.Status == GameController.GameStatus.GAME_OVER) {
			MNDirect.CancelGame();
			MNDirect.GetSession().LeaveRoom();
			MNDirectUIHelper.HideDashboard();
		} else {
			return;
		}
		
	}
	/// <summary>
	/// A finished game is cancelled and its room left first, so the random-room request starts from
	/// a clean session.
	/// </summary>
	public void PlayNow() {
		if (GameController.Status == GameController.GameStatus.GAME_OVER) {
			MNDirect.CancelGame();
			MNDirect.GetSession().LeaveRoom();
			MNDirectUIHelper.HideDashboard();
		}
		
		MNDirect.GetSession().ReqJoinRandomRoom("0");
		
	}
	/// <summary>
	/// Leaves any current game and room, then reopens the dashboard on the friend-selection screen.
	/// </summary>
	public void PlayWithAFriend() {
		MNDirect.CancelGame();
		MNDirect.GetSession().LeaveRoom();
		MNDirectUIHelper.HideDashboard();
		MNDirect.ExecAppCommand("jumpToPlayWithFriendPlayerSelect", string.Empty);
		MNDirectUIHelper.ShowDashboard();
	}
	
	/// <summary>
	/// Runs on both devices when the service starts a match. It switches on multiplayer mode, which
	/// SendNetMessage checks, and resets the difficulty prefs before loading the race scene.
	/// </summary>
	protected void MNDirect_DoStartGameWithParams(MNGameParams gameParams) {
		//Event handler for MNDirect.DoStartGameWithParams 
		Debug.Log ("MNDirect_DoStartGameWithParams:"+gameParams.ToString ());
		
		UnityEngine.PlayerPrefs.SetInt(Constants.gameMode, Constants.multiPlayer);

		GameController.isMultiplayer = true;
		
		PlayerPrefs.SetInt ("Difficulty", 0);
		PlayerPrefs.SetFloat ("CurrentDifficulty", 0);
		PlayerPrefs.SetFloat ("DifficultyMultiplier", Constants.EasyMultiplier);

		GameController.isServer = false;

		// The first user in the room list acts as server. Every other device stays a client.
		MNUserInfo beginningPlayer = MNDirect.GetSession ().GetRoomUserList () [0];
		if (beginningPlayer.UserId == MNDirect.GetSession ().GetMyUserInfo ().UserId) {
			GameController.isServer = true;
		}

		// An unset or default name is replaced by the first word of the service user name. For
		// example, "Red Fox" becomes "Red".
		if (PlayerPrefs.GetString("Name").Equals(string.Empty) || PlayerPrefs.GetString("Name").Equals("Insert Name!")) {
			PlayerPrefs.SetString("Name", MNDirect.GetSession().GetMyUserName().Split(' ')[0]);
		}

		// Clears any old grounds so NextGround only sees those sent for this match.
		groundsReceived.Clear();
		Application.LoadLevel("race");
	}

	protected void MNDirect_DoFinishGame() {
		//Event handler for MNDirect.DoFinishGame 
		MNTools.DLog("MNDirect_DoFinishGame");
	}

	/// <summary>
	/// Messages use the form "command;arg;arg". Unknown commands are ignored, and malformed
	/// arguments make the handler return without acting.
	/// </summary>
	protected void MNDirect_DidReceiveGameMessage(string message, MNUserInfo sender) {
		string[] data = message.Split (';');

		// New session selected
		if (data[0].CompareTo("newRabbit") == 0) {
			GameController.hasRemotePetFinished = false;
			GameController.isMultiplayer = true;
			Debug.Log("CALLEMEX: newRabbit:"+message);
			// The fields are "newRabbit;pet;speed;powerup[;boost]". For example,
			// "newRabbit;X;1.2;SPEED_BOOST;0.3" gives a speedMultiplier of 1.2 + 0.3 = 1.5.
			if (data.Length < 4) {
				return;
			}
			string petName	= data[1];
			float speedMod;
			// The pet name must pass IsPetResourceName, so the load path stays a single entry
			// under "Pets/".
			if (!IsPetResourceName(petName) || !float.TryParse(data[2], NumberStyles.Float, CultureInfo.InvariantCulture, out speedMod)) {
				return;
			}
			string powerup = data[3];
			GameObject petPrefab = (GameObject)Resources.Load("Pets/" + petName, typeof(GameObject));
			if (petPrefab == null) {
				return;
			}
			// Pet instantiation runs on every accepted newRabbit message.
			remotePet = (GameObject) UnityEngine.Object.Instantiate(petPrefab, new Vector3(-5.0f, 1f, 0f), Quaternion.identity);
			PackedSprite currentPetSprite = remotePet.GetComponent<PackedSprite>();
			// The sprite must be attached to the shared sprite manager before it is drawn with the
			// rest of the race.
			currentPetSprite.drawLayer = 2;
			currentPetSprite.manager = GameController.unityRef.spriteManager;
			GameController.unityRef.spriteManager.AddSprite(remotePet);
			
			// START_BOOST calls setStartBoost. Any other powerup leaves the multiplier as sent.
			petScript = remotePet.AddComponent<SimplePet>();
			petScript.speedMultiplier = speedMod;
			
			switch(powerup) {
			case "SPEED_BOOST" :
				float boost;
				if (data.Length > 4 && float.TryParse(data[4], NumberStyles.Float, CultureInfo.InvariantCulture, out boost)) {
					petScript.speedMultiplier += boost;
				}
				break;
			case "START_BOOST" : petScript.setStartBoost (); break;
			}
			
			remotePet.name = "RemotePlayer";
			petScript.SkinId = petName;
		} else if (data [0].CompareTo ("up") == 0) {
			
			// Speed changes that arrive before any remote pet exists are dropped.
			if (remotePet != null) {
				remotePet.GetComponent<SimplePet>().increaseSpeed();
			}
			
		} else if (data [0].CompareTo ("dw") == 0) {
			
			if (remotePet != null) {
				remotePet.GetComponent<SimplePet>().decreaseSpeed();
			}
			
		} else if (data [0].CompareTo ("ground") == 0) {
			
			if (data.Length < 2) {
				return;
			}
			NetGround nGround	= new NetGround();
			// For example, "ground;SAND;UP;LEFT" queues SAND with gestures [UP, LEFT]. An unknown
			// type leaves Type at its default value.
			string	  groundType= data[1];

			switch(groundType) {
			case "GRASS"	: nGround.Type = Ground.GroundType.GRASS; break;
			case "SAND"		: nGround.Type = Ground.GroundType.SAND; break;
			case "WATER"	: nGround.Type = Ground.GroundType.WATER; break;
			case "MUD"		: nGround.Type = Ground.GroundType.MUD; break;
			case "ICE"		: nGround.Type = Ground.GroundType.ICE; break;
			}

			// Asign gestures
			nGround.Gestures = new List<GameController.MoveGesture>();
			// Unknown or empty entries, such as the trailing empty field left by FlushNetMessage's
			// final ';', match no case and are skipped.
			for(int i = 2; i < data.Length; i++) {
				string move = data[i];
				switch(move) {
				case "DOWN"		: nGround.Gestures.Add(GameController.MoveGesture.DOWN); break;
				case "UP"		: nGround.Gestures.Add(GameController.MoveGesture.UP); break;
				case "LEFT"		: nGround.Gestures.Add(GameController.MoveGesture.LEFT); break;
				case "RIGHT"	: nGround.Gestures.Add(GameController.MoveGesture.RIGHT); break;
				case "TOUCH"	: nGround.Gestures.Add(GameController.MoveGesture.TOUCH); break;
				}
			}

			// After the client acknowledges with "groundReceived", it restarts groundIndex, loads
			// the track and starts the countdown, while the server side begins its countdown when
			// that acknowledgement arrives. The isServer checks keep each side answering only its
			// own half of the handshake.
			groundsReceived.Add(nGround);	

		} else if (data[0].CompareTo ("groundSent") == 0 && GameController.isServer == false) {

				// Respond that the ground has been received
				SendNetMessage("groundReceived");

				// Initialize ground index
				groundIndex = 0;

				// Load the track after receiving ground
				GameController.loadRaceTrack();

				// Begin the game (displays the countdown)
				GameController.initCountdown();
				GameController.Status = GameController.GameStatus.PRE_RACE;
		}else if(data[0].CompareTo ("groundReceived") == 0 && GameController.isServer == true){
			GameController.Status = GameController.GameStatus.PRE_RACE;
			GameController.initCountdown();
		}else if(data[0].CompareTo ("gameFinished") == 0){			
			float elapsed;
			// The finish time must parse as a float before the remote pet is marked finished and
			// tryToFinishGame is asked to decide the result.
			if (data.Length < 2 || !float.TryParse(data[1], NumberStyles.Float, CultureInfo.InvariantCulture, out elapsed)) {
				return;
			}
			GameController.hasRemotePetFinished = true;
			remotePetElapsedTime = elapsed;
			GameController.tryToFinishGame();

		}else if(data[0].CompareTo ("retryRace") == 0){
			// The grounds are cleared at once, because the server will send a new track for the
			// rerun.
			groundsReceived.Clear();
			receivedRetry = true;
			// If the local player already asked, both flags and the remote time reset and the race
			// reloads. Otherwise receivedRetry stays set for the local request to find.
			if(askedRetry){
				receivedRetry = false;
				askedRetry = false;
				remotePetElapsedTime = 0f;
				Application.LoadLevel("race");
			}
		}
	}

	private static bool IsPetResourceName(string name) {
		// Rejects null, empty, any '/' or '\\', and "..".
		return !string.IsNullOrEmpty(name) && name.IndexOfAny(new char[] { '/', '\\' }) < 0 && name.IndexOf("..") < 0;
	}

	/// <summary>
	/// Copies the next queued ground into GroundManager and Ground's shared gesture slots, using
	/// one gesture for GRASS, two for SAND, MUD and ICE, and three for WATER. Any exception, such
	/// as running past the queue or too few gestures, is logged, and groundIndex is then not
	/// advanced.
	/// </summary>
	public void NextGround(){
		try {
			GroundManager.netGroundType = groundsReceived[groundIndex].Type;
			switch(GroundManager.netGroundType){
			case Ground.GroundType.GRASS	: Ground.netMoveGestures[0] = groundsReceived[groundIndex].Gestures[0]; break;
			case Ground.GroundType.SAND		: Ground.netMoveGestures[0] = groundsReceived[groundIndex].Gestures[0]; 
											  Ground.netMoveGestures[1] = groundsReceived[groundIndex].Gestures[1]; break;
			case Ground.GroundType.MUD		: Ground.netMoveGestures[0] = groundsReceived[groundIndex].Gestures[0];
											  Ground.netMoveGestures[1] = groundsReceived[groundIndex].Gestures[1]; break;
			case Ground.GroundType.ICE	: 	  Ground.netMoveGestures[0] = groundsReceived[groundIndex].Gestures[0];
											  Ground.netMoveGestures[1] = groundsReceived[groundIndex].Gestures[1]; break;
			case Ground.GroundType.WATER	: Ground.netMoveGestures[0] = groundsReceived[groundIndex].Gestures[0];
											  Ground.netMoveGestures[1] = groundsReceived[groundIndex].Gestures[1];
											  Ground.netMoveGestures[2] = groundsReceived[groundIndex].Gestures[2]; break;
			}
			groundIndex++;
		} catch(Exception e) {
			Debug.LogError(e.Message);
		}
	}

	/// <summary>
	/// Outside multiplayer mode (game-mode pref not 1) the message is silently not sent.
	/// </summary>
	public void SendNetMessage(string message){
		if (PlayerPrefs.GetInt (Constants.gameMode) != Constants.multiPlayer) {
			return;
		}
		MNDirect.SendGameMessage(message);
	}
	public void AppendNetMessage(string message){
		// For example, appending "up" and then "dw" leaves "up;dw;".
		tempMessage = tempMessage + message + ";";
	}
	public void FlushNetMessage(){
		// Outside multiplayer mode the buffer is kept rather than cleared.
		if (PlayerPrefs.GetInt (Constants.gameMode) != Constants.multiPlayer) {
			return;
		}
		MNDirect.SendGameMessage(tempMessage);
		tempMessage = string.Empty;
	}



	public void buyItem(PurchaseCoinsManager.buyTypes buyType,PurchaseCoinsManager p){
		// The manager is stored so the success callback, which arrives later, knows whom to
		// credit.
		pcm=p;

		// The buy type's numeric value is used directly as the virtual item id, with a quantity of
		// one.
		int[] virtualItemIds		= new int[]{((int)buyType)};
		int[] virtualItemDeltas	= new int[]{1};
		Debug.Log("PlayPhone --- buyItem = "+buyType);
		MNDirect.GetVShopProvider().ExecCheckoutVShopPacks(virtualItemIds, virtualItemDeltas, MNDirect.GetVItemsProvider().GetNewClientTransactionId());
	}
	
	/* Callback for received virtual shop pack buy success message */
	protected void MNDirectVShopProvider_OnCheckoutVShopPackSuccess(MNVShopProvider.CheckoutVShopPackSuccessInfo result) {
		
		//Event handler for MNVShopProvider.CheckoutVShopPackSuccess 
		// extract from the received message the details about what user just bought 
		MNTools.DLog("CheckoutVShopPackSuccessInfo");
		Debug.Log("PlayPhone --- ShopSuccess = "+result.Transaction.VItems[0].Id);
		// Only the first item of the transaction is examined. Id 101 credits coins by its delta, 1
		// unlocks baby mode and 2 unlocks kids mode, and other ids are ignored.
		switch(result.Transaction.VItems[0].Id){
		case 101:
			pcm.PurchasedCoins((int)result.Transaction.VItems[0].Delta);
			break;
		case 1:
			pcm.PurchasedBabyMode();
			break;
		case 2:
			pcm.PurchasedKidsMode();
			break;
		
		}
	}
	
	/* Callback for received virtual shop pack buy fail message */
	protected void MNDirectVShopProvider_OnCheckoutVShopPackFail(MNVShopProvider.CheckoutVShopPackFailInfo result) {
		//Event handler for MNVShopProvider.CheckoutVShopPackFail 
		MNTools.DLog("CheckoutVShopPackFailInfo");
		
		Debug.Log("PlayPhone --- ShopFail = "+result.ErrorMessage);
		
	}
	
	/* Callback for launching dashboard with virtual shop context request */
	protected void MNDirectVShopProvider_OnShowDashboard() {
		//Event handler for MNVShopProvider.ShowDashboard 
		MNTools.DLog("MNDirectVShopProvider_OnShowDashboard");
		
		MNDirectUIHelper.ShowDashboard();
	}
	
	/* Callback for hiding dashboard with virtual shop context request */
	protected void MNDirectVShopProvider_OnHideDashboard() {
		//Event handler for MNVShopProvider.HideDashboard 
		MNTools.DLog("MNDirectVShopProvider_OnHideDashboard");
		
		MNDirectUIHelper.HideDashboard();
	}
	public void showAchievements(){
		
		// Refreshes the cached user, so the achievements screen opens for the signed-in user's id,
		// or with an empty argument when there is none.
		currentUserInfo = MNDirect.GetSession().GetMyUserInfo();
		
		if (currentUserInfo == null) {
			MNDirect.ExecAppCommand("jumpToAchievements", string.Empty);
		} else {
			MNDirect.ExecAppCommand("jumpToAchievements", currentUserInfo.UserId.ToString());
		}
		
		MNDirectUIHelper.ShowDashboard();
		
	}
	public void unlockAchievement(int id){
		// Already unlocked achievements are skipped, so repeated calls send no further unlock
		// requests.
		if(MNDirect.GetAchievementsProvider().IsPlayerAchievementUnlocked(id) == false){
			MNDirect.GetAchievementsProvider().UnlockPlayerAchievement(id);
		}
	}
	public void postUserScore(int gameMode, long score){
		// Current ContectId/GameSetId
		MNDirect.SetDefaultGameSetId(gameMode);
		
			MNDirect.PostGameScore(score);
			
	}
	public void showLeaderboard(int gameMode){
		// The game mode is passed as text to pick which leaderboard the dashboard opens on.
		MNDirect.ExecAppCommand("jumpToLeaderboard", gameMode.ToString());
		MNDirectUIHelper.ShowDashboard();
	}

}
