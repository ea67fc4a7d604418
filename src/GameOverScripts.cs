/*
 * Handles the results screen's buttons. Each saves the name field to PlayerPrefs before leaving or
 * opening anything, then records a navigation event in analytics. Retry starts a new race directly
 * in single-player. In multiplayer it runs a handshake: it sends a retry message, raises
 * PlayphoneManager's askedRetry flag, and loads the race only if the opponent's retry has already
 * been received.
 */
using UnityEngine;


public class GameOverScripts : MonoBehaviour, TwoOptionsPopupCallback {

    // Use this for initialization
    void Start() {
    
    }
    
    // Update is called once per frame
    void Update() {
    
    }
    
    public void Retry() {
        PlayerPrefs.SetString("Name", GameObject.Find("UserName").GetComponent<UITextField>().Text);
        GameController.unityRef.soundManager.stopWaitingSong();

        // Retry in multiplayer needs both players: this side announces its request and marks it as
        // asked.
        if (GameController.isMultiplayer) {
            PlayphoneManager.Instance.SendNetMessage("retryRace");
            PlayphoneManager.Instance.askedRetry = true;
            Debug.Log("CALLEMEX: inROOM:" + PlayPhone.MultiNet.MNDirect.GetSession().IsInGameRoom() + " ROOMPLAYERS:" + PlayPhone.MultiNet.MNDirect.GetSession().GetRoomUserList().Length);
            // With an opponent still in the room, a waiting popup with only a No option is shown.
            if ((PlayPhone.MultiNet.MNDirect.GetSession().IsInGameRoom()) && (PlayPhone.MultiNet.MNDirect.GetSession().GetRoomUserList().Length > 1)) {
                GameObject.Find("TwoOptionsPopupScript").GetComponent<TwoOptionsPopup>().show2OptionsPopup("Waiting for opponent to retry...", this);
                GameObject.Find("TwoOptionsPopupScript").GetComponent<TwoOptionsPopup>().hideYes();

                // If the opponent's retry arrived first, both flags are cleared so the next round
                // starts fresh, and the race loads at once.
                if (PlayphoneManager.Instance.receivedRetry) {
                    PlayphoneManager.Instance.receivedRetry = false;
                    PlayphoneManager.Instance.askedRetry = false;
                    GameController.Status = GameController.GameStatus.WAITING_PLAYER;
                    Application.LoadLevel("race");
                }
            }
            else {
                // Alone or outside a game room, matchmaking is restarted instead of waiting.
                PlayphoneManager.Instance.PlayNow();
            }
        } else {
            Application.LoadLevel("race");
        }

        GoogleAnalyticsFacade.trackEvent(GoogleAnalyticsCategory.navigation, GoogleAnalyticsActions.race, "Replay", 0);
    }

    public void onYes() {
    }

    public void onNo() {
    }


    public void SelectionScreen() {
        PlayerPrefs.SetString("Name", GameObject.Find("UserName").GetComponent<UITextField>().Text);
        GameController.unityRef.soundManager.stopWaitingSong();
        // Stores which panel to target before loading the menus scene. MainMenu loads the same
        // scene without setting it.
        PlayerPrefs.SetInt("TargetPanel", (int) Constants.TargetPanelIds.SELECTION_SCREEN);
        Application.LoadLevel("menus");
        GoogleAnalyticsFacade.trackEvent(GoogleAnalyticsCategory.navigation, GoogleAnalyticsActions.title, "Selection", 0);
    }

    public void MainMenu() {
        PlayerPrefs.SetString("Name", GameObject.Find("UserName").GetComponent<UITextField>().Text);
        GameController.unityRef.soundManager.stopWaitingSong();
        Application.LoadLevel("menus");
        GoogleAnalyticsFacade.trackEvent(GoogleAnalyticsCategory.navigation, GoogleAnalyticsActions.title, "FromGameOver", 0);
    }

    public void ShowLeaderboard() {
        PlayerPrefs.SetString("Name", GameObject.Find("UserName").GetComponent<UITextField>().Text);
        // Uses the same mode precedence as the stored score: baby mode first, then kids mode, then
        // the default board.
        int leaderboardId = Constants.LeaderboardId;
        if (PlayerPrefs.GetInt("babyMode") == 2) {
            leaderboardId = Constants.BabyLeaderboardId;
        } else if (PlayerPrefs.GetInt("kidsMode") == 2) {
            leaderboardId = Constants.KidsLeaderboardId;
        }
        PlayphoneManager.Instance.showLeaderboard(leaderboardId);
        GoogleAnalyticsFacade.trackEvent(GoogleAnalyticsCategory.navigation, GoogleAnalyticsActions.playPhone, "Leaderboards", 0);
    }
}
