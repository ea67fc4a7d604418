/*
 * Shared constant values: PlayerPrefs key names for settings, progress, purchases and race
 * statistics, difficulty speed multipliers, leaderboard ids, purchase item ids and game mode
 * values. Other classes read and write PlayerPrefs through these names, so renaming a key string
 * loses whatever was stored under the old one.
 */
using UnityEngine;


public class Constants {
	

	
		
	
	public const string Difficulty = "Difficulty";
	public const string CurrentDifficulty = "CurrentDifficulty";
	public const string DifficultyMultiplier = "DifficultyMultiplier";
	/// <summary>
	/// GameController runs the tutorial while the int stored under this key is 0, which is also
	/// what PlayerPrefs returns when the key is absent.
	/// </summary>
	public const string FirstPlay = "FirstPlay";
	/// <summary>
	/// The value stored under DifficultyMultiplier is multiplied into every CPU pet's speed. The
	/// tutorial race applies EasyMultiplier to the player's pet.
	/// </summary>
	public const float EasyMultiplier = 0.8f;
	public const float MediumMultiplier = 0.9f;
	public const float HardMultiplier = 1f;
	
	public const string UserSelectedSkin = "UserSelectedSkin";
	public const string UserSelectedSkinPosition = "UserSelectedSkinPosition";
	public const string TargetPanel = "TargetPanel";

	public enum TargetPanelIds {
		SELECTION_SCREEN = 10
	};
		
	#region DUAL_COINS
	public const string Score = "Score";
	public const string ScoreKids = "ScoreKids";
	public const string ScoreBaby = "ScoreBaby";
	public const string Coins = "Coins";
	#endregion
	
	public const string Name = "Name";
	public const string UserRank = "UserRank";
	
	/// <summary>
	/// CpuRabbit reads this as 1 to 4. A 1 speeds CPU pets up by 5%, a 3 or 4 slows them by 3% or
	/// 5%, and any other value leaves them unchanged.
	/// </summary>
	public const string LastRacePlacing = "LastRacePlacing";
	public const string NumberOfRaces = "NumberOfRaces";
	public const string NumberOfRacesWon = "NumberOfRacesWon";
	public const string NumberOfRacesWonInARow = "NumberOfRacesWonInARow";
	public const string NumberOfRacesWonHard = "NumberOfRacesWonHard";
	public const string NumberOfRacesWonMedium = "NumberOfRacesWonMedium";
	public const string RacedAgainst = "RacedAgainst";

	public const string RateUsPopup = "RateUsPopup";
	public const string NumberOfRacesRateUs = "NumberOfRacesRateUs";
	public const string CanUseCats = "CanUseCats";
	
	public const string Powerups = "Powerups";
	public const string PowerupsRaces = "PowerupsRaces";
	public const string PowerupsBought = "PowerupsBought";
	
	//UI
	public const string SimpleTextShadow = "SimpleTextShadow";
	
	//OpenFeint
	public const string OpenFeintAppName = "Pet Dash";
	public const string OpenFeintKey = "YOUR_OPENFEINT_KEY";
	public const string OpenFeintSecret = "YOUR_OPENFEINT_SECRET";
	public const string OpenFeintId = "YOUR_OPENFEINT_APP_ID";
	public const int LeaderboardId = 1;
	public const int KidsLeaderboardId = 2;
	public const int BabyLeaderboardId = 3;
	
	//Google Analytics
	public const string NumPlays = "NumPlays";
	
	// In App Purchase
	
	public const string noAds = "noAds";
	public const string kidsMode = "kidsMode";
	public const string babyMode = "babyMode";
	
	// IAP Name 
	public const string coins_3k = "coins_3k";
	public const string coins_15k = "coins_15k";
	public const string coins_40k = "coin_40k";
	public const string kids_mode = "kids_mode";
	public const string baby_mode = "baby_mode";

	
	// Flurry Tracking 
	public const int gameID = 0;
	public const uint clientID1 = 0;
	public const uint clientID2 = 0;
	public const uint clientID3 = 0;
	public const uint clientID4 = 0;
	public const string serverID = "YOUR_SERVER_ID";

	// Tap Joy integration
	public const string TapJoyCoins = "TapJoyCoins";
	
	// -----------------------
	// Multiplayer
	// Tipo do jogo
	public static string gameMode = "GameMode";
	/// <summary>
	/// These are compared with the int stored under gameMode. GameController treats only
	/// multiPlayer as a network race, and anything else, including an absent key, as single player.
	/// </summary>
	public const int singlePlayer = 0;
	public const int multiPlayer = 1;
	
	
	
}
