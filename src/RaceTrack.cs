/*
 * Holds the race's ground segments in order, tracks which one the rabbit is on and runs the start
 * countdown. Grounds are added with addGround, and setFirstGround must follow before any position
 * check. checkCurrentGroundChanged is then fed the rabbit's position, and advanceGround swaps
 * banners, plays a sound, notifies the input manager and reports the finish. initCountdown arms
 * the countdown that updateCountdown drives each frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class RaceTrack
{
	public GameController.Difficulty difficulty;
	
	private Ground _currentGround;
	public Ground CurrentGround {
		get {
			return _currentGround;
		}
	}
	
	private List<Ground> groundList = new List<Ground>();
	private int _currentGroundIndex;
	
	private bool lastCountdownPass = true;
	private SpriteText countdownText;
	private SpriteText countdownTextShadow;
	private float countdownTime;
	private int seconds;
	private bool hasInitCountDown;
	
	public void addGround( Ground ground )
	{
		groundList.Add( ground );
	}
	
	public void setFirstGround()
	{
		_currentGroundIndex = 0;
		_currentGround = groundList[ 0 ];
	}
	
	private void advanceGround()
	{
		GameController.unityRef.soundManager.playRaceNewTerrain();
		GameController.unityRef.inputManager.groundChange();
		_currentGround.setMoveGestureBannerOff();
		_currentGroundIndex++;
		// Past the last segment the finish is reported, and the current ground stays the last one.
		if(_currentGroundIndex <= groundList.Count - 1)
		{
			_currentGround = groundList[ _currentGroundIndex ];
		}
		else
		{
			GameController.rabbitInFinishLine();
		}
		_currentGround.setMoveGestureBannerOn();
		
		// The music starts fading on entering the second-to-last ground, for example index 3 of 5.
		if( _currentGroundIndex == groundList.Count - 2 )
		{
			GameController.unityRef.soundManager.startLoweringRaceMusicVolume();	
		}
	}
	
	public Ground lastGround()
	{
		return groundList[groundList.Count - 1];
	}
	
	public void checkCurrentGroundChanged( float rabbitPosition, float rabbitWidth )
	{
		// Crossing the last ground's x position is checked before the current segment's edge test.
		if( rabbitPosition > lastGround().transform.position.x )
		{
			advanceGround();
		}
		else if( rabbitPosition + rabbitWidth > _currentGround.transform.position.x + _currentGround.width)
		{
			// The rabbit's right edge, its position plus its width, has passed the current
			// ground's x plus its width.
			advanceGround();
		}
	}
	
	public bool checkCpuRabbitFinished( float rabbitPosition )
	{
		if( rabbitPosition > lastGround().transform.position.x )
		{
			return true;
		}
		
		return false;
	}
	
	public void destroy()
	{
		foreach( Ground g in groundList )
		{
			Object.Destroy(g.gameObject);
		}
	}
	
	public void initCountdown( GameObject countdownTextGo )
	{
		countdownTextGo.name = "CountdownText";
		
		countdownText = countdownTextGo.GetComponent<SpriteText>();
		countdownTextShadow = countdownTextGo.transform.FindChild( "ComboTextPrefabShadow" ).GetComponent<SpriteText>();
		
		countdownTime = Time.time;
		countdownText.Text = string.Empty;
		countdownTextShadow.Text = countdownText.Text;
		
		seconds = 1;
		lastCountdownPass = false;
		hasInitCountDown = true;
	}
	
	public void updateCountdown()
	{
		if( !hasInitCountDown )
		{
			return;
		}
		
		if( !lastCountdownPass )
		{
			// seconds starts at 1, so the text shows 3 at one second, 2 at two and 1 at three.
			// Reaching 4 ends the numbers.
			if( Time.time - countdownTime >= this.seconds )
			{
				countdownText.Text = string.Empty + ( 4 - seconds );
				countdownTextShadow.Text = countdownText.Text;
				countdownText.characterSize = 10f;
				countdownTextShadow.characterSize = 10f;
				seconds++;
				if( seconds == 4 )
				{
					lastCountdownPass = true;	
				}
			}
		}
		
		// Each number appears at size 10 and shrinks by 0.2 per frame. Once it is below
		// DEFAULT_FONT_SIZE the text is cleared and shrinking stops until the next number.
		if( countdownText.characterSize >= UIController.DEFAULT_FONT_SIZE )
		{
			countdownText.SetCharacterSize( countdownText.characterSize - 0.2f );
			countdownTextShadow.SetCharacterSize( countdownTextShadow.characterSize - 0.2f );
			
			if(countdownText.characterSize < UIController.DEFAULT_FONT_SIZE )
			{
				countdownText.Text = string.Empty;
				countdownTextShadow.Text = string.Empty;
			}
		}
	}
	
	public bool has50PercentWaterOrIce()
	{
		int counter = 0;
		foreach( Ground g in this.groundList )
		{
			if( g.type ==  Ground.GroundType.WATER || g.type ==  Ground.GroundType.ICE)
			{
				counter++;
			}
		}
		// This needs strictly more than half under integer division: 3 of 5 grounds, or 3 of 4.
		return counter > this.groundList.Count / 2;
	}
	
	public bool hasGrass()
	{
		foreach( Ground g in this.groundList )
		{
			if( g.type == Ground.GroundType.GRASS)
			{
				return true;
			}
		}
		
		return false;
	}
	
}
