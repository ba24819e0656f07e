/*
 * Fills a progress sprite vertically over endTime seconds. Start finds the child named "Pgs" and
 * sets the duration. Update grows the bar's y scale from 0 to 1 until EndEvent stops it and swaps
 * both sprites to their finished images.
 */
using UnityEngine;
using System;

public class TrapPgsAction : MonoBehaviour {

    tk2dSprite pgs = null;
    float nowTime = 0;
    bool endFlag = false;
    float endTime = Config.TRAP_TIME;

    protected void Start() {

        for (int i = 0; i < gameObject.transform.childCount; i++) {
            GameObject obj = gameObject.transform.GetChild(i).gameObject;
            if ("Pgs".Equals(obj.name)) {
                pgs = (tk2dSprite)obj.GetComponent("tk2dSprite");
                break;
            }
        }

        if (Params.item != null) {
            // The Shovel multiplier is truncated to an int, so a TRAP_TIME of 3 gives 7, not 7.5.
            endTime = ("Shovel".Equals(Params.item.name)) ? (int)(Config.TRAP_TIME * 2.5f) : Config.TRAP_TIME;
        }
    }

    // Update is called once per frame
    protected void Update () {

        if (endFlag == false) {

            if (pgs != null && pgs.gameObject.renderer.enabled == false) {
                pgs.gameObject.renderer.enabled = true;
            }

            nowTime += Time.deltaTime;
            // Clamping keeps the scale at exactly 1 once time runs out.
            if (nowTime >= endTime) {
                nowTime = endTime;
            }
            pgs.scale = new Vector3(1, nowTime / endTime, 1);
        }

    }

    public void EndEvent() {
        endFlag = true;

        pgs.spriteId = pgs.GetSpriteIdByName("TrapProgress/0x3");
        tk2dSprite sp = (tk2dSprite)gameObject.GetComponent("tk2dSprite");
        sp.spriteId = sp.GetSpriteIdByName("TrapProgress/0x1");
    }
}
