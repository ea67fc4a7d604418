/*
 * Gives a button a pressed look by moving its label down by moveAmount while pressed and back up
 * on release. Start takes the UIButton on the same object, registers an input delegate and grabs
 * the label's object. The per-frame control state check and the press/tap delegate both drive the
 * same two moves.
 */
using UnityEngine;


public class MovingButtonText : MonoBehaviour
{
	public float moveAmount;
	private GameObject uiButtonText;
	private UIButton uiButton;
	/// <summary>
	/// Guard so each move applies once: with moveAmount 2, holding the button ACTIVE for many
	/// frames lowers the label by 2 in total, not 2 per frame.
	/// </summary>
	private bool isUp = true;
	
	public void MoveTextDown()
	{
		if(isUp)
		{
			uiButtonText.transform.position = new Vector3(uiButtonText.transform.position.x, uiButtonText.transform.position.y - moveAmount, uiButtonText.transform.position.z);
			isUp = false;
		}
	}

	public void MoveTextUp()
	{
		if(!isUp)
		{
			uiButtonText.transform.position = new Vector3(uiButtonText.transform.position.x, uiButtonText.transform.position.y + moveAmount, uiButtonText.transform.position.z);
			isUp = true;
		}
	}
	
	private void Start()
	{
		uiButton = GetComponent<UIButton>();
		uiButton.AddInputDelegate(MyDelegate);
		
		uiButtonText = uiButton.spriteText.gameObject;
	}

	private void Update()
	{
		if(uiButton.controlState == UIButton.CONTROL_STATE.ACTIVE)
		{
			MoveTextDown();
		}
		
		if(uiButton.controlState == UIButton.CONTROL_STATE.NORMAL)
      {
         MoveTextUp();
      }
		
	}
	
	private void MyDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{	
        	MoveTextDown();
    	}
		
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			MoveTextUp();
		}
	}
}
