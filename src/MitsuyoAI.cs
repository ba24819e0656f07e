/*
 * Drives a pursuer that walks the target-point graph from BaseAI and breaks off to chase the
 * player. Update stays idle until the whistle, and stops on time-up, once getFlag is set, or once
 * both catch flags are set. Otherwise it spawns a target point at the player's feet or at the
 * position playerMotion reports, switching to running, or it keeps stepping toward the current
 * point. When it enters that point, OnTriggerEnter clears the chase flags, destroys a spawned
 * point, plays a search motion, and SearchAfterMotion picks the next graph point by the angle to
 * the player three seconds later. PlayDushVoice, which TargetAI calls, sets majiFlag after a
 * delay, and SetSpeed adds it to the speed.
 */
using UnityEngine;
using System.Collections;

public class MitsuyoAI : BaseAI {
	
	/// <summary>
	/// Motion ids for PlayMotion; FALL is also compared with the current motion so that the search
	/// motion does not replace the fall.
	/// </summary>
	private const int WAIT		= 22;
	private const int FALL		= 23;
	private const int SEARCH	= 24;
	private const int LASER		= 25;
	
	// プレイヤー
	public GameObject player;
	// プレイヤー運動制御
	private PlayerMotion playerMotion;

	// 会得フラグ
	private bool getFlag;
	
	// マジフラグ
	private bool majiFlag = false;

	// 発見フラグ
	private bool findFlag;
	
	// 自動生成ターゲットポイントのテンプレート
	public GameObject targetPointPrefab;
	// プレイヤーを追っているフラグ
	private bool goPlayer;

	// Use this for initialization
	protected void Awake () {
		// 透明ならコンポーネントが生成されない仕様を継承するため、非表示対応
		if (!Config.MITSUYO_VISIBLE)
			gameObject.SetActiveRecursively(false);
		
		// This scaled value lasts only until the first SetSpeed call, which rebuilds speed from a
		// 0.001 base.
		speed *= Config.MITSUYO_SPEED;
		playerMotion = (PlayerMotion) player.GetComponent("PlayerMotion");
		
		base.Awake();
	}
	
	// Update is called once per frame
	protected void Update () {
		// ホイッスルを吹くまで、撤退時、会得済みの場合は動かない
		if (!Params.whistle || Params.timeUp || getFlag || (Params.catchUp1 && Params.catchUp2))
			return;

		//move
		if (!IsIgnoreMotion()) {
			// Branches run in priority order. Example: at distance 0.5 with goPlayer false, the
			// first branch spawns a point at the player's feet. goPlayer then keeps the first two
			// branches from spawning a new point every frame until the point is reached.
			if (!goPlayer && MathUtil.GetDistance(gameObject, player) < 0.8f) {
				// player is already near, add target point at one's feet
				targetPoint = CreateTargetPoint(player.transform.position);
				goPlayer = true;
				SetSpeed(true);

			} else if (!goPlayer && playerMotion.IsFoundTarget()) {
				// player moving, follow player
				targetPoint = CreateTargetPoint(playerMotion.GetFindPosition());
				// findFlag marks a chase aimed at the reported position, so the third branch may
				// still move the point to the player's feet while goPlayer is true.
				findFlag = true;
				
				goPlayer = true;
				SetSpeed(true);
			} else if (findFlag && MathUtil.GetDistance(gameObject, player) < 0.8f) {
				// ignore target, go target one's feet
				targetPoint = CreateTargetPoint(player.transform.position);
				findFlag = false;
				
				goPlayer = true;
				SetSpeed(true);
			} else
				MoveTargetPoint();
		}
		
		// catch up judge
		if (Params.failed && !getFlag) {
			// Setting getFlag makes the voice play only once, and the early return in Update
			// freezes all movement from the next frame.
			getFlag = true;
			PlayGetVoice();
		}
	}
	
	/// <summary>
	/// 衝突判定
	/// </summary>
	/// <param name="trigger">衝突対象</param>
	protected void OnTriggerEnter(Collider trigger) {
		GameObject tg = trigger.gameObject;

		// collision judge
		// 1/3で踏む
		if (IsTrap(tg) && Random.Range(1, 4) == 1) {
			TrapAction trap = GetTrapAction(tg);
			if (trap.IsEnabled()) {
				// trap enable
				gameObject.transform.localPosition = tg.transform.localPosition;
				
				// Example: with an anim time of 1 s and a recovery time of 2 s, the hole waits 3.8
				// s and the IsTrapSnea case waits 3 s before backMotion returns.
				if (IsTrapHole(tg)) {
					// 回復時間の分と落下アニメーションの分をターゲットアクションに足しています
					PlayMotion(FALL);
					StartCoroutine(DelayBackMotion(trap.GetAnimTime() + Config.RECOVERY_TIME + 0.8f));
				} else if (IsTrapSnea(tg)) {
					DamageMotion();
					StartCoroutine(DelayBackMotion(trap.GetAnimTime() + Config.RECOVERY_TIME));						
				}
				
				trap.StartAnim();
				
				// An enabled trap drops the majiFlag bonus, which takes effect at the next
				// SetSpeed call.
				if (majiFlag)
					majiFlag = false;
			}
			
		} else if (tg.Equals(targetPoint)) {
			// 対象の前まで来たが見失った
			
			// 先回りフラグを落とす
			findFlag = false;
			// プレイヤーを追っていたフラグを落とす
			goPlayer = false;
			SetSpeed(false);
			
			// target point destroy
			if (IsCreatedSource(targetPoint)) {
				// Only points spawned by CreateTargetPoint are destroyed; graph points survive. A
				// null targetPoint makes MoveTargetPoint and SetTargetPoint fall back to the
				// nearest-distance search.
				Destroy(targetPoint);
				targetPoint = null;
			}
			
			// search
			if (motion < DAMAGE_RIGHT_UP || DAMAGE_LEFT_UP < motion) {
				// The search motion and voice are skipped during damage motions and FALL, so a
				// trap's motion is not overwritten.
				if (motion != FALL) {
					PlaySearchVoice();
					PlayMotion(SEARCH);
				}
			}
			// This is started even when the search motion was skipped, so a new point is always
			// picked after three seconds.
			StartCoroutine(SearchAfterMotion());
		}
	}
	
	/// <summary>
	/// 一定時間後に後ろ向きのモーション（キャラクターでいうと正面を向く）に設定する
	/// </summary>
	/// <param name="delay">一定時間</param>
	private IEnumerator DelayBackMotion(float delay) {
		yield return new WaitForSeconds(delay);
		PlayMotion(backMotion);
	}
	
	/// <summary>
	/// キャラクター状態を無視する
	/// </summary>
	/// <returns>ture:無視、false:有効</returns>
	private bool IsIgnoreMotion() {
		// Any motion id at or above DAMAGE_RIGHT_UP stops Update from moving or retargeting.
		return DAMAGE_RIGHT_UP <= motion;
	}
	
	/// <summary>
	/// 指定された座標にターゲットポイントを作る
	/// </summary>
	/// <param name="makePos">作る座標</param>
	/// <returns>作成したターゲットポイント</returns>
	private GameObject CreateTargetPoint(Vector3 makePos) {
		// reset target point
		if (targetPoint != null && IsCreatedSource(targetPoint)) {
			// The old spawned point is destroyed before a new one is made, so replacing
			// targetPoint leaves no spawned point behind.
			Destroy(targetPoint);
			targetPoint = null;
		}
		
		// make new target point
		GameObject point = (GameObject)Instantiate(targetPointPrefab);
		// The point shares this character's parent, but its position is set in world space.
		point.transform.parent = gameObject.transform.parent;
		point.transform.position = makePos;
		point.transform.rotation = Quaternion.identity;
		
		// set created source
		Navigator nav = (Navigator) point.GetComponent("Navigator");
		// This flag is what IsCreatedSource checks later to decide whether the point is destroyed.
		nav.CreatedSource = true;
		
		return point;
	}
	
	/// <summary>
	/// 指定されたターゲットポイントが自動生成されたものかどうか
	/// </summary>
	/// <param name="point">対象のターゲットポイント</param>
	/// <returns>ture:自動生成、false:他</returns>
	private bool IsCreatedSource(GameObject point) {
		// A point without a Navigator counts as not spawned.
		Navigator nav = (Navigator) point.GetComponent("Navigator");
		return nav != null && nav.CreatedSource;
	}
	
	/// <summary>
	/// 現在地から近いターゲットポイントを設定する
	/// </summary>
	private void SetTargetPoint() {
		// SetNearestTargetPoint(angle) reads the current point's Navigator neighbours, so it can
		// only run when targetPoint is set.
		if (targetPoint == null)
			SetNearestTargetPoint();
		else {
			float angle = MathUtil.GetAngle(gameObject, player);
			if (angle >= 360)
				angle -= 360;
			SetNearestTargetPoint(angle);
		}
	}
	
	/// <summary>
	/// 走行状態を設定する
	/// </summary>
	/// <param name="dush">ture:走行 false:歩行</param>
	private void SetSpeed(bool dush) {
		running = dush;
		// Multipliers: walking gives 1.0, running 1.5, walking with majiFlag 2.0, and running with
		// majiFlag 2.5, each times 0.001 × MITSUYO_SPEED.
		speed = 0.001f * Config.MITSUYO_SPEED * ((dush ? 1.5f : 1f) + (majiFlag ? 1f : 0f));
	}

	/// <summary>
	/// 移動後のモーション
	/// </summary>
	private IEnumerator SearchAfterMotion() {
		yield return new WaitForSeconds(3.0f);
		PlayMotion(backMotion);
		
		SetTargetPoint();
	}
	
	/// <summary>
	/// 探すボイス
	/// </summary>
	private void PlaySearchVoice() {
		// Random.Range with int bounds excludes the upper bound, so the clip suffix is 1 to 3.
		if (!gameObject.audio.isPlaying && !Params.failed) {
			AudioClip clip = (AudioClip) Resources.Load("Voice/Mitsuyo/Move" + Random.Range(1, 4));
			gameObject.audio.clip = clip;
			gameObject.audio.Play();
		}
	}
	
	/// <summary>
	/// シグナルボイス
	/// </summary>
	public void PlaySignalVoice() {
		if (!gameObject.audio.isPlaying && !Params.failed) {
			// The suffix runs from 1 to 6.
			AudioClip clip = (AudioClip) Resources.Load("Voice/Mitsuyo/Signal" + Random.Range(1, 7));
			gameObject.audio.clip = clip;
			gameObject.audio.Play();
		}
	}

	public void PlayDushVoice() {
		StartCoroutine(PlayDushVoice0());
	}
	
	/// <summary>
	/// ダッシュボイス
	/// </summary>
	private IEnumerator PlayDushVoice0() {
		// After three seconds the voice plays even if other audio is playing, and the speed bonus
		// starts at the next SetSpeed call.
		yield return new WaitForSeconds(3.0f);

		AudioClip clip = (AudioClip) Resources.Load("Voice/Mitsuyo/Dush");
		gameObject.audio.clip = clip;
		gameObject.audio.Play();
		
		// マジほにゃフラグを立てる
		majiFlag = true;
	}
	
	/// <summary>
	/// 会得ボイス
	/// </summary>
	private void PlayGetVoice() {
		// The suffix runs from 1 to 4.
		AudioClip clip = (AudioClip) Resources.Load("Voice/Mitsuyo/Get" + Random.Range(1, 5));
		gameObject.audio.clip = clip;
		gameObject.audio.Play();
	}
}
