/*
 * Runs the first-play tutorial as a timed sequence of steps over the race scene. Update waits
 * timeToNextStep seconds, then performs the step for the current status. Each step shows an arrow
 * or finger, queues its animation on that object's MoveObject, advances the status and sets the
 * delay before the next step. Finger steps end in a HIDE carrying a gesture, which is handed to
 * the input manager's computeGesture. The sequence ends in exitTutorial, which sets the FirstPlay
 * preference and loads the race level.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour
{
	public enum TutorialStatusTypes
	{
		YOU_PET, DO_GESTURES,
		GESTURES_1, GESTURES_2, GESTURES_3,
		CHANGE_GROUND_1, MINMAP, WAIT_GROUND_1,
		GESTURES_4, GESTURES_5, GESTURES_6,
		CHANGE_GROUND_2, WAIT_GROUND_2,
		GESTURES_7, GESTURES_8, GESTURES_9,
		FINISHED, OFF, DISABLED
	}
	
	/// <summary>
	/// Most steps advance with ++, so the order of these enum values is the tutorial's order. Being
	/// static, the status defaults to YOU_PET, the first value, before startTutorial runs.
	/// </summary>
	private static TutorialStatusTypes _tutorialStatus;
	public static TutorialStatusTypes TutorialStatus {
		get {
			return _tutorialStatus;
		}
	}
	
	static float timeToNextStep = 3f;
	static float myTimer;
	
	GameObject arrow;
	GameObject arrowGestures;
	GameObject arrowWait;
	GameObject arrowMinimap;
	GameObject finger;
	GameObject finishedText;
	
	public void startTutorial()
	{
		_tutorialStatus = TutorialStatusTypes.YOU_PET;
		// Setting the timer equal to the interval makes the first step due on the next Update.
		myTimer = timeToNextStep;
	}
	
	public void disableTutorial()
	{
		_tutorialStatus = TutorialStatusTypes.DISABLED;
		this.gameObject.SetActiveRecursively( false );
	}
	
	void Start ()
	{
		myTimer = 0f;
		this.arrow = this.gameObject.transform.FindChild( "TutorialArrow" ).gameObject;
		
		this.arrowGestures = this.gameObject.transform.FindChild( "TutorialGesturesArrow" ).gameObject;
		this.arrowWait = this.gameObject.transform.FindChild( "TutorialWaitArrow" ).gameObject;
		this.arrowMinimap = this.gameObject.transform.FindChild( "TutorialMinimapArrow" ).gameObject;
		
		this.finger = this.gameObject.transform.FindChild( "TutorialFinger" ).gameObject;
		this.finishedText = this.gameObject.transform.FindChild( "TutorialFinishedText" ).gameObject;
	}
	
	void Update ()
	{
		// Statuses without a case, such as DISABLED, just let the timer run.
		myTimer += Time.deltaTime;
		
		if( myTimer >= timeToNextStep )
		{
			myTimer = 0f;
			switch( _tutorialStatus )
			{
				case TutorialStatusTypes.YOU_PET:
					this.executeYouPetStep();
					break;
				case TutorialStatusTypes.DO_GESTURES:
					this.executeDoGesturesStep();
					break;
				case TutorialStatusTypes.GESTURES_1:
					this.executeGestureDown();
					break;
				case TutorialStatusTypes.GESTURES_2:
					this.executeGestureDown();
					break;
				case TutorialStatusTypes.GESTURES_3:
					this.executeGestureDown();
					// Overrides the 0.5 s delay set in executeGestureDown.
					timeToNextStep = 0.7f;
					break;
				case TutorialStatusTypes.CHANGE_GROUND_1:
					GameController.pauseGameplay();
					// The time scale is set back to 1 after pausing, so deltaTime keeps advancing
					// this timer and the arrow's MoveObject while gameplay is held.
					Time.timeScale = 1f;
					GameController.unityRef.soundManager.unpauseSounds();
					this.executeChangeGround();
					break;
				case TutorialStatusTypes.MINMAP:
					this.executeMinimapStep();
					break;
				case TutorialStatusTypes.WAIT_GROUND_1:
					// After the minimap hint, gameplay resumes and the next finger step comes 0.7
					// s later.
					GameController.resumeGameplay();
					timeToNextStep = 0.7f;
					_tutorialStatus++;
					break;
				case TutorialStatusTypes.GESTURES_4:
					this.executeGestureDown();
					break;
				case TutorialStatusTypes.GESTURES_5:
					this.executeGestureRight();
					break;
				case TutorialStatusTypes.GESTURES_6:
					this.executeGestureTap();
					// Replaces the increment inside executeGestureTap, going straight from
					// GESTURES_6 to GESTURES_7.
					_tutorialStatus = TutorialStatusTypes.GESTURES_7;
					break;
				case TutorialStatusTypes.GESTURES_7:
					this.executeGestureDown();
					break;
				case TutorialStatusTypes.GESTURES_8:
					this.executeGestureRight();
					break;
				case TutorialStatusTypes.GESTURES_9:
					this.executeGestureTap();
					timeToNextStep = 1.5f;
					// This likewise replaces the tap's increment and its 0.4 s delay.
					_tutorialStatus = TutorialStatusTypes.FINISHED;
					break;
				case TutorialStatusTypes.FINISHED:
					// Freezes gameplay again and shows the finished text; the exit follows 1.5 s
					// later.
					GameController.pauseGameplay();
					Time.timeScale = 1f;
					GameController.unityRef.soundManager.unpauseSounds();
					this.finishedText.SetActiveRecursively( true );
					timeToNextStep = 1.5f;
					_tutorialStatus = TutorialStatusTypes.OFF;
					break;
				case TutorialStatusTypes.OFF:
					this.exitTutorial();
					break;
			}
		}
	}
	
	/// <summary>
	/// Shows only the main arrow, wiggles it left, right and left for 0.65 s each, then hides it.
	/// The 2 s delay covers the roughly 1.95 s of movement.
	/// </summary>
	private void executeYouPetStep()
	{
		this.arrow.SetActiveRecursively( true );
		this.arrowGestures.SetActiveRecursively( false );
		this.arrowWait.SetActiveRecursively( false );
		this.arrowMinimap.SetActiveRecursively( false );
		this.finger.SetActiveRecursively( false );
		this.finishedText.SetActiveRecursively( false );

		
		MoveObject mo = this.arrow.GetComponent<MoveObject>();
		mo.addMove( MoveObject.Move.LEFT, 0.65f);
		mo.addMove( MoveObject.Move.RIGHT, 0.65f);
		mo.addMove( MoveObject.Move.LEFT, 0.65f);
		mo.hide();
		mo.startMovement();
		
		_tutorialStatus++;
		timeToNextStep = 2.0f;
	}
	
	private void executeDoGesturesStep()
	{
		this.arrowGestures.SetActiveRecursively( true );
		MoveObject mo = this.arrowGestures.GetComponent<MoveObject>();
		mo.addMove( MoveObject.Move.UP, 0.65f);
		mo.addMove( MoveObject.Move.DOWN, 0.65f);
		mo.addMove( MoveObject.Move.UP, 0.65f);
		mo.hide();
		mo.startMovement();
		
		_tutorialStatus++;
		timeToNextStep = 2.5f;
	}
	
	private void executeGestureDown()
	{
		this.finger.SetActiveRecursively( true );

		float totalFingerScalex = 1.2f;
		float totalFingerScaley = 1.2f;

		// Scale and position are set again each time, because IN and OUT change the scale per
		// frame and earlier moves left the finger elsewhere.
		this.finger.transform.localScale = new Vector3( totalFingerScalex, totalFingerScaley , 1f );
		
		this.finger.transform.position = new Vector3( GameController.unityRef.mainCamera.transform.position.x + 15f, 0f, 0f );
		
		MoveObject mo = this.finger.GetComponent<MoveObject>();
		// 1.2/40 is 0.03 of scale per frame for 0.05 s, about three frames at 60 fps. The slide is
		// 0.3 per frame for 0.2 s.
		mo.addMove( MoveObject.Move.IN, 0.05f, totalFingerScalex/40);
		mo.addMove( MoveObject.Move.DOWN, 0.2f, totalFingerScalex/4);
		mo.addMove( MoveObject.Move.OUT, 0.05f, totalFingerScalex/40);
		// When the finger hides, DOWN is passed to the input manager's computeGesture.
		mo.hide( GameController.MoveGesture.DOWN );
		mo.startMovement();

		
		_tutorialStatus++;
		timeToNextStep = 0.5f;
	}
	
	private void executeGestureRight()
	{

		this.finger.SetActiveRecursively( true );

		float totalFingerScalex = 1.2f;
		float totalFingerScaley = 1.2f;
		
		this.finger.transform.localScale = new Vector3( totalFingerScalex, totalFingerScaley , 1f );
		// Starts at the camera's x, unlike the down and tap gestures, which start 15 units to the
		// right.
		this.finger.transform.position = new Vector3( GameController.unityRef.mainCamera.transform.position.x, 0f, 0f );
		
		MoveObject mo = this.finger.GetComponent<MoveObject>();
		mo.addMove( MoveObject.Move.IN, 0.05f, totalFingerScalex/40);
		// Slides 1.2/2.4, that is 0.5, per frame for 0.3 s.
		mo.addMove( MoveObject.Move.RIGHT, 0.3f, totalFingerScalex/2.4f);
		mo.addMove( MoveObject.Move.OUT, 0.05f, totalFingerScalex/40);
		mo.hide( GameController.MoveGesture.RIGHT );
		mo.startMovement();
		
		
		_tutorialStatus++;
		timeToNextStep = 0.5f;
	}
	
	private void executeChangeGround()
	{
		this.arrowWait.SetActiveRecursively( true );
		MoveObject mo = this.arrowWait.GetComponent<MoveObject>();
		mo.addMove( MoveObject.Move.UP, 0.5f);
		mo.addMove( MoveObject.Move.DOWN, 0.5f);
		mo.addMove( MoveObject.Move.UP, 0.5f);
		mo.hide();
		mo.startMovement();
		
		_tutorialStatus++;
		// 1.5 s matches the three 0.5 s moves.
		timeToNextStep = 1.5f;
	}
	
	private void executeGestureTap()
	{
		this.finger.SetActiveRecursively( true );
		
		float totalFingerScalex = 1.2f;
		float totalFingerScaley = 1.2f;
		
		this.finger.transform.localScale = new Vector3( totalFingerScalex, totalFingerScaley , 1f );
		this.finger.transform.position = new Vector3( GameController.unityRef.mainCamera.transform.position.x + 15f, 0f, 0f );
		
		MoveObject mo = this.finger.GetComponent<MoveObject>();
		// A tap is a shrink then a grow, 0.15 s each, ending with a TOUCH gesture.
		mo.addMove( MoveObject.Move.IN, 0.15f, totalFingerScalex/40);
		mo.addMove( MoveObject.Move.OUT, 0.15f, totalFingerScalex/40);
		mo.hide( GameController.MoveGesture.TOUCH );
		mo.startMovement();
		
		
		_tutorialStatus++;
		timeToNextStep = 0.4f;
	}
	
	private void executeMinimapStep()
	{
		this.arrowMinimap.SetActiveRecursively( true );
		MoveObject mo = this.arrowMinimap.GetComponent<MoveObject>();
		mo.addMove( MoveObject.Move.UP, 0.5f);
		mo.addMove( MoveObject.Move.DOWN, 0.5f);
		mo.addMove( MoveObject.Move.UP, 0.5f);
		mo.hide();
		mo.startMovement();
		
		_tutorialStatus++;
		timeToNextStep = 1.5f;
	}
	
	public void exitTutorial()
	{
		// Marks the tutorial as played whether it finished or was skipped.
		PlayerPrefs.SetInt("FirstPlay", 1);
		// Only a run that reached OFF is logged as ended. Any other run is logged as skipped, with
		// the status number it reached.
		if( _tutorialStatus == TutorialStatusTypes.OFF )
		{
			GoogleAnalyticsFacade.trackEvent( GoogleAnalyticsCategory.tutorial, GoogleAnalyticsActions.end, "Finished_Tutorial", (int) _tutorialStatus );	
		}
		else
		{
			GoogleAnalyticsFacade.trackEvent( GoogleAnalyticsCategory.tutorial, GoogleAnalyticsActions.skip, "Finished_Tutorial", (int) _tutorialStatus );
		}
		Application.LoadLevel( "race" );
	}
}
