/*
 * Writes the saved coin total into this object's label once at Start, so later changes to the
 * total are not shown.
 */
using UnityEngine;

public class updateHaveCoin : MonoBehaviour
{
	private void Start()
	{
		SpriteText st = GetComponent<SpriteText>();

		st.Text = "you have: " + PlayerPrefs.GetInt("Coins");
	}

	private void Update()
	{
		
	}
}
