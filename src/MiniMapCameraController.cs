/*
 * Slides the minimap camera along x so it follows the rabbit between two limits taken from the
 * track's start and finish. init resets the flags, measures the camera's visible world width,
 * places the camera at the start limit and stores the end limit. Update then starts following once
 * the rabbit's x reaches the camera's x, and stops for good at the end limit.
 */
using UnityEngine;

public class MiniMapCameraController : MonoBehaviour {
	
	private bool followRabbit;
	private bool isEndOfRaceTrack;
	float ScreenWidth;
	float cameraStartingPosition;
	float cameraEndingPosition;
	Camera miniMapCamera;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(GameController.unityRef.rabbit == null)
			return;
		Vector3 currentPosition = GameController.unityRef.rabbit.transform.position;
		// isEndOfRaceTrack stays true until init runs again, so following never restarts after the
		// end is reached.
		if(currentPosition.x >= transform.position.x && !isEndOfRaceTrack)
			followRabbit = true;
		
		if(followRabbit)
		{
			Vector3 miniMapPosition = transform.position;
			// The test uses the camera's x from before this frame's move, so the camera can pass
			// the end for one frame before the next frame snaps it back.
			if(miniMapPosition.x >= cameraEndingPosition)
			{
				transform.position = new Vector3(cameraEndingPosition, transform.position.y, transform.position.z);
				followRabbit = false;
				isEndOfRaceTrack = true;
			}
			else
			{
				transform.position = new Vector3(GameController.unityRef.rabbit.transform.position.x
					, transform.position.y, transform.position.z);
			}
		}
	}
	
	public void init()
	{
		followRabbit = false;
		isEndOfRaceTrack = false;
				
		miniMapCamera = GameObject.Find("MiniMapCamera").camera;
		
		Vector3 startPoint = miniMapCamera.ScreenToWorldPoint(new Vector3(0, 0, -3));
		Vector3 endPoint = miniMapCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, -3));
		Vector3 screenPosition = endPoint - startPoint;
		
		ScreenWidth = screenPosition.x;
		// Both limits sit 35% of the visible width inside the track: with a width of 20, the
		// camera stops 7 units from each end.
		cameraStartingPosition = GroundManager.getStartingPosition() + ((ScreenWidth/2) * 0.7f);
		
		transform.position = new Vector3(cameraStartingPosition
					, transform.position.y, transform.position.z);
			
		cameraEndingPosition = GroundManager.getFinishPosition() - ((ScreenWidth/2) * 0.7f);
	}
}
