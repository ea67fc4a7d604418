using UnityEngine;

public class SetLayer : MonoBehaviour {
	
	public int _layer;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
		if(gameObject.layer != _layer)
		{
			gameObject.layer = _layer;
		}
	}
}
