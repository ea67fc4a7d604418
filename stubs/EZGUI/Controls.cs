// Stand-in for the GUI plugin (EZ GUI era API): controls, panels and scroll lists as state. A
// tap, which host/ makes, runs a button's input delegates and then calls methodToInvoke by name.
using System.Collections.Generic;
using UnityEngine;

public struct POINTER_INFO
{
	public enum INPUT_EVENT { PRESS, TAP }
	public INPUT_EVENT evt;
}

public delegate void EZInputDelegate(ref POINTER_INFO ptr);

public class UIControl : SpriteRoot
{
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";

	internal virtual void Tap()
	{
		if (scriptWithMethodToInvoke != null && !string.IsNullOrEmpty(methodToInvoke))
			Engine.Call(scriptWithMethodToInvoke, methodToInvoke);
	}
}

public class UIButton : UIControl
{
	public enum CONTROL_STATE { NORMAL, ACTIVE }

	public CONTROL_STATE controlState;
	public SpriteText spriteText;
	EZInputDelegate inputDelegate;

	public void AddInputDelegate(EZInputDelegate del) { inputDelegate += del; }

	internal override void Tap()
	{
		Send(POINTER_INFO.INPUT_EVENT.PRESS, CONTROL_STATE.ACTIVE);
		Send(POINTER_INFO.INPUT_EVENT.TAP, CONTROL_STATE.NORMAL);
		base.Tap();
	}

	void Send(POINTER_INFO.INPUT_EVENT evt, CONTROL_STATE state)
	{
		controlState = state;
		var ptr = new POINTER_INFO { evt = evt };
		inputDelegate?.Invoke(ref ptr);
	}
}

public class UIRadioBtn : UIControl
{
	/// <summary>
	/// In this stub SetState is ignored and a radio button keeps no checked state, unlike EZ GUI,
	/// where it sets the button's state.
	/// </summary>
	public void SetState(int s) { }
}

public class UIStateToggleBtn : UIControl
{
	internal string[] states = new string[0];
	internal string state;
	public void SetToggleState(string s) { state = s; }

	// A tap moves the toggle to its next state before the method is called.
	internal override void Tap()
	{
		if (states.Length > 0) state = states[(System.Array.IndexOf(states, state) + 1) % states.Length];
		base.Tap();
	}
}

public class UITextField : MonoBehaviour
{
	public string Text = "";
}

public class UIPanel : MonoBehaviour
{
	internal bool inView;
	public void BringIn() { inView = true; }
	public void Dismiss() { inView = false; }
}

public class UIPanelManager : MonoBehaviour
{
	public enum MENU_DIRECTION { Auto }

	public void BringIn(string panelName)
	{
		foreach (Transform child in transform.children)
		{
			UIPanel panel = child.GetComponent<UIPanel>();
			if (panel == null) continue;
			if (child.name == panelName) panel.BringIn();
			else panel.Dismiss();
		}
	}

	public void BringInImmediate(string panelName, MENU_DIRECTION direction) { BringIn(panelName); }
}

public class UIListItemContainer : MonoBehaviour
{
	public int Index;
	public void MakeChild(GameObject go) { go.transform.parent = transform; }
}

public class UIScrollList : MonoBehaviour
{
	public GameObject[] sceneItems = new GameObject[0];
	List<UIListItemContainer> items = new List<UIListItemContainer>();

	public int Count { get { return items.Count; } }

	public void AddItem(UIListItemContainer item)
	{
		item.Index = items.Count;
		item.transform.parent = transform;
		items.Add(item);
	}

	public void ClearList(bool destroy)
	{
		foreach (UIListItemContainer item in items)
		{
			item.transform.parent = null;
			if (destroy) Destroy(item.gameObject);
		}
		items.Clear();
	}

	/// <summary>
	/// Neither call does anything in this stub, whereas EZ GUI selects the item and scrolls the
	/// list to it.
	/// </summary>
	public void SetSelectedItem(int index) { }
	public void ScrollToItem(int index, float scrollTime) { }
}
