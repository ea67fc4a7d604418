/*
 * Shows a rank-up banner when a score change crosses a rank threshold. The caller sets the scores
 * before and after, then calls showIfRankUp. That method picks the rank, persists it, moves the
 * popup into view, and Update moves it back after about four seconds.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class RankPopup : MonoBehaviour {

	public SpriteText rankText;
	public SpriteText rankTextShadow;
	
	/// <summary>
	/// Filled once by the static constructor and maps each minimum score to its rank name.
	/// </summary>
	private static readonly Dictionary<int, string> ranks;
	bool isShowing = false;
	float timer = 0;
	int scoreBefore;
	int scoreAfter;


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(isShowing)
		{
			if(timer>4)
			{
				// Moves the popup back to its hidden resting position.
				gameObject.transform.localPosition= new Vector3(0, 25, 1);
				isShowing = false;
			}
			else timer+=Time.deltaTime;
		}
	}
	
	public void setScoreBefore(int s) {
		scoreBefore = s;
	}
	
	public void setScoreAfter(int s) {
		scoreAfter = s;
	}
	
	public bool showIfRankUp() {
		// Thresholds are checked from highest to lowest, so a jump that crosses several ranks
		// shows only the highest. For example, 10 to 200 crosses 17, 50 and 150, and
		// "Professional" is chosen.
		foreach(int score in ranks.Keys.OrderByDescending(k => k))
		{
			if(scoreBefore < score && scoreAfter >= score)
			{
				changeRank(ranks[score]);
				gameObject.transform.localPosition= new Vector3(0, 1.5f, 1);
				isShowing = true;
				timer = 0;
				return true;
			}
			
		}
		return false;
	}
	
	private void changeRank(string newRankText) {
		PlayerPrefs.SetString("UserRank", newRankText);
        PlayerPrefs.Save();
		rankText.Text = newRankText;
		rankTextShadow.Text = newRankText;
	}
	
	static RankPopup() {
		ranks = new Dictionary<int, string>();
		ranks.Add(2, "Novice");
		ranks.Add(17, "Rookie");
		ranks.Add(50, "Initiate");
		ranks.Add(150, "Professional");
		ranks.Add(500, "Expert");
		ranks.Add(1000, "Master");
		ranks.Add(2000, "Ace");
		ranks.Add(5000, "Guru");
		ranks.Add(10000, "Godzilla");
	}
	
	public static void initRank() {
		// Sets the starting rank to the lowest one.
		PlayerPrefs.SetString("UserRank", ranks[2]);
        PlayerPrefs.Save();
	}
}
