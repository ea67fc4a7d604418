/*
 * Displays race time in a sprite text anchored at the camera view's top-right corner. init must
 * run first, to find the text and call reset. Update then counts only while the game is RACING and
 * stop has not been called.
 */
using UnityEngine;

public class RaceClock : MonoBehaviour
{
	private PackedSprite _packedSprite;
	private SpriteText timerSpriteText;
	
	private float startTime;
	private bool setStartTime;
	private bool isRunning;
	
	private float elapsedTime;
	
	void Start ()
	{
	}
	
	void Update ()
	{
		if( GameController.Status == GameController.GameStatus.RACING &&
			isRunning)
		{
			// The start time is taken on the first racing frame after reset, not at the moment
			// reset is called.
			if(setStartTime)
			{
				startTime = Time.time;
				setStartTime = false;
			}
			elapsedTime = Time.time - startTime;
			// Whole seconds, then hundredths: 7.345 s yields 7 and 34, each passed through
			// addZeroIfLessThanTen.
			timerSpriteText.Text = Utils.addZeroIfLessThanTen(Mathf.FloorToInt(elapsedTime)) + "'" +
									 Utils.addZeroIfLessThanTen(Mathf.FloorToInt(elapsedTime * 100) % 100) + "''";
		}
	}
	
	public float getElapsedTime()
	{
		return elapsedTime;
	}
	
	public void stop()
	{
		isRunning = false;
	}
	
	public void init()
	{
		_packedSprite = GetComponent<PackedSprite>();
		timerSpriteText = GameObject.Find("RaceClockTime").GetComponent<SpriteText>();
		transform.position = new Vector3( GameController.unityRef.mainCamera.transform.position.x + ( GameController.unityRef.mainCamera.ScreenWidth / 2),
											GameController.unityRef.mainCamera.transform.position.y + ( GameController.unityRef.mainCamera.ScreenHeight / 2), 1f);
		reset();
	}
	
	public void reset()
	{
		timerSpriteText.Text = "00'00''";
		setStartTime = true;
		isRunning = true;
	}
	
	public float getWidth()
	{
		return _packedSprite.width;
	}
}
