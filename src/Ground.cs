/*
 * Holds one race-track segment's terrain type, the sequence of move gestures a player must perform
 * on it, and the banner sprites that show that sequence. GroundManager sets the type, calls
 * setupMoveGesture or setupTutorialMoveGesture to fill MoveGestures, then registers one banner
 * icon per gesture in the same order. Because of that order, banner index i shows MoveGestures[i].
 * A multiplayer server also appends its chosen gestures to the outgoing net message, while a
 * client copies them from the static netMoveGestures array.
 */
using UnityEngine;
using System.Collections.Generic;

public class Ground : MonoBehaviour {
	public GroundType type;
	private PackedSprite moveGestureBannerPackedSprite;
	/// <summary>
	/// Only the setup methods fill this, and nothing here clears it, so a second setup call appends
	/// a second sequence.
	/// </summary>
	private List<GameController.MoveGesture> _moveGestures = new List<GameController.MoveGesture> ();
	private List<PackedSprite> moveGestureBannerGesturePackedSpriteList = new List<PackedSprite>();
	public int width = GroundManager.SPRITE_SIZE * GroundManager.TILES_PER_GROUND;
	/// <summary>
	/// Shared by every Ground; on a client, setupMoveGesture copies slots 0 to 3 as the gesture
	/// stack.
	/// </summary>
	public static GameController.MoveGesture [] netMoveGestures =
		new GameController.MoveGesture[4];

	public List<GameController.MoveGesture> MoveGestures {
		get {
			return _moveGestures;
		}
	}

	public void setupMoveGesture() {
		List<GameController.MoveGesture> moveGestureStack;

		if (GameController.isMultiplayer && !GameController.isServer) {
			moveGestureStack = new List<GameController.MoveGesture> ();	
			for (int i = 0; i < 4; i++) {
				moveGestureStack.Add (netMoveGestures [i]);
			}
		} else {
			// Server and single player draw a fresh stack of four gestures, of which at most three
			// are used below.
			moveGestureStack = Utils.RandomEnumNoRepetitions<GameController.MoveGesture>(4);
		}

		// The server sends just the stack entries its own switch below reads: one for GRASS, two
		// for SAND, MUD and ICE, three for WATER. FINISH_LINE neither sends nor adds anything.
		if (GameController.isMultiplayer && GameController.isServer) {
			switch (type) {
				case Ground.GroundType.GRASS:
					PlayphoneManager.Instance.AppendNetMessage (moveGestureStack[0].ToString());
				break;
				
				case Ground.GroundType.SAND:
				case Ground.GroundType.MUD:
				case Ground.GroundType.ICE:
					PlayphoneManager.Instance.AppendNetMessage (moveGestureStack[0].ToString());
					PlayphoneManager.Instance.AppendNetMessage (moveGestureStack[1].ToString());
				break;
	
				case Ground.GroundType.WATER:
					PlayphoneManager.Instance.AppendNetMessage (moveGestureStack[0].ToString());
					PlayphoneManager.Instance.AppendNetMessage (moveGestureStack[1].ToString());
					PlayphoneManager.Instance.AppendNetMessage (moveGestureStack[2].ToString());
				break;
			}
		}

		// Example: a stack [A, B, C, D] gives GRASS A A A, SAND A B B, MUD A A B, ICE A A B B,
		// WATER A B B C.
		switch (type) {
			case Ground.GroundType.GRASS:
				MoveGestures.Add (moveGestureStack[0]);
				MoveGestures.Add (moveGestureStack[0]);
				MoveGestures.Add (moveGestureStack[0]);
			break;
		
			case Ground.GroundType.SAND:
				MoveGestures.Add (moveGestureStack[0]);
				MoveGestures.Add (moveGestureStack[1]);
				MoveGestures.Add (moveGestureStack[1]);
			break;

			case Ground.GroundType.MUD:
				MoveGestures.Add (moveGestureStack[0]);
				MoveGestures.Add (moveGestureStack[0]);
				MoveGestures.Add (moveGestureStack[1]);
			break;

			case Ground.GroundType.ICE:
				MoveGestures.Add (moveGestureStack[0]);
				MoveGestures.Add (moveGestureStack[0]);
				MoveGestures.Add (moveGestureStack[1]);
				MoveGestures.Add (moveGestureStack[1]);
			break;

			case Ground.GroundType.WATER:
				MoveGestures.Add (moveGestureStack[0]);
				MoveGestures.Add (moveGestureStack[1]);
				MoveGestures.Add (moveGestureStack[1]);
				MoveGestures.Add (moveGestureStack[2]);
			break;
		}
	}

	/// <summary>
	/// Fixed sequences without randomness or networking: count 0 gives DOWN three times, and any
	/// other count gives DOWN, RIGHT, TOUCH.
	/// </summary>
	public void setupTutorialMoveGesture(int count) {
		switch(count) {
		case 0:
			MoveGestures.Add (GameController.MoveGesture.DOWN);
			MoveGestures.Add (GameController.MoveGesture.DOWN);
			MoveGestures.Add (GameController.MoveGesture.DOWN);
			break;
		
		default:
			MoveGestures.Add (GameController.MoveGesture.DOWN);
			MoveGestures.Add (GameController.MoveGesture.RIGHT);
			MoveGestures.Add (GameController.MoveGesture.TOUCH);
			break;
		}
		
	}

	public void changeType(GroundType tType) {
		type = tType;
	}
		
	public void setMoveGestureBannerPackedSprite(PackedSprite ps) {
		moveGestureBannerPackedSprite = ps;
	}

	public void addMoveGestureBannerGesturePackedSprite(PackedSprite ps) {
		this.moveGestureBannerGesturePackedSpriteList.Add (ps);
	}

	public void setMoveGestureBannerOn(){
		if (moveGestureBannerPackedSprite != null) {
			moveGestureBannerPackedSprite.PlayAnim (0);
		}
	}

	public void setMoveGestureBannerOff(){
		if (moveGestureBannerPackedSprite != null) {
			moveGestureBannerPackedSprite.StopAnim ();
		}
	}

	/// <summary>
	/// An index beyond the registered icons throws ArgumentOutOfRangeException.
	/// </summary>
	public void displayCorrectGestureOnBanner(int bannerGestureIndex) {
		moveGestureBannerGesturePackedSpriteList[bannerGestureIndex].PlayAnim("Green");
	}

	public void displayWrongGestureOnBanner(int bannerGestureIndex) {
		moveGestureBannerGesturePackedSpriteList[bannerGestureIndex].PlayAnim("Red");
	}

	void Start () {
	
	}
	
	void Update () {

	}

	public enum GroundType
	{
		GRASS,
		SAND,
		WATER,
		MUD,
		ICE,
		FINISH_LINE
	}
}
