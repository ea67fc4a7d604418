/*
 * Drives a racing pet sprite whose speed moves between five fixed steps. Each correct gesture,
 * reported through increaseSpeed, raises the target step and the combo count; each wrong one,
 * through decreaseSpeed, lowers the step and clears both the combo and the perfect flag. While the
 * race status is RACING, Update accelerates toward the current step or slows by an amount tied to
 * the current ground's gesture count, then turns that speed into sprite framerate, running sound
 * and rightward movement. The ComboText setter must run before Update or any combo method, because
 * it also finds the shadow text they write to.
 */
using System;
using UnityEngine;

public class Rabbit : MonoBehaviour, IMovableObject 
{	
	// this float array stores speed steps, so that speed is not 
	// a constant linear increment, which seem boring
	public readonly float[] SPEED_STEPS = new float[]{ 8f, 12f, 16f, 20f, 25f };
	public float speedMultiplier;
	private float difficultyMultiplier;
	
	private float speed;
	private int speedStepIndex;
	private float acc;
	private float force;
	
	private PackedSprite _packedSprite;
	private bool increasedStep = false;
	private bool stopped = false;
	
	private Vector3 initialPosition;
	private float initialSpeed;
	private SpriteText comboText;
	private SpriteText comboTextShadow;
	private int comboCounter;
	
	private bool isPerfect;		// this flag is used to display "Perfect!" text when the player has answered every gesture
	
	private string skinId;
	
	private int totalGestures;
	private int correctGestures;

	public string SkinId 
	{ 
		get { return skinId; } 
		set { skinId = value; } 
	}
	
	public SpriteText ComboText 
	{ 
		set 
		{
			comboText = value;
			comboTextShadow = comboText.gameObject.transform.FindChild("ComboTextPrefabShadow").GetComponent<SpriteText>();
		} 
	}
	
	// Use this for initialization
	void Start() 
	{
		comboCounter = 0;
				
		initialPosition = transform.position;
		initialSpeed= speed;
		stopped = false;
		
		_packedSprite = GetComponent<PackedSprite>();
		GameController.unityRef.inputManager.registerListener(this);

		// A multiplier set through setDifficultyMultiplier before Start is kept; otherwise the
		// stored preference is read and remapped.
		if(difficultyMultiplier == 0f)
		{
			setDifficultyMultiplier(PlayerPrefs.GetFloat("DifficultyMultiplier"));
		}
		
		isPerfect = true;
	}
	
	public void setDifficultyMultiplier (float diffi)
	{
		// Maps diffi so that 1 stays 1 and lower values are pulled up, e.g. 0.5 becomes 0.5 +
		// 0.5/5 = 0.6 and 0 becomes 0.2.
		difficultyMultiplier = diffi + (1f-diffi)/5.0f;
	}
	
	// Update is called once per frame
	void Update() 
	{
		switch (GameController.Status)
		{
			case GameController.GameStatus.RACING:
				if (stopped)
				{
					return;
				}
				
				float timePassed = Time.deltaTime;
				
				// Climbing phase after increaseSpeed: speed rises by 20 per second until it
				// reaches the step value, so going from 8 to 12 takes 0.2 s, and then the phase
				// ends.
				if (increasedStep && speed < SPEED_STEPS[speedStepIndex])
				{
					acc = 20f;
					
					speed += acc * timePassed;
					if (speed >= SPEED_STEPS[speedStepIndex])
					{
						speed = SPEED_STEPS[speedStepIndex];
						increasedStep = false;
					}
				}
				else
				{
					if (GameController.RaceTrack != null)
					{
						// Otherwise speed drains in proportion to the current ground's gesture
						// count, e.g. 11 gestures give -10 per second.
						acc = -(GameController.RaceTrack.CurrentGround.MoveGestures.Count/1.1f);
					}
					else
					{
						acc = 0;
					}
					
					speed += acc * timePassed;
				
					// Falling below the next lower step's value drops the index by one; at index 0
					// speed is pinned to the first step value, so it never falls under 8.
					if (speedStepIndex > 0)
					{
						if (speed < SPEED_STEPS[speedStepIndex-1])
						{
							speedStepIndex--;
						}
					}
					else
					{
						speed = SPEED_STEPS[0];
					}
				}
				
				// modify animation speed, based on speed step
				float animSpeed = speed * speedMultiplier*difficultyMultiplier;
				_packedSprite.SetFramerate(animSpeed);
				GameController.unityRef.soundManager.setRacePetRunningSpeed(animSpeed);
				
				transform.Translate(Vector3.right * timePassed * animSpeed);
			
				if (GameController.RaceTrack != null)
				{
					GameController.RaceTrack.checkCurrentGroundChanged(transform.position.x, _packedSprite.width);
				}
			
				// Combo text starts at 1.25 × the default size and loses 0.02 each frame until it
				// is under 0.7 × default, then it is cleared.
				if (comboCounter > 1)
				{
					comboText.SetCharacterSize(comboText.characterSize - 0.02f);
					comboTextShadow.SetCharacterSize(comboTextShadow.characterSize- 0.02f);
					if (comboText.characterSize < UIController.DEFAULT_FONT_SIZE * 0.7f)
					{
						comboText.Text = string.Empty;
						comboTextShadow.Text = string.Empty;
					}
				}
				break;
			case GameController.GameStatus.GAME_OVER:
				if (isPerfect)
				{
					comboText.Text = "Perfect!";
					comboText.characterSize = 4.5f;
					comboTextShadow.Text = "Perfect!";
					comboTextShadow.characterSize = 4.5f;
					comboText.gameObject.transform.localPosition = new Vector3 (1f, 4.5f, -6f);
					comboText.Anchor = SpriteText.Anchor_Pos.Middle_Right;
					comboTextShadow.Anchor = SpriteText.Anchor_Pos.Middle_Right;
					// Clearing the flag makes the banner set up only once; after that the shrink
					// below fades it.
					isPerfect = false;
				}
				
				if (!string.Empty.Equals(comboText.Text))
				{
					comboText.SetCharacterSize(comboText.characterSize - 0.02f);
					comboTextShadow.SetCharacterSize(comboTextShadow.characterSize- 0.02f);
					if (comboText.characterSize < UIController.DEFAULT_FONT_SIZE * 0.7f)
					{
						comboText.Text = string.Empty;
						comboTextShadow.Text = string.Empty;
					}	
				}
				break;
		}
	}
	
	public void increaseSpeed()
	{
		// At the top step the index stays, but the combo and the counters still grow.
		if (speedStepIndex < SPEED_STEPS.Length - 1)
		{
			increasedStep = true;
			speedStepIndex++;
		}
		
		comboCounter++;
		correctGestures++;
		totalGestures++;
		if (comboCounter > 1)
		{
			showComboText();
		}
	}
	
	public void decreaseSpeed()
	{
		if (speedStepIndex > 0)
		{
			// Clearing the flag ends any climb, so Update switches to draining speed.
			increasedStep = false;
			speedStepIndex--;
		}
		comboCounter = 0;
		totalGestures++;
		hideComboText();
		isPerfect = false;
	}
	
	public void hideComboText()
	{
		comboText.Text = string.Empty;
		comboTextShadow.Text = string.Empty;
	}
	
	public void showComboText()
	{
		comboText.Text = comboCounter + " combo";
		comboText.characterSize = UIController.DEFAULT_FONT_SIZE * 1.25f;
		comboTextShadow.Text = comboCounter + " combo";
		comboTextShadow.characterSize = UIController.DEFAULT_FONT_SIZE * 1.25f;
	}
	
	public void changeToRunningAnimation()
	{
		_packedSprite.PlayAnim("run");
		_packedSprite.GetCurAnim().loopCycles = -1;
		GameController.unityRef.soundManager.playRacePetRunning();
	}
	
	public void changeToStoppedAnimation()
	{
		_packedSprite.StopAnim();
		comboText.Text = string.Empty;
		comboTextShadow.Text = string.Empty;
		GameController.unityRef.soundManager.stopRacePetRunning();
	}

	public void stop()
	{
		speed = 0f;
		transform.Translate(new Vector3(0f, 0f, 0f));
		stopped = true;
	}
	
	public void reset()
	{
		transform.position = initialPosition;
		speed  = initialSpeed;
		stopped = false;
		increasedStep = false;
		comboCounter = 0;
		isPerfect = true;
		totalGestures = 0;
		correctGestures = 0;
	}
	
	public void pauseAnimation()
	{
		_packedSprite.PauseAnim();
	}
	
	public void unpauseAnimation()
	{
		_packedSprite.UnpauseAnim();
	}
	
	public void setStartBoost()
	{
		// Jumps straight to the top step's speed (25) with no acceleration phase.
		speedStepIndex = (SPEED_STEPS.Length - 1);
		speed = SPEED_STEPS[speedStepIndex];
	}
	
	public bool isPerfectRace()
	{
		// True only after the race has ended and no wrong gesture was reported.
		return (GameController.Status == GameController.GameStatus.GAME_OVER || GameController.Status == GameController.GameStatus.GAME_OVER_DELAY) && isPerfect;
	}
	
	public int getCorrectPercentage()
	{
		if (totalGestures == 0)
		{
			return 0;
		}
		// Rounds down, e.g. 7 correct of 9 gives 77.
		return Mathf.FloorToInt((float)correctGestures/totalGestures*100);
	}
}
