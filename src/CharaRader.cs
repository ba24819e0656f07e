/*
 * Draws a small radar around the player, showing markers for two targets and a third character.
 * Awake finds the three marker children by name, or destroys the radar when Config.GUI_VISIBLE is
 * false. Each Update places every marker at its object's offset from the player, scaled down by
 * SCALE. A marker is shown only inside the ±0.2 square. Target markers also hide once their
 * Params.catchUp flag is set or the target is unassigned.
 */
using UnityEngine;
using System;

// Mission0用
public class CharaRader : MonoBehaviour {

    /// <summary>
    /// Converts world offsets to radar offsets. A target 2 units right of the player lands at x =
    /// 0.15, inside the 0.2 limit. At 3 units it lands at 0.225 and is hidden, so the visible range
    /// is about 2.67 units each way.
    /// </summary>
    private const float SCALE = 0.075f;

    public GameObject player = null;
    public GameObject target1 = null;
    public GameObject target2 = null;
    public GameObject mitsuyo = null;

    private GameObject tp1 = null;
    private GameObject tp2 = null;
    private GameObject mp = null;

    void Awake() {
        if (Config.GUI_VISIBLE) {
            for (int i = 0; i < gameObject.transform.GetChildCount(); i++) {
                Transform child = gameObject.transform.GetChild(i);
                if ("Target1".Equals(child.gameObject.name)) {
                    tp1 = child.gameObject;
                } else if ("Target2".Equals(child.gameObject.name)) {
                    tp2 = child.gameObject;
                } else if ("Mitsuyo".Equals(child.gameObject.name)) {
                    mp = child.gameObject;
                }
            }
        } else {
            Destroy(gameObject);
        }
    }

    void Update() {
        Vector3 playerPos = player.transform.localPosition;
        if (target1 != null && Params.catchUp1 == false) {
            Vector3 targetPos = target1.transform.localPosition - playerPos;
            targetPos *= SCALE;
            // The depth is fixed rather than scaled, so every marker keeps the same z whatever
            // depth its target has.
            targetPos.z = -0.1f;
            tp1.transform.localPosition = targetPos;
            tp1.renderer.enabled = ExistDispArea(targetPos);
        } else {
            tp1.renderer.enabled = false;
        }

        if (target2 != null && Params.catchUp2 == false) {
            Vector3 targetPos = target2.transform.localPosition - playerPos;
            targetPos *= SCALE;
            targetPos.z = -0.1f;
            tp2.transform.localPosition = targetPos;
            tp2.renderer.enabled = ExistDispArea(targetPos);
        } else {
            tp2.renderer.enabled = false;
        }

        // There is no else branch here, so when mitsuyo is unassigned this marker keeps its last
        // position and visibility.
        if (mitsuyo != null) {
            Vector3 targetPos = mitsuyo.transform.localPosition - playerPos;
            targetPos *= SCALE;
            targetPos.z = -0.1f; // Hack.
            mp.transform.localPosition = targetPos;
            mp.renderer.enabled = ExistDispArea(targetPos);
        }
    }

    /// <summary>
    /// Takes a Vector2, so the z of the passed Vector3 is dropped. Both bounds are inclusive, which
    /// makes the visible area a square, not a circle.
    /// </summary>
    private bool ExistDispArea(Vector2 pos) {
        return (Mathf.Abs(pos.x) <= 0.2f && Mathf.Abs(pos.y) <= 0.2f) ? true : false;
    }
}
