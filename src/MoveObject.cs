/*
 * Plays a queue of simple moves on its GameObject, one at a time: shifting left, right, up or
 * down, shrinking or growing the x and y scale, or hiding the object. Callers queue moves with
 * addMove or hide and then call startMovement. Each Update applies the head move's amount once,
 * adds the frame time to its timer and drops it when its duration is reached, stopping when the
 * queue is empty. A HIDE move can carry a gesture, which is handed to the input manager as the
 * object disappears.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoveObject : MonoBehaviour
{
	public enum Move{
		LEFT,
		DOWN,
		RIGHT,
		UP,
		IN,
		OUT,
		HIDE
	}
	
	/// <summary>
	/// Three parallel lists: index 0 of each holds the running move, its duration in seconds and
	/// its per-frame amount. They are appended and removed together.
	/// </summary>
	private List<Move> moveList = new List<Move>();
	private List<float> moveTimeList = new List<float>();
	private List<float> moveAmountList = new List<float>();
	private bool running;
	private float myTimer = 0f;
	private GameController.MoveGesture userGesture;
	
	public void hide( GameController.MoveGesture g )
	{
		this.addMove( Move.HIDE, 0f, 0f );
		this.userGesture = g;
	}
	
	public void hide()
	{
		this.addMove( Move.HIDE, 0f, 0f );
	}
	
	public void addMove( Move m, float time )
	{
		addMove( m, time, 0.05f );
	}
	
	public void addMove( Move m, float time, float amount )
	{
		moveList.Add( m );
		moveTimeList.Add( time );
		moveAmountList.Add( amount );
	}
	
	/// <summary>
	/// Update reads index 0 while running, so at least one move must be queued first.
	/// </summary>
	public void startMovement()
	{
		running = true;	
	}
	
	void Start ()
	{
		this.restart();
	}
	
	private void restart()
	{
		myTimer = 0;
		running = false;
		this.userGesture = GameController.MoveGesture.NEUTRAL;
	}
	
	void Update ()
	{
		if(running)
		{
		
			// Amounts are applied once per frame and are not scaled by deltaTime, so distance
			// depends on frame rate. LEFT at the default 0.05 for 0.65 s runs about 39 frames at
			// 60 fps, moving about 1.95 units.
			switch(moveList[0])
			{
				case Move.LEFT:
					this.gameObject.transform.position = new Vector3(
																	this.gameObject.transform.position.x - moveAmountList[0],
																	this.gameObject.transform.position.y,
																	this.gameObject.transform.position.z);
					break;
				case Move.DOWN:
					this.gameObject.transform.position = new Vector3(
																	this.gameObject.transform.position.x,
																	this.gameObject.transform.position.y - moveAmountList[0],
																	this.gameObject.transform.position.z);
					break;
				case Move.RIGHT:
					this.gameObject.transform.position = new Vector3(
																	this.gameObject.transform.position.x + moveAmountList[0],
																	this.gameObject.transform.position.y,
																	this.gameObject.transform.position.z);
					break;
				case Move.UP:
					this.gameObject.transform.position = new Vector3(
																	this.gameObject.transform.position.x,
																	this.gameObject.transform.position.y + moveAmountList[0],
																	this.gameObject.transform.position.z);
					break;
				case Move.IN:
					this.gameObject.transform.localScale = new Vector3(
																	this.gameObject.transform.localScale.x - moveAmountList[0],
																	this.gameObject.transform.localScale.y - moveAmountList[0],
																	this.gameObject.transform.localScale.z );
					break;
				case Move.OUT:
					this.gameObject.transform.localScale = new Vector3(
																	this.gameObject.transform.localScale.x + moveAmountList[0],
																	this.gameObject.transform.localScale.y + moveAmountList[0],
																	this.gameObject.transform.localScale.z );
					break;
				case Move.HIDE:
				
					this.gameObject.SetActiveRecursively( false );
					// Only gestures ordered after NEUTRAL in the enum are forwarded, and the field
					// is cleared so the gesture fires once.
					if( this.userGesture > GameController.MoveGesture.NEUTRAL )
					{
						GameController.unityRef.inputManager.computeGesture( this.userGesture );
						this.userGesture = GameController.MoveGesture.NEUTRAL;
					}
					break;
				
			}
		
			// A move lasting zero seconds, as each HIDE queued here does, is removed after a
			// single frame.
			myTimer+= Time.deltaTime;
			if( myTimer >= moveTimeList[0])
			{
				myTimer = 0f;
				moveList.RemoveAt( 0 );
				moveTimeList.RemoveAt( 0 );
				moveAmountList.RemoveAt( 0 );
				
				if( moveList.Count == 0 )
				{
					running = false;
				}
			}
		}
	}
}
