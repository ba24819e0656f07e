/*
 * Steers the player character along the target-point graph, always running. Update moves toward
 * targetPoint unless play has not started, time is up, play has failed, or a damage-range motion
 * is active. Touching target1 or target2 switches the heading to the other one. On entering
 * targetPoint, SetTargetPoint chooses the neighbour whose direction best matches the angle to the
 * current heading.
 */
using UnityEngine;
using System.Collections;

public class PlayerAI : BaseAI
{
	private const int WAIT   	= 12;
	private const int FALL   	= 28;
	private const int SEARCH 	= -1;
	private const int LASER  	= -1;
	
	private GameObject target;
	
	public GameObject target1;
	public GameObject target2;
	
	// Use this for initialization
	protected void Awake () {		
		speed *= Config.PLAYER_SPEED;
		
		// Nothing in this class clears running, so every MoveTargetPoint call runs.
		running = true;
		target = target1;
		
		base.Awake();
	}
	
	// Update is called once per frame
	protected void Update () {
		// 笛を吹くまで、時間切れ、失敗時は動かない
		if (!Params.whistle || Params.timeUp || Params.failed) {
			return;
		}
		
		//move
		if (!IsIgnoreMotion()) {
			MoveTargetPoint();
		}
	}
	
	/// <summary>
	/// 衝突判定
	/// </summary>
	/// <param name="trigger">衝突対象</param>
	protected void OnTriggerEnter(Collider trigger) {
		GameObject tg = trigger.gameObject;

		// collision judge
		if (IsTrap(tg)) {
			// 罠を踏んだ
			TrapAction trap = GetTrapAction(tg);
			gameObject.transform.localPosition = tg.transform.localPosition;
			if (IsTrapHole(tg)) {
				// 回復時間の分と落下アニメーションの分をターゲットアクションに足しています
				PlayMotion(FALL);
				StartCoroutine(DelayBackMotion(trap.GetAnimTime() + Config.RECOVERY_TIME + 0.8f));
			} else if (IsTrapSnea(tg)) {
				DamageMotion();
				StartCoroutine(DelayBackMotion(trap.GetAnimTime() + Config.RECOVERY_TIME));				
			}
			trap.StartAnim();
			
		} else if (tg.Equals(target1)) {
			// target1
			target = target2;
			
		} else if (tg.Equals(target2)) {
			// target2
			target = target1;
		
		} else if (tg.Equals(targetPoint)) {
			// ターゲットポイントに入った
			
			// 別のターゲットポイントを設定する
			SetTargetPoint();
		}
	}
	
	private IEnumerator DelayBackMotion(float delay) {
		yield return new WaitForSeconds(delay);
		PlayMotion(backMotion);
	}
	
	/// <summary>
	/// キャラクター状態を無視する
	/// </summary>
	/// <returns>ture:無視、false:有効</returns>
	private bool IsIgnoreMotion() {
		return DAMAGE_RIGHT_UP <= motion;
	}
	
	/// <summary>
	/// 現在地から近いターゲットポイントを設定する
	/// </summary>
	private void SetTargetPoint() {
		if (targetPoint == null)
			SetNearestTargetPoint();
		else {
			// The angle is taken toward the alternating target, not toward a chaser.
			float angle = MathUtil.GetAngle(gameObject, target);
			if (angle >= 360)
				angle -= 360;
			SetNearestTargetPoint(angle);
		}
	}
}
