/*
 * Pins this sprite's position to the camera view's top-left corner and stretches it to screen
 * width, all inside init.
 */
using UnityEngine;

public class HudBg : MonoBehaviour
{
	private PackedSprite _packedSprite;
	
	void Start ()
	{
	}
	
	void Update ()
	{
	}
	
	public void init()
	{
		_packedSprite = GetComponent<PackedSprite>();
		
		transform.position = new Vector3( GameController.unityRef.mainCamera.transform.position.x - ( GameController.unityRef.mainCamera.ScreenWidth / 2),
											GameController.unityRef.mainCamera.transform.position.y + ( GameController.unityRef.mainCamera.ScreenHeight / 2), 1f);
		// The x scale is screen width over sprite width, so a 480-wide screen and a 240-wide
		// sprite give 2.
		transform.localScale = new Vector3(GameController.unityRef.mainCamera.ScreenWidth / _packedSprite.width, transform.localScale.y, transform.localScale.z);
	}
}
