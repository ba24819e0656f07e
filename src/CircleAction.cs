/*
 * Moves a thrown object outward in one of eight directions once Throw has recorded the player and
 * its facing. It travels at 2 units per second, and only while the player reports IsCircling and
 * the distance is below MAX_DIST. Diagonal steps split the step length by √2, so every direction
 * covers the same distance per frame. GetDistance exposes the accumulated total, which starts at
 * FIRST_DIST rather than zero.
 */
using UnityEngine;

public class CircleAction : MonoBehaviour {

    public const float FIRST_DIST = 0.2f;
    public const float MAX_DIST = 1.5f;

    bool moving = false;
    PlayerMotion player = null;
    int direction = 0;
    /// <summary>
    /// Starts at 0.2, so the object travels at most about 1.3 units before reaching MAX_DIST.
    /// </summary>
    float distance = FIRST_DIST;

    public void Throw(PlayerMotion player) {
        this.player = player;
        this.direction = player.GetDirection();
        this.moving = true;
    }

	// Update is called once per frame
	protected void Update () {

        if (this.moving) {
            // The limit is checked before adding, so the final frame can overshoot MAX_DIST by one
            // step, about 0.033 at 60 fps.
            if (player.IsCircling() && this.distance < MAX_DIST) {
                float length = Time.deltaTime * 2;
                this.distance += length;
                Vector3 pos = gameObject.transform.localPosition;
                // A direction value outside these eight cases still increases distance but leaves
                // the position unchanged.
                switch (this.direction) {
                case BaseMotion.DIR_UP:
                    pos.y += length;
                    break;
                case BaseMotion.DIR_RIGHT_UP:
                    pos.x += length / Mathf.Sqrt(2);
                    pos.y += length / Mathf.Sqrt(2);
                    break;
                case BaseMotion.DIR_RIGHT:
                    pos.x += length;
                    break;
                case BaseMotion.DIR_RIGHT_DOWN:
                    pos.x += length / Mathf.Sqrt(2);
                    pos.y -= length / Mathf.Sqrt(2);
                    break;
                case BaseMotion.DIR_DOWN:
                    pos.y -= length;
                    break;
                case BaseMotion.DIR_LEFT_DOWN:
                    pos.x -= length / Mathf.Sqrt(2);
                    pos.y -= length / Mathf.Sqrt(2);
                    break;
                case BaseMotion.DIR_LEFT:
                    pos.x -= length;
                    break;
                case BaseMotion.DIR_LEFT_UP:
                    pos.x -= length / Mathf.Sqrt(2);
                    pos.y += length / Mathf.Sqrt(2);
                    break;
                }
                gameObject.transform.localPosition = pos;
            }
        }
	}

    public float GetDistance() {
        return this.distance;
    }

}
