/*
 * Turns on-screen stick movement and the arrow keys into calls on a JoystickEventListener
 * component found on target. Start records the stick texture's resting position. Each frame,
 * Update starts a coroutine that measures how far the texture's pixel inset has moved from that
 * resting position. The coroutine sends a start event when movement begins, move events while the
 * texture is away from rest, and an end event when it returns. Arrow keys send fixed move vectors
 * to the same listener.
 */
using System.Collections;
using UnityEngine;

public class JoystickEvent : MonoBehaviour {
	
	public GameObject target;
	
	private float offsetX;
	private float offsetY;
	private bool getOffset = false;
	private bool input = false;
	
	/// <summary>
	/// Looked up on target the first time the coroutine runs and then kept, so GetComponent is not
	/// repeated every frame.
	/// </summary>
	private JoystickEventListener e;
	
	protected void Awake()
	{
		if(Screen.height >= 1080){
			Rect rect = guiTexture.pixelInset;
			rect.width = 200;
			rect.height= 200;
			guiTexture.pixelInset = rect;
		}
	}
	
	protected void Start()
	{
		Rect rect = guiTexture.pixelInset;
		// Moves the stick 5% of the screen in from its set position, for example 96 and 54 pixels
		// on a 1920x1080 screen.
		rect.x += 0.05f * Screen.width;
		rect.y += 0.05f * Screen.height;
		guiTexture.pixelInset = rect;
		
		offsetX = guiTexture.pixelInset.x;
		offsetY = guiTexture.pixelInset.y;
		// Until Start sets this, the mouse branch is skipped, so no movement is measured against
		// an unset resting position.
		getOffset = true;
	}

	protected void Update() 
	{
        StartCoroutine(StickInputEvent());
	}
	
	private IEnumerator StickInputEvent()
    {
		// リスナー取得
		if(e == null){
			e = (JoystickEventListener)target.GetComponent("JoystickEventListener");
			
			if(e == null){
				Debug.LogError("'JoystickEventListener' is not implemented in target!");
				yield break;
			}
		}
		
		// マウス操作時処理
		if(getOffset){
			float moveX = guiTexture.pixelInset.x - offsetX;
			float moveY = guiTexture.pixelInset.y - offsetY;
			
			// This is the same screen condition under which Awake enlarges the graphic, so the
			// reported offset is halved there.
			if(Screen.height >= 1080){
				moveX /= 2f;
				moveY /= 2f;
			}
			
			// Events come only from exact rest or displacement: the end event fires only when both
			// offsets are exactly zero.
			if(input){
				if(moveX == 0 && moveY == 0){
					e.InputEndEvent();
					input = false;
				}else{
					e.InputEvent(moveX, moveY);
				}
			}else{
				if(moveX != 0 || moveY != 0){
					e.InputStartEvent();
					input = true;
				}
			}
		}
		
		// キー操作時処理
		if(Input.GetKey(KeyCode.UpArrow) && Input.GetKey(KeyCode.RightArrow)){
			e.InputEvent(35, 35);
		}else if(Input.GetKey(KeyCode.RightArrow) && Input.GetKey(KeyCode.DownArrow)){
			e.InputEvent(35, -35);
		}else if(Input.GetKey(KeyCode.DownArrow) && Input.GetKey(KeyCode.LeftArrow)){
			e.InputEvent(-35, -35);
		}else if(Input.GetKey(KeyCode.LeftArrow) && Input.GetKey(KeyCode.UpArrow)){
			e.InputEvent(-35, 35);
		}else if(Input.GetKey(KeyCode.UpArrow)){
			e.InputEvent(0,  50);
		}else if(Input.GetKey(KeyCode.RightArrow)){
			e.InputEvent(50,  0);
		}else if(Input.GetKey(KeyCode.DownArrow)){
			e.InputEvent(0, -50);
		}else if(Input.GetKey(KeyCode.LeftArrow)){
			e.InputEvent(-50, 0);
		}else if(Input.GetKeyUp(KeyCode.UpArrow)    || Input.GetKeyUp(KeyCode.RightArrow) || 
				 Input.GetKeyUp(KeyCode.DownArrow)  || Input.GetKeyUp(KeyCode.LeftArrow)){
			e.InputEndEvent();
		}
		
		yield return new WaitForSeconds(0.0f);
	}
	
}
