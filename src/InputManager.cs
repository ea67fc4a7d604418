using UnityEngine;
using System.Collections.Generic;

public class InputManager : MonoBehaviour {
    Vector3 swipeInitialPosition;
    private List<IMovableObject> movingObjects = new List<IMovableObject>();   //Moving Objects need to be registered to receive up / down notifications
    private int gestureIndexOnCurrentTerrain = 0;
    private int correctGesturesOnCurrentTerrain = 0;
    private bool isPauseTouch = false;
    
    private bool isKidsMode = false;
    private bool isBabyMode = false;

    public int GestureIndexOnCurrentTerrain {
        get {
            return gestureIndexOnCurrentTerrain;
        }
    }

	void Start() {
        if (PlayerPrefs.GetInt("kidsMode") == 2)
        {
			isKidsMode = true;
        }
        if (PlayerPrefs.GetInt("babyMode") == 2)
        {
			isBabyMode = true;
		}
	}

	// Update is called once per frame
	void Update() {
        if ((GameController.Status == GameController.GameStatus.RACING) && (Tutorial.TutorialStatus == Tutorial.TutorialStatusTypes.DISABLED)) {

            //Check to see if it's outside the pause button area
            if (Input.GetMouseButtonDown(0) == true) {
                if ((Input.mousePosition.x > (Screen.width * 0.15f)) || (Input.mousePosition.y < (Screen.height * 0.8f))) {

                    swipeInitialPosition = Input.mousePosition;
                    isPauseTouch = false;
                }
                else {  //It's the pause button
                    isPauseTouch = true;
                }
            }

            if ((Input.GetMouseButtonUp(0) == true) && (isPauseTouch == false)) {
                //Check to see if the use has moved enough to be considered a sweep
                float dx = swipeInitialPosition.x - Input.mousePosition.x;
                float dy = swipeInitialPosition.y - Input.mousePosition.y;
                float d = Mathf.Sqrt(dx * dx + dy * dy);       //Use Pythagorean equation to get the distance moved
                float angle = Mathf.Atan2(dx, dy);

                if (d > 20) {
                    if ((angle > Mathf.PI * 0.75f) || (angle < -Mathf.PI * 0.75f)) {
                        computeGesture(GameController.MoveGesture.UP);
                    }
                    else if (angle < -Mathf.PI / 4) {
                        computeGesture(GameController.MoveGesture.RIGHT);
                    }
                    else if (angle > Mathf.PI / 4) {
                        computeGesture(GameController.MoveGesture.LEFT);
                    }
                    else {
                        computeGesture(GameController.MoveGesture.DOWN);
                    }
                }
                else {  //Just treat it as a single touch
                    computeGesture(GameController.MoveGesture.TOUCH);
                }
            }
        }

		if (Input.GetKeyDown(KeyCode.Escape))
        {
            GameController.PauseScreen();
        }
	}

	public void OnApplicationPause(bool pause) {
		if (pause) {
			GameController.PauseScreen();

			if (PlayerPrefs.GetInt("noAds") == 1) {
				AdMobFacade.Instance.hide();
			} else {
                AdMobFacade.Instance.startAd("YOUR_ADMOB_ID");
				AdMobFacade.Instance.show();
			}

		}
	}

    public void computeGesture(GameController.MoveGesture gesture) {
		if (gestureIndexOnCurrentTerrain < GameController.RaceTrack.CurrentGround.MoveGestures.Count) {
			if ((GameController.RaceTrack.CurrentGround.MoveGestures[gestureIndexOnCurrentTerrain] == gesture) || isBabyMode) {      //CORRECT SWIPE
                GameController.RaceTrack.CurrentGround.displayCorrectGestureOnBanner(gestureIndexOnCurrentTerrain);
                GameController.unityRef.soundManager.playRaceCorrectGesture((gestureIndexOnCurrentTerrain == GameController.RaceTrack.CurrentGround.MoveGestures.Count - 1) && (correctGesturesOnCurrentTerrain == gestureIndexOnCurrentTerrain));
				//Only accumulate corrects for the current terrain
				correctGesturesOnCurrentTerrain += 1;
                increaseObjectsSpeed();
            }
            else {      //WRONG SWIPE
				//Reset the accumulation of corrects for the current terrain
				correctGesturesOnCurrentTerrain = 0;
                GameController.RaceTrack.CurrentGround.displayWrongGestureOnBanner(gestureIndexOnCurrentTerrain);
                GameController.unityRef.soundManager.playRaceWrongGesture();
                decreaseObjectsSpeed();
            }            
        }
		else {
			if(!isKidsMode && !isBabyMode) {
				correctGesturesOnCurrentTerrain = 0;
				GameController.unityRef.soundManager.playRaceWrongGesture();
				decreaseObjectsSpeed();
			}

		}

        gestureIndexOnCurrentTerrain++;
    }

    public void groundChange() {
		if(!isKidsMode && !isBabyMode) {

			if (gestureIndexOnCurrentTerrain < GameController.RaceTrack.CurrentGround.MoveGestures.Count) {
				GameController.unityRef.soundManager.playRaceWrongCombo();
			}
			
			//If the user hasn't made all the gestures, cycle through the wrong gestures to throw off the player's speed
			for (int i = gestureIndexOnCurrentTerrain; i < GameController.RaceTrack.CurrentGround.MoveGestures.Count; i++) {
				GameController.RaceTrack.CurrentGround.displayWrongGestureOnBanner(i);
				decreaseObjectsSpeed();
			}

		}
		gestureIndexOnCurrentTerrain = 0;
		correctGesturesOnCurrentTerrain = 0;
    }



    //Used to keep track of the objects that are moving (RaceTrack, CPU Rabbits)
    public void registerListener(IMovableObject movable) {
        movingObjects.Add(movable);
    }

    void increaseObjectsSpeed() {
        foreach (IMovableObject movable in movingObjects) {
            movable.increaseSpeed();

            if (PlayerPrefs.GetInt(Constants.gameMode) == Constants.multiPlayer) {
                PlayphoneManager.Instance.SendNetMessage("up");
            }
        }
    }

    void decreaseObjectsSpeed() {
        foreach (IMovableObject movable in movingObjects) {
            movable.decreaseSpeed();

            if (PlayerPrefs.GetInt(Constants.gameMode) == Constants.multiPlayer) {
                PlayphoneManager.Instance.SendNetMessage("dw");
            }
        }
    }
}
