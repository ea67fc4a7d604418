/*
 * Builds a race track as a row of Ground segments: a starting line, terrain grounds chosen from
 * difficulty data, and a finish line after the last ground. init must run first, because
 * setupGround picks tile prefabs from the per-type lists it fills. loadRaceTrack turns stored
 * preferences into a difficulty level. createGrounds then lays grounds left to right, and on a
 * multiplayer server it streams each ground's type and gestures as net messages, while a client
 * builds each ground from received data. The start and finish x positions stay in static fields
 * for other code to read.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GroundManager : MonoBehaviour {

	/// <summary>
	/// SPRITE_SIZE * TILES_PER_GROUND = 30 is the width of each terrain ground, tile and banner
	/// sprite, and so the spacing used in createGrounds.
	/// </summary>
	public static readonly int SPRITE_SIZE = 5; // in units, try not to modify
	public static readonly int TILES_PER_GROUND = 6; // how many tiles per ground there are
	public static readonly int BASE_MIN_RACE_TRACK_LENGTH = 12;
	public static readonly int BASE_MAX_RACE_TRACK_LENGTH = 20;
	/// <summary>
	/// The easy pool has one entry, so RandomGroundTypeEasy always returns GRASS.
	/// </summary>
	private static Ground.GroundType[] groundTypeValues = { Ground.GroundType.GRASS, Ground.GroundType.MUD, Ground.GroundType.SAND, Ground.GroundType.ICE, Ground.GroundType.WATER };
	private static Ground.GroundType[] groundTypeHardValues = { Ground.GroundType.ICE, Ground.GroundType.WATER };
	private static Ground.GroundType[] groundTypeMediumValues = { Ground.GroundType.MUD, Ground.GroundType.SAND };
	private static Ground.GroundType[] groundTypeEasyValues = { Ground.GroundType.GRASS}; 

	/// <summary>
	/// Set by createStartingLine and createFinishLine, so they describe the most recently built
	/// track.
	/// </summary>
	private static float startingPosition;
	private static float finishPosition;

	private static Dictionary<Ground.GroundType, List<Ground>> groundDictionary = new Dictionary<Ground.GroundType, List<Ground>>();
	private static Dictionary<Ground.GroundType, List<GameObject>> groundSpriteDictionary = new Dictionary<Ground.GroundType, List<GameObject>>();
	public static Ground.GroundType netGroundType = Ground.GroundType.GRASS;

	/// <summary>
	/// Assigns fresh lists, so a repeated call replaces the four prefab variants per type instead
	/// of duplicating them. FINISH_LINE gets no entry, and looking it up in setupGround throws
	/// KeyNotFoundException.
	/// </summary>
	public static void init() { //aca inicializo ts las varibales que tengo que inicializar
		groundDictionary[Ground.GroundType.GRASS] = new List<Ground>();
		groundDictionary[Ground.GroundType.ICE] = new List<Ground>();
		groundDictionary[Ground.GroundType.MUD] = new List<Ground>();
		groundDictionary[Ground.GroundType.SAND] = new List<Ground>();
		groundDictionary[Ground.GroundType.WATER] = new List<Ground>();

		groundSpriteDictionary[Ground.GroundType.GRASS] = new List<GameObject>();
		groundSpriteDictionary[Ground.GroundType.ICE] = new List<GameObject>();
		groundSpriteDictionary[Ground.GroundType.MUD] = new List<GameObject>();
		groundSpriteDictionary[Ground.GroundType.SAND] = new List<GameObject>();
		groundSpriteDictionary[Ground.GroundType.WATER] = new List<GameObject>();

		groundSpriteDictionary[Ground.GroundType.GRASS].Add (GameController.unityRef.groundGrass1Prefab);
		groundSpriteDictionary[Ground.GroundType.GRASS].Add (GameController.unityRef.groundGrass2Prefab);
		groundSpriteDictionary[Ground.GroundType.GRASS].Add (GameController.unityRef.groundGrass3Prefab);
		groundSpriteDictionary[Ground.GroundType.GRASS].Add (GameController.unityRef.groundGrass4Prefab);

		groundSpriteDictionary[Ground.GroundType.ICE].Add (GameController.unityRef.groundIce1Prefab);
		groundSpriteDictionary[Ground.GroundType.ICE].Add (GameController.unityRef.groundIce2Prefab);
		groundSpriteDictionary[Ground.GroundType.ICE].Add (GameController.unityRef.groundIce3Prefab);
		groundSpriteDictionary[Ground.GroundType.ICE].Add (GameController.unityRef.groundIce4Prefab);

		groundSpriteDictionary[Ground.GroundType.MUD].Add (GameController.unityRef.groundMud1Prefab);
		groundSpriteDictionary[Ground.GroundType.MUD].Add (GameController.unityRef.groundMud2Prefab);
		groundSpriteDictionary[Ground.GroundType.MUD].Add (GameController.unityRef.groundMud3Prefab);
		groundSpriteDictionary[Ground.GroundType.MUD].Add (GameController.unityRef.groundMud4Prefab);

		groundSpriteDictionary[Ground.GroundType.SAND].Add (GameController.unityRef.groundSand1Prefab);
		groundSpriteDictionary[Ground.GroundType.SAND].Add (GameController.unityRef.groundSand2Prefab);
		groundSpriteDictionary[Ground.GroundType.SAND].Add (GameController.unityRef.groundSand3Prefab);
		groundSpriteDictionary[Ground.GroundType.SAND].Add (GameController.unityRef.groundSand4Prefab);

		groundSpriteDictionary[Ground.GroundType.WATER].Add (GameController.unityRef.groundWater1Prefab);
		groundSpriteDictionary[Ground.GroundType.WATER].Add (GameController.unityRef.groundWater2Prefab);
		groundSpriteDictionary[Ground.GroundType.WATER].Add (GameController.unityRef.groundWater3Prefab);
		groundSpriteDictionary[Ground.GroundType.WATER].Add (GameController.unityRef.groundWater4Prefab);
	}

	/// <summary>
	/// Everything is positioned while the new parent is still at the origin, so world and local
	/// coordinates coincide and the caller moves the whole group by moving the returned ground.
	/// </summary>
	public static Ground setupGround(Ground.GroundType type) {
		int i;
		PackedSprite current;
		GameObject gameObjectParent = new GameObject("tilesParent");
		Ground ground = (Ground) gameObjectParent.AddComponent ("Ground");
		ground.changeType (type);

		// Four randomly chosen tiles, each 30 by 5, stack upward at y = 0, 5, 10, 15 and x = 12.5.
		for (i = 0; i < 4; i++) {
			GameObject tile = (GameObject) Instantiate (
				groundSpriteDictionary[type][UnityEngine.Random.Range(0, groundSpriteDictionary [type].Count)], new Vector3 (0, 0, 0), Quaternion.identity);
			current = tile.GetComponent<PackedSprite> ();
			current.width = SPRITE_SIZE * TILES_PER_GROUND;
			current.height = SPRITE_SIZE;
			current.drawLayer = 1;
			tile.transform.position = new Vector3 (2.5f*SPRITE_SIZE, i*SPRITE_SIZE, 0);
			current.manager = GameController.unityRef.spriteManagerGround;
			GameController.unityRef.spriteManagerGround.AddSprite (tile);
			tile.transform.parent = gameObjectParent.transform;
		}
		ground.width = SPRITE_SIZE * TILES_PER_GROUND;

		// The banner sits above the tiles on draw layer 0, against the tiles' layer 1, and becomes
		// the parent of the gesture icons.
		GameObject gameObjectBannerParent = (GameObject)Instantiate (
			GameController.unityRef.gestureBannerPrefab, new Vector3 (2.5f*SPRITE_SIZE, 18.9f, 0), Quaternion.identity);
		current = gameObjectBannerParent.GetComponent<PackedSprite> ();
		current.width = SPRITE_SIZE * TILES_PER_GROUND;
		current.manager = GameController.unityRef.spriteManagerGround;
		current.drawLayer = 0;
		GameController.unityRef.spriteManagerGround.AddSprite (gameObjectBannerParent);
		gameObjectBannerParent.transform.parent = gameObjectParent.transform;
		ground.setMoveGestureBannerPackedSprite (current);

		int moveGesturePosGap = 0;

		// The type goes out before setupMoveGesture appends the gesture names, so each server
		// message reads type then gestures; createGrounds brackets this with "ground" and a flush.
		if (GameController.isServer && GameController.isMultiplayer) {
			PlayphoneManager.Instance.AppendNetMessage (type.ToString());
		}

		ground.setupMoveGesture ();

		// Icons are spaced 3 units apart from x = 9.5, so a three-gesture ground uses 9.5, 12.5
		// and 15.5, and ICE or WATER adds 18.5.
		foreach (GameController.MoveGesture gesture in ground.MoveGestures) { // aca hago visible los gestos al usuario
			GameObject child = null;

			switch (gesture) {
				// UP uses the arrow prefab unrotated; DOWN, RIGHT and LEFT turn it about the z
				// axis by 180, 270 and 90 degrees, and TOUCH uses a separate tap prefab.
				case GameController.MoveGesture.UP:
					child = (GameObject) Instantiate(
						GameController.unityRef.gestureBannerArrowPrefab, new Vector3(9.5f + moveGesturePosGap * 3, 19f, 0f),
						Quaternion.identity);
				break;

				case GameController.MoveGesture.DOWN:
					child = (GameObject) Instantiate(
						GameController.unityRef.gestureBannerArrowPrefab, new Vector3(9.5f + moveGesturePosGap * 3, 19f, 0f),
						Quaternion.identity);
					child.transform.Rotate(Vector3.forward, 180);
				break;

				case GameController.MoveGesture.RIGHT:
					child = (GameObject) Instantiate(
						GameController.unityRef.gestureBannerArrowPrefab, new Vector3(9.5f + moveGesturePosGap * 3, 19f, 0f),
						Quaternion.identity);
					child.transform.Rotate(Vector3.forward, 270);
				break;

				case GameController.MoveGesture.LEFT:
					child = (GameObject) Instantiate(
						GameController.unityRef.gestureBannerArrowPrefab, new Vector3(9.5f + moveGesturePosGap * 3, 19f, 0f),
						Quaternion.identity);
					child.transform.Rotate(Vector3.forward, 90);
				break;

				case GameController.MoveGesture.TOUCH:
					child = (GameObject) Instantiate(
						GameController.unityRef.gestureBannerTapPrefab, new Vector3(9.5f + moveGesturePosGap * 3, 19f, 0f),
						Quaternion.identity);
				break;
			}

			// Icons use spriteManager while tiles and banner use spriteManagerGround. Registering
			// each icon in loop order keeps banner index i paired with MoveGestures[i].
			current = child.GetComponent<PackedSprite>();
			current.manager = GameController.unityRef.spriteManager;
			current.drawLayer = 1;
			GameController.unityRef.spriteManager.AddSprite(child);
			child.transform.parent = gameObjectBannerParent.transform;
			ground.addMoveGestureBannerGesturePackedSprite (current);
			moveGesturePosGap++;
		}

        return ground;
	}

	/// <summary>
	/// The starting line must be added first, and the finish line is added after createGrounds
	/// because it is positioned from the last terrain ground.
	/// </summary>
	public static RaceTrack loadRaceTrack() {
		RaceTrack raceTrack = new RaceTrack ();
		raceTrack.addGround (createStartingLine ());

		// Kept when the stored Difficulty is not 0, 1 or 2, in which case raceTrack.difficulty is
		// not set here.
		int difficultyLevel = 2;

		switch (PlayerPrefs.GetInt ("Difficulty")) {
			case 0:
				raceTrack.difficulty = GameController.Difficulty.EASY;
				difficultyLevel = initDifficulty(1, 1, 7);
			break;

			case 1:
				raceTrack.difficulty = GameController.Difficulty.MEDIUM;
				difficultyLevel = initDifficulty (8, 10, 14);
			break;

			case 2:
				raceTrack.difficulty = GameController.Difficulty.HARD;
				difficultyLevel = initDifficulty (15, 18, 21);
			break;
		}

		PetDashDifficulty pdd = PetDashDifficulty.getDifficulty (difficultyLevel);

		createGrounds (pdd, raceTrack);

		raceTrack.addGround (createFinishLine (raceTrack.lastGround ()));
		raceTrack.setFirstGround ();

		return raceTrack;
	}

	/// <summary>
	/// Keeps one running difficulty in PlayerPrefs across races. A stored value below 1, including
	/// the default 0 of a missing key, starts at med. Last placing 1st, 2nd, 3rd or 4th moves it by
	/// +1, +0.5, -0.5 or -1, then it is clamped to [min, max], saved and floored. Example for
	/// MEDIUM: no stored value gives 10, and a 2nd place makes 10.5, saved and returned as 10. A
	/// later 1st place then gives 11.5 and returns 11.
	/// </summary>
	private static int initDifficulty(int min, int med, int max) {
		float currentDifficulty = PlayerPrefs.GetFloat ("CurrentDifficulty");
		currentDifficulty = currentDifficulty < 1 ? med : currentDifficulty;

		switch (PlayerPrefs.GetInt ("LastRacePlacing")) {
		case 1:
			currentDifficulty += 1f;
			break;
		case 2:
			currentDifficulty += 0.5f;
			break;
		case 3:
			currentDifficulty += -0.5f;
			break;
		case 4:
			currentDifficulty += -1f;
			break;
		}

		// One stored value serves all three difficulties, so moving from HARD at 18 to EASY clamps
		// it to 7.
		currentDifficulty = currentDifficulty < min ? min : currentDifficulty;
		currentDifficulty = currentDifficulty > max ? max : currentDifficulty;

		PlayerPrefs.SetFloat ("CurrentDifficulty", currentDifficulty);

		return Mathf.FloorToInt (currentDifficulty);
	}

	/// <summary>
	/// Grounds sit at y = -8, each starting where the previous one's width ends, so with width 30
	/// they fall at x = 0, 30, 60 and so on.
	/// </summary>
	private static void createGrounds(PetDashDifficulty pdd, RaceTrack raceTrack) {
		float currentPosition = 0;
		System.Random rand = new System.Random ();

		for (int i = 0; i < pdd.numGrounds; i++) {
			// Per ground, the server sends "ground", the type and the gestures in one flush, then
			// a single "groundSent" after the loop.
			if (GameController.isServer && GameController.isMultiplayer) {
				PlayphoneManager.Instance.AppendNetMessage ("ground");
			}
			Ground currGround = null;
			// A client makes no random choice; it advances PlayphoneManager to the next ground and
			// builds it from netGroundType and the static gesture array.
			if (!GameController.isServer && GameController.isMultiplayer) {
				PlayphoneManager.Instance.NextGround();
				currGround = setupGround(netGroundType); // aca le paso el GroundType divisa para determinar que cosa voy a mostrar en la pantalla
			} else {
				// Cumulative probability in the order GRASS, MUD, SAND, ICE, with WATER taking the
				// rest. Example: probabilities 0.4, 0.3, 0.2, 0.1 and a draw of 0.75 give 0.75 >
				// 0.4, 0.35 > 0.3, then 0.05 <= 0.2, so SAND.
				double picedProb = rand.NextDouble (); //probabilidad para determinar el tipico de sustrato

				if (picedProb <= pdd.groundProbability [0]) {
					currGround = setupGround (Ground.GroundType.GRASS);
				} else if (picedProb - pdd.groundProbability [0] <= pdd.groundProbability [1]) {
					currGround = setupGround (Ground.GroundType.MUD);
				} else if (picedProb - pdd.groundProbability [0] - pdd.groundProbability [1] <= pdd.groundProbability [2]) {
					currGround = setupGround (Ground.GroundType.SAND);
				} else if (picedProb - pdd.groundProbability [0] - pdd.groundProbability [1] - pdd.groundProbability [2] <= pdd.groundProbability [3]) {
					currGround = setupGround (Ground.GroundType.ICE);
				} else {
					currGround = setupGround (Ground.GroundType.WATER);
				}
			}
			currGround.transform.position = new Vector3 (currentPosition, -8f, 0);
			currentPosition += currGround.width;

			raceTrack.addGround (currGround);
			if (GameController.isMultiplayer && GameController.isServer) {
				PlayphoneManager.Instance.FlushNetMessage();	
			}	
		}
		if (GameController.isMultiplayer && GameController.isServer) {
			PlayphoneManager.Instance.SendNetMessage ("groundSent");
		}
	}

	private static Ground createFinishLine(Ground lastGround) {
		GameObject gameObjectParent = new GameObject("tilesParent");
		Ground ground = (Ground) gameObjectParent.AddComponent ("Ground");
		ground.changeType (Ground.GroundType.FINISH_LINE);

		GameObject finishLine = (GameObject) Instantiate (
			GameController.unityRef.finishLinePrefab, new Vector3 (0, 0, 0), Quaternion.identity);
		PackedSprite current = finishLine.GetComponent<PackedSprite> ();
		current.width = 9f;
        ground.width = 9;
		current.height = 20;
		current.manager = GameController.unityRef.spriteManager;
		GameController.unityRef.spriteManager.AddSprite (finishLine);

		finishLine.transform.parent = gameObjectParent.transform;
		ground.transform.position = new Vector3 (lastGround.transform.position.x + lastGround.width + 2f, -0.45f, 0);
		finishPosition = ground.transform.position.x + GroundManager.SPRITE_SIZE/2f;
		return ground;
	}

	/// <summary>
	/// Also typed FINISH_LINE, so type alone does not separate start from finish. It sits at x =
	/// -7.01, and startingPosition is 2.5 units further left, at -9.51.
	/// </summary>
	private static Ground createStartingLine() {
		GameObject gameObjectParent = new GameObject("tilesParent");
		Ground ground = (Ground) gameObjectParent.AddComponent ("Ground");
		ground.changeType (Ground.GroundType.FINISH_LINE);

		GameObject startingLine = (GameObject) Instantiate (
			GameController.unityRef.startingLinePrefab, new Vector3 (0, 0, 0), Quaternion.identity);
		PackedSprite current = startingLine.GetComponent<PackedSprite> ();
		current.width = 9f;
		ground.width = 9;
		current.height = 20;
		current.manager = GameController.unityRef.spriteManager;
		GameController.unityRef.spriteManager.AddSprite (startingLine);

		startingLine.transform.parent = gameObjectParent.transform;
		ground.transform.position = new Vector3 (-7.01f, -0.51f, 0);

		startingPosition = ground.transform.position.x - GroundManager.SPRITE_SIZE/2f;
		return ground;
	}

	public static float getStartingPosition(){
		return startingPosition;
	}
	public static float getFinishPosition(){
		return finishPosition;
	}
	/// <summary>
	/// Each helper makes a new System.Random and returns a uniform pick from its pool.
	/// </summary>
	public static Ground.GroundType RandomGroundType() {
		return groundTypeValues[new System.Random().Next(0, groundTypeValues.Length)];
	}

	public static Ground.GroundType RandomGroundTypeHard() {
		return groundTypeHardValues[new System.Random().Next(0, groundTypeHardValues.Length)];
	}

	public static Ground.GroundType RandomGroundTypeMedium() {
		return groundTypeMediumValues[new System.Random().Next(0, groundTypeMediumValues.Length)];
	}

	public static Ground.GroundType RandomGroundTypeEasy() {
		return groundTypeEasyValues[new System.Random().Next(0, groundTypeEasyValues.Length)];
	}

	void Start () {
	
	}
	
	void Update () {

	}

	/// <summary>
	/// Same build order as loadRaceTrack, but with ten fixed tutorial grounds, no difficulty lookup
	/// and no networking.
	/// </summary>
	public static RaceTrack loadTutorialRaceTrack() {
		RaceTrack raceTrack = new RaceTrack ();
		raceTrack.addGround (createStartingLine ());

		createTutorialGrounds (raceTrack);

		raceTrack.addGround (createFinishLine (raceTrack.lastGround ()));
		raceTrack.setFirstGround ();

		return raceTrack;
	}

	private static void createTutorialGrounds(RaceTrack raceTrack) {
		float currentPosition = 0;

		// The tenth ground lands at x = 270, which puts the finish line at 302.
		for (int i = 0; i < 10; i++) {
			Ground currGround = setupTutorialGround (i);
			currGround.transform.position = new Vector3 (currentPosition, -8f, 0); 
			currentPosition += currGround.width;
			raceTrack.addGround (currGround);
		} 
	}

	/// <summary>
	/// Mirrors setupGround with the type fixed to GRASS, gestures from setupTutorialMoveGesture and
	/// no net messages; count 0 gives three DOWN icons at x = 9.5, 12.5 and 15.5.
	/// </summary>
	public static Ground setupTutorialGround(int count) {
		Ground.GroundType type = Ground.GroundType.GRASS;
		int i;
		PackedSprite current;
		GameObject gameObjectParent = new GameObject("tilesParent");
		Ground ground = (Ground) gameObjectParent.AddComponent ("Ground");
		ground.changeType (type);

		for (i = 0; i < 4; i++) {
			GameObject tile = (GameObject) Instantiate (
				groundSpriteDictionary[type][UnityEngine.Random.Range(0, groundSpriteDictionary [type].Count)], new Vector3 (0, 0, 0), Quaternion.identity);
			current = tile.GetComponent<PackedSprite> ();
			current.width = SPRITE_SIZE * TILES_PER_GROUND;
			current.height = SPRITE_SIZE;
			current.drawLayer = 1;
			tile.transform.position = new Vector3 (2.5f*SPRITE_SIZE, i*SPRITE_SIZE, 0);
			current.manager = GameController.unityRef.spriteManagerGround;
			GameController.unityRef.spriteManagerGround.AddSprite (tile);
			tile.transform.parent = gameObjectParent.transform;
		}
		ground.width = SPRITE_SIZE * TILES_PER_GROUND;

		GameObject gameObjectBannerParent = (GameObject)Instantiate (
			GameController.unityRef.gestureBannerPrefab, new Vector3 (2.5f*SPRITE_SIZE, 18.9f, 0), Quaternion.identity);
		current = gameObjectBannerParent.GetComponent<PackedSprite> ();
		current.width = SPRITE_SIZE * TILES_PER_GROUND;
		current.manager = GameController.unityRef.spriteManagerGround;
		current.drawLayer = 0;
		GameController.unityRef.spriteManagerGround.AddSprite (gameObjectBannerParent);
		gameObjectBannerParent.transform.parent = gameObjectParent.transform;
		ground.setMoveGestureBannerPackedSprite (current);

		int moveGesturePosGap = 0;

		ground.setupTutorialMoveGesture (count);

		foreach (GameController.MoveGesture gesture in ground.MoveGestures) { // aca hago visible los gestos al usuario
			GameObject child = null;

			switch (gesture) {
			case GameController.MoveGesture.UP:
				child = (GameObject) Instantiate(
					GameController.unityRef.gestureBannerArrowPrefab, new Vector3(9.5f + moveGesturePosGap * 3, 19f, 0f),
					Quaternion.identity);
				break;

			case GameController.MoveGesture.DOWN:
				child = (GameObject) Instantiate(
					GameController.unityRef.gestureBannerArrowPrefab, new Vector3(9.5f + moveGesturePosGap * 3, 19f, 0f),
					Quaternion.identity);
				child.transform.Rotate(Vector3.forward, 180);
				break;

			case GameController.MoveGesture.RIGHT:
				child = (GameObject) Instantiate(
					GameController.unityRef.gestureBannerArrowPrefab, new Vector3(9.5f + moveGesturePosGap * 3, 19f, 0f),
					Quaternion.identity);
				child.transform.Rotate(Vector3.forward, 270);
				break;

			case GameController.MoveGesture.LEFT:
				child = (GameObject) Instantiate(
					GameController.unityRef.gestureBannerArrowPrefab, new Vector3(9.5f + moveGesturePosGap * 3, 19f, 0f),
					Quaternion.identity);
				child.transform.Rotate(Vector3.forward, 90);
				break;

			case GameController.MoveGesture.TOUCH:
				child = (GameObject) Instantiate(
					GameController.unityRef.gestureBannerTapPrefab, new Vector3(9.5f + moveGesturePosGap * 3, 19f, 0f),
					Quaternion.identity);
				break;
			}

			current = child.GetComponent<PackedSprite>();
			current.manager = GameController.unityRef.spriteManager;
			current.drawLayer = 1;
			GameController.unityRef.spriteManager.AddSprite(child);
			child.transform.parent = gameObjectBannerParent.transform;
			ground.addMoveGestureBannerGesturePackedSprite (current);
			moveGesturePosGap++;
		}

		return ground;
	}


}
