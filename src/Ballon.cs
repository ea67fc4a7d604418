/*
 * Drives one decorative balloon on the results screen. While the game is over it rises and drifts
 * sideways, and it reverses direction once it strays more than 2 units horizontally from where it
 * started. It jumps back to that start point while waiting for a player, and it destroys itself
 * above height 100.
 */
using UnityEngine;

public class Ballon : MonoBehaviour {
	
	private float verticalSpeed;
	private float horizontalSpeed = 1.0f;
	private int horizontalDirection;
	private Vector3 initialPosition;
	
	// Use this for initialization
	void Start () {
		// Random.Range(0, 40) returns an int from 0 to 39, and integer division by 10 gives 0 to
		// 3, so the rise speed is one of 10, 9, 8 or 7.
		verticalSpeed = 10.0f - Random.Range(0, 40) / 10;
		initialPosition = transform.position;
			
		// Picks left (-1) or right (1) with equal odds; the Update switch only moves on these two
		// values.
		horizontalDirection = Random.Range(0, 2) == 0 ? -1 : 1;
		// The int overload returns 3, 4 or 5, since the upper bound is excluded.
		horizontalSpeed = Random.Range(3, 6);
	}
	
	// Update is called once per frame
	void Update () {
		if(GameController.Status == GameController.GameStatus.GAME_OVER){
			transform.Translate(Vector3.up * verticalSpeed * Time.deltaTime);
			
			switch(horizontalDirection){
			case 1:	transform.Translate(Vector3.right * horizontalSpeed * Time.deltaTime); break;
			case -1: transform.Translate(Vector3.left * horizontalSpeed * Time.deltaTime); break;
			}

			// The start x recorded in Start is the anchor, so the drift stays within about 2 units
			// either side of it.
			if(Mathf.Abs(initialPosition.x - transform.position.x) > 2.0f)
				horizontalDirection *= -1;
		}
		
		if(GameController.Status == GameController.GameStatus.WAITING_PLAYER)
			reset();
		
		if(transform.position.y > 100.0f)
			Destroy (this.gameObject);
	}
	
	public void reset(){
		transform.position = initialPosition;
	}
}
