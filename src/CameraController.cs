/*
 * Keeps the main camera on the player's pet during a race. init measures the visible world area
 * and places the camera so its left edge sits at the track start. Update holds the camera still
 * until the status is RACING and the pet is close enough. It then scrolls right at a fixed speed,
 * pulled back into a window around the pet, and stops once its right edge reaches the finish.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {
	
	/// <summary>
	/// Camera x may lead the pet by at most 16 units and trail it by at most 2. Update clamps to
	/// this window before each step, so one frame's step can end up to speed * deltaTime outside
	/// it.
	/// </summary>
	private const int MIN_RABBIT_CAMERA_RELATIVE_POSITION = 16;
	private const int MAX_RABBIT_CAMERA_RELATIVE_POSITION = 2;
	
	private float speed;
	private float cameraStartingPosition;
	private Vector3 vScreenWidth;
	private bool startCameraRun = false;
	
	public float ScreenWidth;
	public float ScreenHeight;

	void Start () {
	}
	
	void Update () {
		if (GameController.unityRef.rabbit == null) {
			return;
		} else if (GameController.Status == GameController.GameStatus.RACING && startCameraRun && 
			transform.position.x < GroundManager.getFinishPosition() - (ScreenWidth / 2)) {
			if (transform.position.x < GameController.unityRef.rabbit.transform.position.x 
				- MAX_RABBIT_CAMERA_RELATIVE_POSITION) {
				transform.position = new Vector3(GameController.unityRef.rabbit.transform.position.x 
					- MAX_RABBIT_CAMERA_RELATIVE_POSITION, transform.position.y, transform.position.z);
			}
			else if (transform.position.x > GameController.unityRef.rabbit.transform.position.x 
				+ MIN_RABBIT_CAMERA_RELATIVE_POSITION) {
				transform.position = new Vector3(GameController.unityRef.rabbit.transform.position.x 
					+ MIN_RABBIT_CAMERA_RELATIVE_POSITION, transform.position.y, transform.position.z);
			}
			transform.Translate(Vector3.right * speed * Time.deltaTime);
		} else if (GameController.Status == GameController.GameStatus.RACING && 
			transform.position.x < GameController.unityRef.rabbit.transform.position.x 
				+ MIN_RABBIT_CAMERA_RELATIVE_POSITION){
			// Scrolling starts only once the race is running and the pet is within 16 units of the
			// camera. Until then the camera does not move.
			startCameraRun = true;
		}
	}
	
	public void init(float initSpeed)
	{
		startCameraRun = false;
		speed = initSpeed;
		
		// The two screen corners at z -3 give the visible world size. ScreenWidth and ScreenHeight
		// are read by GameController.initHud, so init must run before it.
		Vector3 startScreenWidth = Camera.mainCamera.ScreenToWorldPoint(new Vector3(0, 0, -3));
		Vector3 endScreenWidth = Camera.mainCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, -3));
		
		vScreenWidth = endScreenWidth - startScreenWidth;
		ScreenWidth = vScreenWidth.x;
		ScreenHeight = vScreenWidth.y;
		
		// Half a screen past the start puts the left edge on the start position, e.g. start 0 and
		// width 30 give camera x 15.
		cameraStartingPosition = GroundManager.getStartingPosition() + (ScreenWidth / 2);
		transform.position = new Vector3(cameraStartingPosition, transform.position.y, transform.position.z);
	}
}
