using UnityEngine;

public class fbButton : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	void CallFacebook() {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
