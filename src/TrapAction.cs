/*
 * A placed trap becomes enabled once a collider leaves its trigger, and stops counting as enabled
 * once StartAnim marks it used. Without trapAnim, it hides, plays its sound and destroys itself
 * after the clip's length. With trapAnim, it hides, spawns the animation just above itself and
 * plays it. When the animation completes, it waits Config.RECOVERY_TIME and then destroys both
 * objects.
 */
using UnityEngine;
using System.Collections;

public class TrapAction : MonoBehaviour {

    public GameObject trapAnim = null;
    public GameObject trapAnimObj = null;

    private bool enable = false;
    private bool used = false;

    public void StartAnim() {
        // Set first, so IsEnabled turns false at once and the trap cannot fire a second time.
        this.used = true;
        if (trapAnim == null) {
            StartCoroutine(DestroyAfterPlaySe());
        } else {
            gameObject.renderer.enabled = false;
            trapAnimObj = (GameObject)Instantiate(trapAnim);
            trapAnimObj.transform.parent = gameObject.transform.parent;
            trapAnimObj.transform.localRotation = gameObject.transform.localRotation;
            Vector3 pos = gameObject.transform.localPosition;
            pos.y += 0.1f;
            pos.z += 0.1f; //CAUTION
            trapAnimObj.transform.localPosition = pos;
            if (gameObject.audio != null && gameObject.audio.clip != null) {
                gameObject.audio.Play();
            }
            tk2dAnimatedSprite anim = (tk2dAnimatedSprite)trapAnimObj.GetComponent("tk2dAnimatedSprite");
            // MotionCompletion clears this delegate so the completion is handled only once.
            anim.animationCompleteDelegate = this.MotionCompletion;
            anim.Play();
        }
    }

    IEnumerator DestroyAfterPlaySe() {
        float waitTime = 0f;
        if (gameObject.audio != null && gameObject.audio.clip != null) {
            waitTime = gameObject.audio.clip.length;
            gameObject.audio.Play();
        }
        gameObject.renderer.enabled = false;

        // With no audio clip the wait is zero, so the trap is destroyed right after this yield.
        yield return new WaitForSeconds(waitTime);
        Destroy(gameObject);
    }

    void OnTriggerExit(Collider target) {
        enable = true;
    }

    public bool IsEnabled() {
        return this.enable && !this.used;
    }

    protected void MotionCompletion(tk2dAnimatedSprite sprite, int clipId) {
        sprite.animationCompleteDelegate = null;

        StartCoroutine(Finish());
    }

    IEnumerator Finish() {
        // Wait
        yield return new WaitForSeconds(Config.RECOVERY_TIME);

        Destroy(trapAnimObj);
        Destroy(gameObject);
    }

    /// <summary>
    /// These are fixed durations, not read from the clip or the animation.
    /// </summary>
    public float GetAnimTime() {
        if (trapAnim == null) {
            return 0.5f;
        } else {
            return 2.0f;
        }
    }
}
