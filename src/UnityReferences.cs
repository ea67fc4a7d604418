/*
 * Holds references to scene managers, cameras, the player's rabbit and a set of prefabs. The
 * hidden fields are filled at runtime by name lookups, and the rest are assigned in the Inspector.
 * init and getCamerasRefs are separate calls, and the rabbit comes through SetMyRabbit, so each
 * group stays null until its call has run.
 */
using UnityEngine;

public class UnityReferences : MonoBehaviour
{
	[HideInInspector]
	public SpriteManager spriteManager;
	[HideInInspector]
	public SpriteManager spriteManagerGround;
	[HideInInspector]
	public InputManager inputManager;
	[HideInInspector]
	public Rabbit rabbit;
	[HideInInspector]
	public CameraController mainCamera;
	[HideInInspector]
	public MiniMapCameraController miniMapCamera;
	[HideInInspector]
	public GameOverScreen gameOverScreen;
	[HideInInspector]
	public RaceClock raceClock;
	[HideInInspector]
	public SoundManager soundManager;
	/// <summary>
	/// Prefabs for gesture banners, four ground tile variants for each surface, the starting and
	/// finish lines and combo text.
	/// </summary>
	public GameObject gestureBannerPrefab;
	public GameObject gestureBannerArrowPrefab;
	public GameObject gestureBannerTapPrefab;
	public GameObject groundGrass1Prefab;
	public GameObject groundGrass2Prefab;
	public GameObject groundGrass3Prefab;
	public GameObject groundGrass4Prefab;
	public GameObject groundIce1Prefab;
	public GameObject groundIce2Prefab;
	public GameObject groundIce3Prefab;
	public GameObject groundIce4Prefab;
	public GameObject groundMud1Prefab;
	public GameObject groundMud2Prefab;
	public GameObject groundMud3Prefab;
	public GameObject groundMud4Prefab;
	public GameObject groundSand1Prefab;
	public GameObject groundSand2Prefab;
	public GameObject groundSand3Prefab;
	public GameObject groundSand4Prefab;
	public GameObject groundWater1Prefab;
	public GameObject groundWater2Prefab;
	public GameObject groundWater3Prefab;
	public GameObject groundWater4Prefab;
	public GameObject finishLinePrefab;
	public GameObject startingLinePrefab;
	public GameObject comboTextPrefab;
	public SpriteManager spriteManagerBallons;
	public Tutorial tutorial;

	private void Start()
	{
	}

	/// <summary>
	/// Each lookup uses an exact GameObject name. If one is absent or renamed, GameObject.Find
	/// returns null and the GetComponent call throws. The last two assignments replace whatever the
	/// Inspector set for spriteManagerBallons and tutorial.
	/// </summary>
	public void init()
	{
		spriteManager = GameObject.Find("SpriteManager").GetComponent<SpriteManager>();
		spriteManagerGround = GameObject.Find("SpriteManagerGround").GetComponent<SpriteManager>();
		inputManager = GameObject.Find("InputManager").GetComponent<InputManager>();
		gameOverScreen = GameObject.Find("GameOverScreen").GetComponent<GameOverScreen>();
		raceClock = GameObject.Find("RaceClock").GetComponent<RaceClock>();
		soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		spriteManagerBallons = GameObject.Find("BallonSpriteManager").GetComponent<SpriteManager>();
		tutorial = GameObject.Find("Tutorial").GetComponent<Tutorial>();
	}
	
	/// <summary>
	/// The camera lookups are kept apart from init and can be called once both cameras exist in the
	/// scene.
	/// </summary>
	public void getCamerasRefs()
	{
		mainCamera = GameObject.Find("Main Camera").GetComponent<CameraController>();
		miniMapCamera = GameObject.Find("MiniMapCamera").GetComponent<MiniMapCameraController>();	
	}
	
	private void Update()
	{
	}

	public void SetMyRabbit(Rabbit rabbit)
	{
		this.rabbit = rabbit;
	}
}
