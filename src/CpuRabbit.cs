/*
 * Drives one computer-controlled pet. Its base speed is redrawn at random from a range every five
 * seconds. Each frame it is adjusted toward the player's pet and scaled by the stored difficulty
 * multiplier. When the track reports the pet past the finish, it registers with GameController
 * once and stops animating. The range is also scaled by how the player placed in the last race.
 */
using UnityEngine;
using System;

public class CpuRabbit : MonoBehaviour, IComparable<CpuRabbit> {
	private bool finished;
	
	private float speed;
	private float minSpeed;
	private float maxSpeed;
	private Vector3 initialPosition;
	
	private System.Random _r = new System.Random();
	
	private PackedSprite _packedSprite;
	
	private UVAnimation idle;
	private UVAnimation run;
	
	private float lastSpeedChangeTime;
	private float difficultyMultiplier = 1.0f;
	
	private void Start () 
	{
		_packedSprite = GetComponent<PackedSprite>();
		initialPosition = transform.position;
		finished = false;
		// The stored multiplier scales every frame's speed. If none was stored, GetFloat returns
		// 0.
		difficultyMultiplier = PlayerPrefs.GetFloat(Constants.DifficultyMultiplier);
		
	}
	
	private void Update () 
	{	
		if (GameController.Status == GameController.GameStatus.RACING && 
			!finished)
		{			
			// Half the gap to the player's pet: positive when this pet is behind, negative when it
			// is ahead.
			float difference = (GameController.unityRef.rabbit.transform.position.x - transform.position.x) / 2;
			
			if (Time.time - lastSpeedChangeTime > 5)
				changeSpeed();
			
			// Example: speed 10 with the player 20 units ahead gives difference 10, so (16 + 2) *
			// 0.9 = 16.2 on medium. A pet ahead of the player gets a negative difference and
			// slows.
			float pointSpeed = (speed * 1.6f + difference * 0.2f) * difficultyMultiplier;
				
			_packedSprite.SetFramerate(pointSpeed);
		    transform.Translate(Vector3.right * (Time.deltaTime * pointSpeed));
			
			if (GameController.RaceTrack.checkCpuRabbitFinished(transform.position.x)) {
				// The flag stops movement and keeps addFinishLineRabbit from being called again on
				// later frames.
				finished = true;
				GameController.addFinishLineRabbit(this);
				_packedSprite.StopAnim();
			}
		}
	}
	
	/// <summary>
	/// Called right after AddComponent, before Start runs. This works because it uses only the
	/// field-initialized random generator and Time.time.
	/// </summary>
	public void setSpeed(float min, float max)
	{
		this.minSpeed = min;
		this.maxSpeed = max;
		
		switch (PlayerPrefs.GetInt(Constants.LastRacePlacing)) {
		case 1:
			this.minSpeed = this.minSpeed * 1.05f;
			this.maxSpeed = this.maxSpeed * 1.05f;
			this.speed = this.speed * 1.05f;
			break;
		case 2:
			break;
		case 3:
			this.minSpeed = this.minSpeed * 0.97f;
			this.maxSpeed = this.maxSpeed * 0.97f;
			this.speed = this.speed * 0.97f;
			break;
		case 4:
			this.minSpeed = this.minSpeed * 0.95f;
			this.maxSpeed = this.maxSpeed * 0.95f;
			this.speed = this.speed * 0.95f;
			break;
		}
		
		changeSpeed();
	}
	
	private void changeSpeed()
	{
		lastSpeedChangeTime = Time.time;
		// Uniform draw in [minSpeed, maxSpeed).
		speed = (float)_r.NextDouble() * (maxSpeed - minSpeed) + minSpeed;
	}
	
	public void changeToRunningAnimation()
	{
		_packedSprite.PlayAnim("run");
		_packedSprite.GetCurAnim().loopCycles = -1;
	}
	
	/// <summary>
	/// Returns -1 when this pet is further right, 1 when it is behind and 0 when level, so the sort
	/// in finishGame puts the leading pet first.
	/// </summary>
	public int CompareTo(CpuRabbit r)
	{
		if (this.transform.position.x > r.transform.position.x)
			return -1;
		else if (this.transform.position.x < r.transform.position.x)
			return 1;
		else
			return 0;
	}
	
	public void reset()
	{
		// Puts the pet back at its spawn point. Only speed gets the placing factor here, not the
		// range, so the next changeSpeed draws from the range again.
		transform.position = initialPosition;
		finished = false;
		
		switch (PlayerPrefs.GetInt(Constants.LastRacePlacing)) {
		case 1:
			this.speed = this.speed * 1.05f;
			break;
		case 2:
			break;
		case 3:
			this.speed = this.speed * 0.97f;
			break;
		case 4:
			this.speed = this.speed * 0.95f;
			break;
		}
	}
	
	public void pauseAnimation()
	{
		_packedSprite.PauseAnim();
	}
	
	public void unpauseAnimation()
	{
		_packedSprite.UnpauseAnim();
	}
}
