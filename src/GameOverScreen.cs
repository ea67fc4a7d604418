/*
 * Builds the results screen after a race. SetResults reads the finishing order from rabbitList,
 * which AddRabbit fills and reset clears. It then labels the placings, pays coins and score into
 * PlayerPrefs, and updates achievement counters and analytics. It also spawns the balloons and
 * starts an 8-second timer. Update slides the panel up to its resting height, then shows the rank
 * popup or the rating dialog, and plays the waiting song when the timer expires. SetResults relies
 * on GameController state (multiplayer flags, the race track, the player's rabbit) already being
 * set for the race that just ended.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using PlayPhone.MultiNet;

public class GameOverScreen : MonoBehaviour {
    
    public const float UP_SPEED = 10;
    string playerName;
    /// <summary>
    /// Finishing order: index 0 is first place and index 3 is fourth. The single-player branch of
    /// SetResults reads all four entries, so four rabbits must be added before it runs.
    /// </summary>
    private List<MonoBehaviour> rabbitList;
    /// <summary>
    /// Set once the panel reaches height 40, so Update stops moving it and shows the popups only
    /// once.
    /// </summary>
    private bool finalPosition;
    private Vector3 initialPosition;
    public RankPopup rankPopup;
    /// <summary>
    /// Time.time when results were shown, or -1 when no countdown is running.
    /// </summary>
    private float waitingBgCountdown = -1;

    public void AddRabbit(MonoBehaviour rabbit) {
        rabbitList.Add(rabbit);
    }

    /// <summary>
    /// Called once per race end. It mutates persistent counters (coins, scores, race counts), so a
    /// second call for the same race would pay out twice.
    /// </summary>
    public void SetResults() {
        MNDirectButton.Show();
        GameController.numTimesPlayed++;
		// The popup appears when the play counter reaches the threshold. The threshold then grows
		// by 2 and the counter restarts, so the gap widens each time, e.g. a threshold of 3
		// becomes 5.
		if (GameController.numTimesPlayed == GameController.numTime4BCFGAd && PlayerPrefs.GetInt("NumberOfRacesRateUs") != 4) {
			//show BCF Ad
			BCFAds.SDK.ShowPopup("YOUR_BCF_POPUP_ID");
			GameController.numTime4BCFGAd += 2;
			GameController.numTimesPlayed = 0;
		}

        playerName = PlayerPrefs.GetString("Name");
        // An unset name reads back as empty, which the length check turns into the prompt text
        // shown in the name field.
        playerName = (playerName != null && playerName.Length > 0) ? playerName : "Insert Name!";
        SpriteText playerName1 = GameObject.Find("Competitor1").GetComponent<SpriteText>();
        SpriteText playerName2 = GameObject.Find("Competitor2").GetComponent<SpriteText>();
        SpriteText playerName3 = GameObject.Find("Competitor3").GetComponent<SpriteText>();
        SpriteText playerName4 = GameObject.Find("Competitor4").GetComponent<SpriteText>();

        SpriteText playerName1Prize = GameObject.Find("Competitor1Prize").GetComponent<SpriteText>();
        SpriteText playerName2Prize = GameObject.Find("Competitor2Prize").GetComponent<SpriteText>();
        SpriteText playerName3Prize = GameObject.Find("Competitor3Prize").GetComponent<SpriteText>();
        SpriteText playerName4Prize = GameObject.Find("Competitor4Prize").GetComponent<SpriteText>();

        SpriteText playerName1Points = GameObject.Find("Competitor1Points").GetComponent<SpriteText>();
        SpriteText playerName2Points = GameObject.Find("Competitor2Points").GetComponent<SpriteText>();

        // The player's editable name field is moved onto whichever placing row the player earned,
        // and that row's own label is blanked.
        GameObject myName = GameObject.Find("UserName");
        UITextField myNameTextField = myName.GetComponent<UITextField>();

        // Multiplayer has only two places and always uses HARD rewards, whatever the track's
        // difficulty; rows 3 and 4 are emptied.
        if (GameController.isMultiplayer) {
            GameObject.Find("RaceAgainLabel").GetComponent<SpriteText>().Text = "Race Again";
            playerName1Prize.Text = "+" + getCoinReward(1, GameController.Difficulty.HARD);
            playerName2Prize.Text = "+" + getCoinReward(2, GameController.Difficulty.HARD);
            playerName1Points.Text = "+" + getScoreReward(1, GameController.Difficulty.HARD);
            playerName2Points.Text = "+" + getScoreReward(2, GameController.Difficulty.HARD);
            playerName3.Text = string.Empty;
            playerName4.Text = string.Empty;
            playerName3Prize.Text = string.Empty;
            playerName4Prize.Text = string.Empty;

            if (GameController.isMultiplayerWinner) {
                GameController.unityRef.soundManager.playGameOverMusicByPlacement(1);
                GameController.unityRef.soundManager.playCrowdVictory();
                PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + getCoinReward(1, GameController.Difficulty.HARD));
                PlayerPrefs.SetInt("LastRacePlacing", 1);
                myName.transform.position = playerName1.transform.position;
                myNameTextField.Text = playerName;
                playerName1.Text = string.Empty;
                setNewScoreAndRank(1);

                verifyOpenFeintWonRace();
                PlayerPrefs.SetInt("NumberOfRacesWonInARow", 0);

                // The opponent is room user 1 on the server and room user 0 on a client. Only the
                // first space-separated word of the name is shown.
                if (GameController.isServer) {
                    playerName2.Text = MNDirect.GetSession().GetRoomUserList()[1].UserName.Split(new char[] { ' ' })[0];
                }
                else {
                    playerName2.Text = MNDirect.GetSession().GetRoomUserList()[0].UserName.Split(new char[] { ' ' })[0];
                }
            }
            else {
                GameController.unityRef.soundManager.playGameOverMusicByPlacement(2);
                GameController.unityRef.soundManager.playCrowdVictory();
                PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + getCoinReward(2, GameController.Difficulty.HARD));
                PlayerPrefs.SetInt("LastRacePlacing", 2);
                myName.transform.position = playerName2.transform.position;
                myNameTextField.Text = playerName;
                playerName2.Text = string.Empty;
                setNewScoreAndRank(2);
                PlayerPrefs.SetInt("NumberOfRacesWonInARow", 0);

                if (GameController.isServer) {
                    playerName1.Text = MNDirect.GetSession().GetRoomUserList()[1].UserName.Split(new char[] { ' ' })[0];
                }
                else {
                    playerName1.Text = MNDirect.GetSession().GetRoomUserList()[0].UserName.Split(new char[] { ' ' })[0];
                }
            }
        }
        else {
            //First
            if ((rabbitList[0] as Rabbit) == GameController.unityRef.rabbit) {
                GameController.unityRef.soundManager.playGameOverMusicByPlacement(1);
                GameController.unityRef.soundManager.playCrowdVictory();
                PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + getCoinReward(1, GameController.RaceTrack.difficulty));
                PlayerPrefs.SetInt("LastRacePlacing", 1);
                myName.transform.position = playerName1.transform.position;
                myNameTextField.Text = playerName;
                playerName1.Text = string.Empty;
                setNewScoreAndRank(1);

                verifyOpenFeintWonRace();
            }
            else {
                // Losing first place in single-player resets the win streak that
                // verifyOpenFeintWonRace counts.
                PlayerPrefs.SetInt("NumberOfRacesWonInARow", 0);
                playerName1.Text = (rabbitList[0] as CpuRabbit).name;
            }

            //Second
            if ((rabbitList[1] as Rabbit) == GameController.unityRef.rabbit) {
                GameController.unityRef.soundManager.playGameOverMusicByPlacement(2);
                GameController.unityRef.soundManager.playCrowdVictory();
                PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + getCoinReward(2, GameController.RaceTrack.difficulty));
                PlayerPrefs.SetInt("LastRacePlacing", 2);
                myName.transform.position = playerName2.transform.position;
                myNameTextField.Text = playerName;
                playerName2.Text = string.Empty;
                setNewScoreAndRank(2);
            } else {
                playerName2.Text = (rabbitList[1] as CpuRabbit).name;
            }

            //Third
            if ((rabbitList[2] as Rabbit) == GameController.unityRef.rabbit) {
                // Third and fourth place get no crowd cheer, unlike the top two.
                GameController.unityRef.soundManager.playGameOverMusicByPlacement(3);
                PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + getCoinReward(3, GameController.RaceTrack.difficulty));
                PlayerPrefs.SetInt("LastRacePlacing", 3);
                myName.transform.position = playerName3.transform.position;
                myNameTextField.Text = playerName;
                playerName3.Text = string.Empty;
                setNewScoreAndRank(3);
            } else {
                playerName3.Text = (rabbitList[2] as CpuRabbit).name;
            }

            //Fourth
            if ((rabbitList[3] as Rabbit) == GameController.unityRef.rabbit) {
                GameController.unityRef.soundManager.playGameOverMusicByPlacement(4);
                PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + getCoinReward(4, GameController.RaceTrack.difficulty));
                myName.transform.position = playerName4.transform.position;
                myNameTextField.Text = playerName;
                playerName4.Text = string.Empty;
                PlayerPrefs.SetInt("LastRacePlacing", 4);
                setNewScoreAndRank(4);
            } else {
                playerName4.Text = (rabbitList[3] as CpuRabbit).name;
            }

            playerName1Prize.Text = "+" + getCoinReward(1, GameController.RaceTrack.difficulty);
            playerName2Prize.Text = "+" + getCoinReward(2, GameController.RaceTrack.difficulty);
            playerName3Prize.Text = "+" + getCoinReward(3, GameController.RaceTrack.difficulty);
            playerName4Prize.Text = "+" + getCoinReward(4, GameController.RaceTrack.difficulty);

            // Only two points labels exist because getScoreReward returns 0 for places above 2.
            playerName1Points.Text = "+" + getScoreReward(1, GameController.RaceTrack.difficulty);
            playerName2Points.Text = "+" + getScoreReward(2, GameController.RaceTrack.difficulty);
        }

        createBallons();
        // Starts the countdown that Update checks to begin the waiting song 8 seconds later.
        waitingBgCountdown = Time.time;
        // Runs for every race result, won or lost, after any win-only checks above.
        verifyOpenFeint();

        GoogleAnalyticsFacade.trackEvent(GoogleAnalyticsCategory.results, GoogleAnalyticsActions.place, PlayerPrefs.GetInt("LastRacePlacing").ToString(), 0);
        GoogleAnalyticsFacade.trackEvent(GoogleAnalyticsCategory.results, GoogleAnalyticsActions.difficulty, GameController.RaceTrack.difficulty.ToString(), PlayerPrefs.GetInt("LastRacePlacing"));
        GoogleAnalyticsFacade.trackEvent(GoogleAnalyticsCategory.results, GoogleAnalyticsActions.percentage, GameController.RaceTrack.difficulty.ToString(), GameController.unityRef.rabbit.getCorrectPercentage());

        //Update Powerup count
        if (GameController.Powerup != null) {
            // Consumes one use of the active powerup, and clears the selection when none are left
            // so it isn't applied to the next race.
            PetDashPowerups.usePowerup(GameController.Powerup.id);
            if (PetDashPowerups.getPowerupCount(GameController.Powerup.id) == 0) {
                GameController.Powerup = null;
            }
        }

        //Update HUD
        GameObject.Find("UserPrize").GetComponent<SpriteText>().Text = PlayerPrefs.GetInt("Coins").ToString();
        // Flushes every PlayerPrefs change made above to storage in one go.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Adds the placing's score reward to the stored total and passes the before and after values
    /// to rankPopup, which Update later asks whether a rank-up happened. The new total is also
    /// posted to the leaderboard.
    /// </summary>
    void setNewScoreAndRank(int place) {
        string key = "Score";
        int leaderboardId = Constants.LeaderboardId;

        // Baby mode takes precedence over kids mode; each mode keeps its own score key and
        // leaderboard.
        if (PlayerPrefs.GetInt("babyMode") == 2) {
            key = "ScoreBaby";
            leaderboardId = Constants.BabyLeaderboardId;
        }
		else if (PlayerPrefs.GetInt("kidsMode") == 2) {
            key = "ScoreKids";
            leaderboardId = Constants.KidsLeaderboardId;
        }

        int score = PlayerPrefs.GetInt(key);
        rankPopup.setScoreBefore(score);

        if (GameController.isMultiplayer) {
			score += getScoreReward (place, GameController.Difficulty.HARD);
		}
		else {
			score += getScoreReward (place, GameController.RaceTrack.difficulty);
		}

        PlayerPrefs.SetInt(key, score);
        rankPopup.setScoreAfter(score);
        GameObject.Find("UserPoints").GetComponent<SpriteText>().Text = score.ToString();
        PlayphoneManager.Instance.postUserScore(leaderboardId, score);
    }

    /// <summary>
    /// Coins come straight from the reward table for the placing and difficulty.
    /// </summary>
    int getCoinReward(int place, GameController.Difficulty difficulty) {
        return PetDashRewards.getReward(place, difficulty);
    }

    /// <summary>
    /// Points are half the coin reward, rounded down, e.g. a reward of 25 gives 12. Third and
    /// fourth place always get 0.
    /// </summary>
    int getScoreReward(int place, GameController.Difficulty difficulty) {
        if (place > 2) {
            return 0;
        }

        return Mathf.FloorToInt(PetDashRewards.getReward(place, difficulty) / 2f);
    }

    /// <summary>
    /// Runs after every race. It bumps the lifetime race count and checks the per-race
    /// achievements.
    /// </summary>
    void verifyOpenFeint() {
        int numberOfRaces = PlayerPrefs.GetInt("NumberOfRaces");
        numberOfRaces++;
        PlayerPrefs.SetInt("NumberOfRaces", numberOfRaces);

        //200 raced
        if(numberOfRaces == 200) {
            PlayphoneManager.Instance.unlockAchievement(25);
        }

        if(PetSkinsData.isCpuUsingSkinWithId(GameController.unityRef.rabbit.SkinId)) {
            PlayphoneManager.Instance.unlockAchievement(20);
        }

		//Achievement: Ride or Dye 
		if(GameController.RaceTrack.has50PercentWaterOrIce()) {
			PlayphoneManager.Instance.unlockAchievement(13);
        }

		//Grassless
		if(!GameController.RaceTrack.hasGrass()) {
			PlayphoneManager.Instance.unlockAchievement(26);
		}

		//Variety
		List<string> skins = new List<string>(PlayerPrefs.GetString("RacedAgainst").Split(','));
		foreach (string skin in PetSkinsData.getSkinsInUseList()) {
			skins.Remove(skin);
		}

		// When nothing is left, the achievement unlocks and the list restarts as the single entry
		// "1".
		if(skins.Count == 0) {
			PlayphoneManager.Instance.unlockAchievement(21);
			PlayerPrefs.SetString("RacedAgainst", "1");
		}
		else {
			StringBuilder sb = new StringBuilder();
			foreach(string skin in skins) {
				sb.Append(skin);
				sb.Append(",");
			}
			// Each skin is written with a trailing comma, and the last comma is then removed, e.g.
			// x and y give "x,y".
			PlayerPrefs.SetString("RacedAgainst", sb.Remove((sb.Length - 1), 1).ToString());
		}
    }

    /// <summary>
    /// Only called when the player places first. It updates the total, per-difficulty and streak
    /// win counters and checks their milestone achievements.
    /// </summary>
    void verifyOpenFeintWonRace() {
        int numberOfRaces = PlayerPrefs.GetInt("NumberOfRacesWon");
        numberOfRaces++;
        PlayerPrefs.SetInt("NumberOfRacesWon", numberOfRaces);

        // Exact-match cases mean each milestone unlocks once, on the win that reaches that count.
        switch (numberOfRaces) {
            case 1: PlayphoneManager.Instance.unlockAchievement(5); break;      //First Victory
            case 5: PlayphoneManager.Instance.unlockAchievement(1); break;      //5 Wins
            case 30: PlayphoneManager.Instance.unlockAchievement(7); break;     //30 Wins
            case 100: PlayphoneManager.Instance.unlockAchievement(8); break;    //100 Wins
        }

        // EASY wins have no separate counter, so only HARD and MEDIUM are tracked here.
        if (GameController.RaceTrack.difficulty.Equals(GameController.Difficulty.HARD)) {
            numberOfRaces = PlayerPrefs.GetInt("NumberOfRacesWonHard");
            numberOfRaces++;
            PlayerPrefs.SetInt("NumberOfRacesWonHard", numberOfRaces);

            switch (numberOfRaces) {
                case 1: PlayphoneManager.Instance.unlockAchievement(3); break;      //First HARD
                case 5: PlayphoneManager.Instance.unlockAchievement(6); break;      //5 HARD Wins
            }

			//Flawless: complete a HARD track without any mistakes
			if(GameController.unityRef.rabbit.isPerfectRace()) {
				PlayphoneManager.Instance.unlockAchievement(18);
			}

        } else if (GameController.RaceTrack.difficulty.Equals(GameController.Difficulty.MEDIUM)) {
            numberOfRaces = PlayerPrefs.GetInt("NumberOfRacesWonMedium");
            numberOfRaces++;
            PlayerPrefs.SetInt("NumberOfRacesWonMedium", numberOfRaces);

            switch (numberOfRaces) {
                case 1: PlayphoneManager.Instance.unlockAchievement(2); break;      //First MEDIUM
                case 5: PlayphoneManager.Instance.unlockAchievement(4); break;      //5 MEDIUM Wins
            }
        }
        if(PetSkinsData.isCpuUsingSkinWithId("spring")) {
            PlayphoneManager.Instance.unlockAchievement(12);
        }

        // The streak is reset to 0 by SetResults on a single-player loss, so this counts
        // consecutive wins.
        numberOfRaces = PlayerPrefs.GetInt("NumberOfRacesWonInARow");
        numberOfRaces++;
        PlayerPrefs.SetInt("NumberOfRacesWonInARow", numberOfRaces);
        if (numberOfRaces == 20) {
            PlayphoneManager.Instance.unlockAchievement(10);            //20 wins
        }

    }

    /// <summary>
    /// Spawns 40 balloons cycling through five prefabs (index i % 5, so 8 of each). Each gets a
    /// random size from 3.0 to 3.3 wide and 3.9 to 4.4 tall. Each is placed at a random int
    /// position with x from -76 to -47 and y from 15 to 24. Ballon.Start runs after this frame's
    /// code, so it records this random spot as its anchor.
    /// </summary>
    void createBallons() {
        for (int i = 0; i < 40; i++) {
            GameObject ballon = Instantiate(Resources.Load("GameOver/Ballon" + i % 5), new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity) as GameObject;
            PackedSprite ballonSprite = ballon.GetComponent<PackedSprite>();
            ballonSprite.drawLayer = 4;
            ballonSprite.manager = GameController.unityRef.spriteManager;
            // Int Random.Range excludes its max, so 30..33 divided by 10f gives widths 3.0 to 3.3.
            ballonSprite.width = Random.Range(30, 34) / 10f;
            ballonSprite.height = Random.Range(39, 45) / 10f;
            GameController.unityRef.spriteManagerBallons.AddSprite(ballon);
            ballon.transform.position = new Vector3(Random.Range(-76, -46), Random.Range(15, 25), 1);
        }
    }

    public void showRateUsPopup() {
    }

    /// <summary>
    /// Records the player's answer to the rating prompt in analytics.
    /// </summary>
    public void onYes() {
        GoogleAnalyticsFacade.trackEvent(GoogleAnalyticsCategory.navigation, GoogleAnalyticsActions.rateUs, "YES", 0);
    }

    public void onNo() {
        GoogleAnalyticsFacade.trackEvent(GoogleAnalyticsCategory.navigation, GoogleAnalyticsActions.rateUs, "NO", 0);
    }

    /// <summary>
    /// Restores the panel's starting position and clears the finishing order and countdown, so the
    /// next race's AddRabbit calls start from an empty list.
    /// </summary>
    public void reset() {
        transform.position = initialPosition;
        finalPosition = false;
        rabbitList.Clear();
        waitingBgCountdown = -1;
    }

    // Use this for initialization
    void Start() {
        initialPosition = transform.position;
        // Capacity matches the four racers of a single-player race.
        rabbitList = new List<MonoBehaviour>(4);
        finalPosition = false;
        waitingBgCountdown = -1;
    }

    // Update is called once per frame
    void Update() {
        // At 10 units per second the panel rises until y reaches 40. The two-options popup is
        // hidden on every frame of that slide.
        if ((GameController.Status == GameController.GameStatus.GAME_OVER) && !finalPosition) {
            transform.Translate(Vector3.up * UP_SPEED * Time.deltaTime);
            GameObject.Find("TwoOptionsPopupScript").GetComponent<TwoOptionsPopup>().hideWindow();
            if (transform.position.y >= 40) {
                transform.Translate(new Vector3(0, 0, 0));
                finalPosition = true;
                // The rating dialog is offered only when the rank popup reports no rank-up, so the
                // two never stack.
                if (!rankPopup.showIfRankUp()) {
                    RatingDialog.ShowRateDialog();
                }
            }
        }

        // Fires once: resetting to -1 disables the check until SetResults starts a new countdown.
        if ((waitingBgCountdown >= 0) && (Time.time - waitingBgCountdown >= 8)) {
            waitingBgCountdown = -1;
            GameController.unityRef.soundManager.playWaitingSong();
        }
    }


}
