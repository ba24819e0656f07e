/*
 * Slides this object along local x by speed on each frame, to the right when direction is true and
 * to the left otherwise; the step is per frame and is not scaled by time.
 */
using UnityEngine;

public class TortoiseMotion : MonoBehaviour {
	
	public float speed = 0.00005f;
	public bool direction = true;
	
	// Update is called once per frame
	void Update () {
		Vector3 tmpPos = gameObject.transform.localPosition;
		tmpPos.x += direction ? speed : -speed;
		gameObject.transform.localPosition = tmpPos;
	}
}
