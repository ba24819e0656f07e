/*
 * Checks each frame whether Escape was pressed.
 */
using UnityEngine;

public class MenuEvent : MonoBehaviour {
	
	protected void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape)){
		}
	}
	
}
