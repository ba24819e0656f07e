/*
 * Relays presses to the ButtonEventListener on target. Start hooks the tk2dButton's down and up
 * events to the A or B handlers, chosen by type, and fetches the listener. Update also turns Z and
 * X key presses and releases into A and B events, at most one per frame.
 */
using System.Collections;
using UnityEngine;

public class ButtonEvent : MonoBehaviour {
	
	public GameObject target;
	
	public string type = "A";
	
	private ButtonEventListener e;
	
	protected void Start()
	{
		tk2dButton button = (tk2dButton)gameObject.GetComponent("tk2dButton");
		
		// Any type other than "B" wires the A handlers.
		if ("B".Equals(type)){
			button.ButtonDownEvent += DownB; 
			button.ButtonUpEvent += UpB;
		}else{
			button.ButtonDownEvent += DownA;
			button.ButtonUpEvent += UpA;
		}
		
		e = (ButtonEventListener)target.GetComponent("ButtonEventListener");
		
		if(e == null){
			Debug.LogError("'ButtonEventListener' is not implemented in target!");
		}
	}
	
	public void DownA(tk2dButton source)
	{
		e.AButtonDownEvent();
	}
	private void UpA(tk2dButton source)
	{
		e.AButtonUpEvent();
	}
	
	public void DownB(tk2dButton source)
	{
		e.BButtonDownEvent();
	}
	private void UpB(tk2dButton source)
	{
		e.BButtonUpEvent();
	}
	
	protected void Update()
	{
		if(Input.GetKeyDown(KeyCode.Z)){
			e.AButtonDownEvent();
		}else if(Input.GetKeyUp(KeyCode.Z)){
			e.AButtonUpEvent();
		}else if(Input.GetKeyDown(KeyCode.X)){
			e.BButtonDownEvent();
		}else if(Input.GetKeyUp(KeyCode.X)){
			e.BButtonUpEvent();
		}
	}
	
}
