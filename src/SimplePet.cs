/*
 * Drives a computer-controlled pet along the race while the game is RACING. increaseSpeed and
 * decreaseSpeed move an index through SPEED_STEPS. Update accelerates toward a raised step, or
 * otherwise decelerates by the current ground's gesture count. It moves and animates the sprite at
 * speed times both multipliers. When the race track reports the pet past the last ground, the pet
 * stops and asks GameController to finish the game.
 */
using UnityEngine;

public class SimplePet : MonoBehaviour
{
	public float speedMultiplier;
	
	private float difficultyMultiplier;
	private float speed;
	private int speedStepIndex;
	private float acc;
	private float force;
	private PackedSprite _packedSprite;
	private bool increasedStep;
	private bool stopped;
	private Vector3 initialPosition;
	private float initialSpeed;
	
	public readonly float[] SPEED_STEPS = {8f, 12f, 16f, 20f, 25f};
	private string skinId;
	public string SkinId {
		get {
			return this.skinId;
		}
	
		set {
			this.skinId = value;
		}
	}

	void Start ()
	{
		initialPosition = transform.position;
		// reset returns the pet to this speed and position.
		initialSpeed = speed;
		stopped = false;

		_packedSprite = GetComponent<PackedSprite>();
		
		if( difficultyMultiplier == 0 )
		{
			this.setDifficultyMultiplier(Constants.EasyMultiplier);
		}
		
	}
	
	public void setDifficultyMultiplier( float diffi)
	{
		this.difficultyMultiplier = diffi;
		// Pulls the multiplier a fifth of the way toward 1: 0.5 becomes 0.6 and 1.5 becomes 1.4.
		this.difficultyMultiplier += ( 1 - difficultyMultiplier) / 5;
		
	}
	
	void Update()
	{
		switch(GameController.Status)
		{
			case GameController.GameStatus.RACING:
				
				if( stopped )
				{
					return;
				}
				
				float dt = Time.deltaTime;
				
				if( increasedStep && speed < SPEED_STEPS[ speedStepIndex ] )
				{
					this.acc = 20;
					this.speed += acc * dt;
					
					if( speed >= SPEED_STEPS[ speedStepIndex ] )
					{
						speed = SPEED_STEPS[ speedStepIndex ];
						increasedStep = false;
					}
				}
				else
				{
					// More move gestures on the ground mean faster slowing: 11 gestures give -10
					// per second squared.
					this.acc = - ( GameController.RaceTrack.CurrentGround.MoveGestures.Count / 1.1f );
					
					this.speed += acc * dt;
					
					if( speedStepIndex > 0 )
					{
						// The step index drops once speed falls under the next lower step's value.
						if( speed < SPEED_STEPS[ speedStepIndex-1 ] )
						{
							speedStepIndex--;
						}
					}
					else
					{
						// At the lowest step the speed is held at 8.
						this.speed = SPEED_STEPS[ 0 ];
					}
					
				}
				
				// With speed 12, speedMultiplier 1 and difficulty 0.6, the sprite animates at 7.2
				// frames per second and moves 7.2 units per second.
				float pFrameRate = speed * speedMultiplier * difficultyMultiplier;
				_packedSprite.SetFramerate( pFrameRate );
				transform.Translate( Vector3.right * dt * pFrameRate);
				
				if(GameController.RaceTrack.checkCpuRabbitFinished(transform.position.x))
				{
					// Setting stopped keeps the finish check from repeating in later frames.
					this.stopped = true;
					_packedSprite.StopAnim();
					GameController.tryToFinishGame();
				}
				break;
			case GameController.GameStatus.GAME_OVER:
				break;
		}
	}
	
	public void increaseSpeed()
	{
		if( speedStepIndex < SPEED_STEPS.Length - 1)
		{
			increasedStep = true;
			speedStepIndex++;
		}
	}
	
	public void decreaseSpeed()
	{
		if( speedStepIndex > 0)
		{
			increasedStep = false;
			speedStepIndex--;
		}
	}
	
	public void changeToRunningAnimation()
	{
		_packedSprite.PlayAnim ("run");
		_packedSprite.GetCurAnim().loopCycles = -1;
		
		GameController.unityRef.soundManager.playRacePetRunning();
	}
	
	public void changeToStoppedAnimation()
	{
		_packedSprite.StopAnim ();
		GameController.unityRef.soundManager.stopRacePetRunning();
	}
	
	public void reset()
	{
		this.transform.position = initialPosition;
		this.speed = initialSpeed;
		this.stopped = false;
		this.increasedStep = false;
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
		// Jumps straight to the top step, 25, with no acceleration.
		speedStepIndex = SPEED_STEPS.Length - 1;
		speed = SPEED_STEPS[ speedStepIndex ];
	}
}
