/*
 * Moves a sprite leftward on each Update with a slight vertical drift, then puts it back at x 15.5
 * on alternating heights.
 */
using UnityEngine;

public class BirdMotion : MonoBehaviour {

	private int count = 0;
	public float speed = 0.002f;

	protected void Update () {
		Vector3 vec3 = this.transform.localPosition;
		vec3.x -= speed;
		// An even pass count drifts up and an odd one drifts down, by a fifth of the horizontal
		// step.
		if (count % 2 == 0) {
			vec3.y += speed * 0.2f;
		} else {
			vec3.y -= speed * 0.2f;
		}
		// After passing x 0 the count flips, choosing the restart height and the next drift
		// direction.
		if (vec3.x < 0) {
			count++;
			vec3.x = 15.5f;
			if (count % 2 == 0) {
				vec3.y = 5.5f;
			} else {
				vec3.y = 7.5f;
			}
		}
		this.transform.localPosition = vec3;
	}
}
