/*
 * Runs a fleeing character with a life meter that patrols the target-point graph. Each frame,
 * until it is caught, it may spot the player and start a chase, start setting a trap, or move one
 * step and lose DECREASE life. Below 80 life it steers toward waterPoint, where WatchRecovery
 * refills life. Life picks the meter sprite and drives a sweat effect. On entering targetPoint,
 * SetTargetPoint picks the neighbour that points away from the player, or toward water while it is
 * seeking water. CatchUpJudge lowers life and decides a catch; a catch is recorded in Params and
 * destroys the object three seconds later.
 */
using UnityEngine;
using System.Collections;
using System;

public class TargetAI : BaseAI {
	
	/// <summary>
	/// Motion ids for PlayMotion; the end of the FIND motion is caught through the
	/// animation-complete delegate.
	/// </summary>
	public const int WAIT   = 22;
	public const int FALL   = 23;
	public const int TRAP   = 24;
	public const int FIND   = 25;

	/// <summary>
	/// Example: at 0.0075 per patrol frame, life takes about 2,667 moving frames to fall from 100
	/// to below 80, where water seeking starts.
	/// </summary>
	private const float MAX_LIFE	= 100;	// 体力
	public const float RECOVERY		= 1;	// 回復する量
	public const float DECREASE		= 0.0075f;	// メーターが減る量
	/// <summary>
	/// FindResetTimer waits this many seconds between checks of whether to end a chase.
	/// </summary>
	private const float FIND_RESET	= 10;	// 探し中の復帰時間
	private const float FIND_SPEED	= 2;	// ダッシュ時の速度係数
	
	// キャラクター名
	public string charaName;
	// アイテム
	public GameObject item;
	
	// 番号
	public int no = 1;
	
	// 体力
	private float life = MAX_LIFE;

	// プレイヤー
	public GameObject player;
	// みつよ
	public GameObject mitsuyo;
	// プレイヤー運動制御
	private PlayerMotion playerMotion;
	
	// 発見フラグ
	private bool findPlayer;

	// 視野
	private float viewAngle = 60;
	
	// 水飲み場
	public GameObject waterPoint;
	// 水飲みフラグ
	private bool priorWater;
	
	// 回復エフェクト
	public GameObject recoveryEffect;
	// 回復中フラグ
	private bool recovery;
	
	// 状態変化
	private tk2dSprite lifeSprite;
	/// <summary>
	/// The meter uses lifeId and the six ids after it, so those sprites must be consecutive in the
	/// collection.
	/// </summary>
	private int lifeId;
	
	// 汗エフェクト
	public GameObject sweatPrefab;
	private tk2dAnimatedSprite sweatAnim;
	
	// トラップ設置中フラグ
	private bool trapping;
	/// <summary>
	/// Each trap start increments trapId; a TrapSettingAction whose captured id no longer matches
	/// does not use the item.
	/// </summary>
	private int trapId;
	
	// 前回の向き
	private int backDir = DIR_DOWN;
	
	// 会得フラグ
	private bool catchUp = false;
	
	// 賭け終わった音声
	private bool successVoice = false;
	
	// Use this for initialization
	protected void Awake () {
		// プレイヤーの有無
		bool noPlayer = player == null;
		// 透明ならコンポーネントが生成されない仕様を継承するため、非表示対応
		if (!Config.TARGET_VISIBLE)
			gameObject.SetActiveRecursively(false);
			
		// SetSpeed later overwrites this scaled value from a 0.001 base.
		speed *= Config.TARGET_SPEED;
		if (!noPlayer)
			playerMotion = (PlayerMotion) player.GetComponent("PlayerMotion");
		
		// ライフ表示スプライトを探す
		for (int i = 0; i < gameObject.transform.GetChildCount(); i++) {
			// The first child named Life supplies the meter sprite that Update rewrites every
			// frame.
			Transform chi = gameObject.transform.GetChild(i);
			if ("Life".Equals(chi.gameObject.name)) {
				// 対象発見
				lifeSprite = (tk2dSprite)chi.gameObject.GetComponent("tk2dSprite");
				lifeId = lifeSprite.GetSpriteIdByName("TargetLife/0x0");
				break;
			}
		}
		// With no player, the meter is hidden and OnTriggerEnter returns at once.
		if (noPlayer) {
			// デバグ用に止めています。
			lifeSprite.renderer.enabled = false;
		}
					
		// アプリグローバルにオブジェクトの名前を登録するのよ（メッセージボードで参照するため）
		if (!noPlayer) {
			// Names are stored uppercased; any no other than 2 goes to slot 1.
			if (no == 2)
				Params.targetName2 = gameObject.name.ToUpper();
			else
				Params.targetName1 = gameObject.name.ToUpper();
		}
		
		base.Awake();
	}

	// Update is called once per frame
	protected void Update () {
		// ターゲットの時は動かない
		// ホイッスルを吹くまで、時間切れ、逃げ切り、会得済みの場合は動かない
		if (!Params.whistle || Params.timeUp || successVoice)
			return;

		// 状態変化
		if (!catchUp) {

			// モーション
			if (!IsIgnoreMotion()) {
				// モーション中は無視する
				if (!findPlayer && IsViewingPlayer()) {
					// findPlayer becomes true only when the find animation completes, in
					// FindMotionCompletion, so in the meantime the chase branch can run again.
					FindMotion();
					SetSpeed(true);
				} else {
					// 水飲みフラグを立てる
					if (!findPlayer && !priorWater && life < 80)
						priorWater = true;
						
					// A trap is only started while not chasing and not seeking water;
					// SetTrapDirection and TrapSettingAction then run side by side.
					if (!findPlayer && !priorWater && r.Next(800) == 1) {
						trapId++;
						trapping = true;
						PlayMotion(TRAP);
						StartCoroutine(SetTrapDirection());
						StartCoroutine(TrapSettingAction());
					} else {
						// ターゲット巡回
						MoveTargetPoint();
						// 体力減
						life -= DECREASE;
						if (life < 0) life = 0;
					}
				}
			} else if (recovery && !findPlayer && IsViewingPlayer()) {
				// 回復中、プレイヤーに追いかけられたら回復キャンセル
				recovery = false;
				// Clearing recovery makes WatchRecovery stop at its next 0.05 s tick.
				priorWater = false;
				FindMotion();
				SetSpeed(true);
			}
			
			// 疲労状態ゲージの設定
			float ratio = life / MAX_LIFE;
			// The thresholds are strict. Example: life 65 gives ratio 0.65 and lifeId+2, while a
			// ratio of exactly 0.9 gives lifeId+1.
			if (ratio > 0.9f) {
				lifeSprite.spriteId = lifeId;
			} else if (ratio > 0.7f) {
				lifeSprite.spriteId = lifeId + 1;
			} else if (ratio > 0.5f) {
				lifeSprite.spriteId = lifeId + 2;
			} else if (ratio > 0.3f) {
				lifeSprite.spriteId = lifeId + 3;
			} else if (ratio > 0.2f) {
				lifeSprite.spriteId = lifeId + 4;
			} else if (ratio > 0.1f) {
				lifeSprite.spriteId = lifeId + 5;
			} else {
				lifeSprite.spriteId = lifeId + 6;
			}
			// 疲労状態エフェクトの設定
			if (ratio <= 0.3f) {
				// At 0.3 or below the sweat always shows, at 14 fps when running and 7 when
				// walking. Between 0.3 and 0.7 it shows only while running, at 7 fps. Above 0.7 it
				// is hidden.
				CreateSweat();
				if (running) {
					if (sweatAnim.CurrentClip != null && sweatAnim.CurrentClip.fps != 14)
						sweatAnim.CurrentClip.fps = 14;
				} else {
					if (sweatAnim.CurrentClip != null && sweatAnim.CurrentClip.fps != 7)
						sweatAnim.CurrentClip.fps = 7;
				}
				sweatAnim.gameObject.renderer.enabled = true;
				sweatAnim.Start();
				sweatAnim.Resume();
				
			} else if (ratio <= 0.7f) {
				if (running) {
					CreateSweat();
					if (sweatAnim.CurrentClip != null && sweatAnim.CurrentClip.fps != 7)
						sweatAnim.CurrentClip.fps = 7;
					sweatAnim.gameObject.renderer.enabled = true;
					sweatAnim.Start();
					sweatAnim.Resume();
				} else {
					// 歩いている場合
					if (sweatAnim != null && sweatAnim.Playing) {
						sweatAnim.Pause();
						sweatAnim.gameObject.renderer.enabled = false;
					}
				}
			} else {
				if (sweatAnim != null && sweatAnim.Playing) {
					sweatAnim.Pause();
					sweatAnim.gameObject.renderer.enabled = false;
				}
			}
		}
		
		// 救失敗音声
		if (Params.failed && !successVoice) {
			// successVoice is set once, and the early return in Update then stops this object for
			// good. No 1 speaks only if not caught; no 2 speaks only if no 1 was caught and no 2
			// was not.
			successVoice = true;
			if (no == 1 && !Params.catchUp1) {
				PlaySuccessVoice();
			} else if (no == 2 && Params.catchUp1 && !Params.catchUp2) {
				PlaySuccessVoice();
			}
		}
	}
	
	/// <summary>
	/// 位置情報2つ分を入れ替える
	/// </summary>
	private void ChangeTargetPoint() {
		if (targetPointBack != null) {
			if (targetPointBack.Equals(targetPointEnter))
				SetTargetPoint();
			else {
				GameObject temp = targetPoint;
				targetPoint = targetPointBack;
				targetPointBack = temp;
			}
		}
	}

	/// <summary>
	/// 会得
	/// </summary>
	/// <returns>ture:会得' false:会得不可</returns>
	public bool CatchUpJudge() {
		// Life above 30 loses 15 first. Example: life 60 becomes 45, and with r.Next(40) returning
		// 10 the threshold is 60, so 45 succeeds.
		if (life > 30)
			life -= 15;
		if (life <= (70 - r.Next(40))) {
			PlayGettingVoice();
			if (no == 2) {
				Params.catchUp2 = true;
				// The stored time is the elapsed time: the limit minus the remaining time.
				Params.catchUpTime2 = Config.TIME_LIMIT - Params.restTime;
			} else {
				Params.catchUp1 = true;
				Params.catchUpTime1 = Config.TIME_LIMIT - Params.restTime;
			}
			
			// 逃げ2匹いる状態のとき
			// かつ、もう片方がまだ生存している場合
			// マジほにゃ〜発動
			if ((Params.catchUp1 && !Params.catchUp2) || (!Params.catchUp1 && Params.catchUp2)) {
				// This fires only when exactly one catch flag is set, so the first catch of two
				// sets MitsuyoAI's speed bonus and the second does not.
				MitsuyoAI mts = (MitsuyoAI) mitsuyo.GetComponent("MitsuyoAI");
				mts.PlayDushVoice();
			}
			
			// Setting catchUp stops the state block in Update and keeps DelayBackMotion from
			// replacing the WAIT motion.
			StartCoroutine(GettingEvent());
			catchUp = true;
			return true;
		} else
			return false;
	}

	/// <summary>
    /// 衝突判定
    /// </summary>
	/// <param name="trigger">衝突対象</param>
	protected void OnTriggerEnter(Collider trigger) {
		GameObject tg = trigger.gameObject;
		if (player == null)
			return;
		
		// collision judge
		if (IsTrap(tg)) {
			// 罠を踏んだ
			TrapAction trap = GetTrapAction(tg);
			if (trap.IsEnabled()) {
				gameObject.transform.localPosition = tg.transform.localPosition;
				if (IsTrapHole(tg)) {
					// 回復時間の分と落下アニメーションの分をターゲットアクションに足しています
					PlayMotion(FALL);
					// A hole costs 20 life and the other trap kind 10, both clamped at 0; both
					// share the same delay before backMotion.
					life -= 20;
					if (life < 0) life = 0;
				} else if (IsTrapSnea(tg)) {
					DamageMotion();
					life -= 10;
					if (life < 0) life = 0;
				}
				trap.StartAnim();
				PlayDamageVoice();
				StartCoroutine(DelayBackMotion(trap.GetAnimTime() + Config.RECOVERY_TIME));				
			}
			
		} else if (waterPoint.Equals(tg) && priorWater && !findPlayer) {
			// 水飲みフラグをおろす
			recovery = true;
			// Water only counts when it is being sought and no chase is on.
			priorWater = false;
			
			// 立ち止まる
			// 水飲みモーション
			PlayRecoverySe();
			PlayMotion(WAIT);
			
			// モーション再生後は、プレイヤーが来たら追いかけられるよう
			// 正面を向く必要がある
			direction = DIR_DOWN;
			
			// 回復エフェクト
			GameObject eff = (GameObject) Instantiate(recoveryEffect);
			// The effect becomes a child of this character; WatchRecovery destroys it when
			// recovery ends.
			eff.transform.parent = this.gameObject.transform;
			eff.transform.localPosition = new Vector3(0, 0.3f, -0.1f);
			tk2dAnimatedSprite anim = (tk2dAnimatedSprite)eff.gameObject.GetComponent("tk2dAnimatedSprite");
			StartCoroutine(WatchRecovery(anim));
			
			// 水飲み前の目標地点を保存しておく
			targetPointEnter = targetPoint;
		
		} else if (IsItem(tg)) {
			ItemAction action = GetItemAction(tg);
			if (action != null && action.IsEnabled()) {
				// The last enabled item touched replaces item. TrapSettingAction reads item, so it
				// must be assigned before a trap starts.
				item = tg;
				tg.audio.Play();
			}
		
		} else if (targetPoint.Equals(tg)) {
			// 最後に一時停止した場所
			targetPointEnter = targetPoint;
			
			// 別のターゲットポイントを設定する
			SetTargetPoint();
		}
	}
	
	protected void OnTriggerExit(Collider trigger) {
		GameObject tg = trigger.gameObject;
		
		// 通過フラグを落とす
		if (targetPointEnter != null && tg.GetComponent("Navigator") != null) {
			// Leaving any object with a Navigator clears it, not only the recorded point.
			targetPointEnter = null;
		}
	}
	
	/// <summary>
	/// 現在地から近いターゲットポイントを設定する
	/// </summary>
	private void SetTargetPoint() {
		// SetNearestTargetPoint(angle) needs targetPoint set, because it reads that point's
		// neighbours.
		float angle = 0;
		// プレイヤー捜索中、水飲み場を探しに行
		if (!findPlayer && priorWater && !recovery)
			angle = MathUtil.GetAngle(gameObject, waterPoint);
		else
			angle = MathUtil.GetAngle(gameObject, player) + 180;
		
		// Example: with the player at 300°, the flee angle 480 becomes 120.
		if (angle >= 360)
			angle -= 360;
		SetNearestTargetPoint(angle);
	}
	
	/// <summary>
	/// プレイヤーを視野にいれているかどうか
	/// </summary>
	/// <returns>true:視野に入っている false:視野外</returns>
	private bool IsViewingPlayer() {
		// プレイヤーに対する角度
		float angle = MathUtil.GetAngle(gameObject, player);
		
		// 視野に入っているかどうか
		bool flag = false;
		// 正面のモーション
		switch (direction) {
		case DIR_UP:
			// With viewAngle 60 each cone spans 120°. DIR_UP also checks around 360, so an angle
			// of 350 falls inside it (300 < 350 < 420).
			flag = IsInAngle(angle, 0) || IsInAngle(angle, 360);
			break;
		case DIR_RIGHT_UP:
			flag = IsInAngle(angle, 45);
			break;
		case DIR_RIGHT:
			flag = IsInAngle(angle, 90);
			break;
		case DIR_RIGHT_DOWN:
			flag = IsInAngle(angle, 135);
			break;
		case DIR_DOWN:
			flag = IsInAngle(angle, 180);
			break;
		case DIR_LEFT_DOWN:
			flag = IsInAngle(angle, 225);
			break;
		case DIR_LEFT:
			flag = IsInAngle(angle, 270);
			break;
		case DIR_LEFT_UP:
			flag = IsInAngle(angle, 315);
			break;
		}
		// プレイヤーが近い場合はそのまま
		float dist = MathUtil.GetDistance(gameObject, player);
		// Inside the cone, the player must be within 0.8 to count. Outside it, a running player is
		// noticed within 0.3 and a walking player within 0.15.
		if (flag) {
			if (dist > 0.8f) {
				flag = false;
			}
		} else {
			// プレイヤーの状態によって範囲を広げる
			if (playerMotion.IsRunning()) {
				if (dist < 0.3f) {
					flag = true;
				}
			} else if (playerMotion.IsWalking()) {
				if (dist < 0.15f) {
					flag = true;
				}
			}
		}
		return flag;
	}
	
	private IEnumerator TrapSettingAction() {
		// The id is captured at start so the final check can tell whether a newer trap has begun.
		int thisId = trapId;
		float time = 0;
		while (true) {
			// Every 0.05 s tick checks for the player first; spotting the player drops the trap,
			// restores the facing and starts a chase.
			if (!findPlayer && IsViewingPlayer()) {
				direction = backDir;
				FindMotion();
				SetSpeed(true);
				trapping = false;
				yield break;
			}
			
			time += 0.05f;
			// A Shovel takes 2.5 times as long, truncated to whole seconds. Example: a trap time
			// of 3 gives 7.5, which becomes 7. Time advances by 0.05 per tick, not by measured
			// time.
			float trapTime = "Shovel".Equals(item.name) ? (int)(Config.TRAP_TIME * 2.5f) : Config.TRAP_TIME;
			if (time >= trapTime) {
				direction = backDir;
				break;
			}
			yield return new WaitForSeconds(0.05f);
		}
		// The item is used only if this trap is still the current one and was not interrupted.
		if (trapping && thisId == trapId) {
			trapping = false;
			GetItemAction(item).Use(gameObject);
			PlayMotion(backMotion);
		}
	}
	
	private IEnumerator SetTrapDirection() {
		// After 1 s, if the trap is still being set, the current facing is saved and the creature
		// faces up while setting; backDir restores it.
		yield return new WaitForSeconds(1.0f);
		// If the trap ended within the first second, backDir keeps its old value.
		if (!trapping)
			yield break;
		backDir = direction;
		direction = DIR_UP;
	}

	/// <summary>
	/// キャラクター状態を無視する
	/// </summary>
	/// <returns>ture:無視、false:有効</returns>
	private bool IsIgnoreMotion() {
		return DAMAGE_RIGHT_UP <= motion;
	}
	
	/// <summary>
	/// 指定された角度が許容範囲に入っているかどうか
	/// </summary>
	/// <param name="pAngle">プレイヤー</param>
	/// <param name="aAngle">自分を中心とした対象の角度</param>
	/// <returns>true:視野内 false:視野外</returns>
	private bool IsInAngle(float pAngle, float aAngle) {
		// Both bounds are exclusive, so a player exactly 60° off-axis is outside the cone.
		return (aAngle - viewAngle < pAngle) && (pAngle < aAngle + viewAngle);
	}
	
	/// <summary>
	/// 一定時間後に後ろ向きのモーション（キャラクターでいうと正面を向く）に設定する
	/// </summary>
	/// <param name="delay">一定時間</param>
	private IEnumerator DelayBackMotion(float delay) {
		yield return new WaitForSeconds(delay);
		// Once caught, the WAIT motion from GettingEvent is left in place.
		if (!catchUp)
			PlayMotion(backMotion);
	}

	/// <summary>
	/// 探索モーション
	/// </summary>
	private void FindMotion() {
		// 音
		PlayFindSe();
		
		PlayMotion(FIND);
		playerMotion.NoticeFindTarget();
		
		// The delegate is attached after PlayMotion(FIND), so it fires when the find animation
		// completes.
		anim.animationCompleteDelegate =
				new tk2dAnimatedSprite.AnimationCompleteDelegate(FindMotionCompletion);
	}
	
	/// <summary>
	/// 探索モーションが終了したらプレイヤーを追う
	/// </summary>
	private void FindMotionCompletion(tk2dAnimatedSprite sprite, int clipId) {
		// Clearing the delegate first keeps later animations from triggering the chase again.
		anim.animationCompleteDelegate = null;
		findPlayer = true;
		PlayMotion(backMotion);
		StartCoroutine(FindResetTimer());
	}

	/// <summary>
	/// プレイヤーを追うのをやめる
	/// </summary>
	private IEnumerator FindResetTimer() {
		yield return new WaitForSeconds(FIND_RESET);
		// The chase ends only if the player is more than 1 away; otherwise another 10 s wait
		// starts, for example at distance 0.9.
		if (MathUtil.GetDistance(gameObject, player) > 1f) {
			findPlayer = false;
			SetSpeed(false);
		} else {
			StartCoroutine(FindResetTimer());
		}
	}
	
	/// <summary>
	/// プレイヤーが水呑み場にいる間、回復処理を行う
	/// </summary>
	/// <param name="anim">回復モーション</param>
	private IEnumerator WatchRecovery(tk2dAnimatedSprite anim) {
		bool forceClose = false;
		// Life gains 1 per 0.05 s tick, about 20 per second, so refilling from 70 takes 30 ticks
		// (about 1.5 s). Fractional life can overshoot, which the clamp below fixes.
		while (life < MAX_LIFE) {
			if (!recovery) {
				StopRecoverySe();
				forceClose = true;
				break;
			}
			life += 1;
			yield return new WaitForSeconds(0.05f);
		}
		if (life > MAX_LIFE) life = MAX_LIFE;  
		
		// A forced stop keeps the motion set by whoever cleared recovery.
		if (!forceClose) {
			StopRecoverySe();
			PlayMotion(backMotion);
		}
		
		Destroy(anim.gameObject);
		
		// ターゲットポイントを水飲み場の前に戻す
		if (targetPointBack != waterPoint)
			SetTargetPoint();
		
		recovery = false;
		priorWater = false;
	}

	/// <summary>
	/// 水飲みSE
	/// </summary>
	private void PlayRecoverySe() {
		// The clip loops, and StopRecoverySe only stops looping audio, so a one-shot voice is not
		// cut off.
		AudioClip clip = (AudioClip)Resources.Load("Se/ActRecovery");
		gameObject.audio.clip = clip;
		gameObject.audio.loop = true;
		gameObject.audio.volume = 0.5f;
		gameObject.audio.Play();
	}

	/// <summary>
	/// 水飲みSEをやめる
	/// </summary>
	private void StopRecoverySe() {
		if (gameObject.audio.isPlaying && gameObject.audio.loop) {
			gameObject.audio.loop = false;
			gameObject.audio.Stop();
		}
	}
	
	/// <summary>
	/// 発見SE
	/// </summary>
	private void PlayFindSe() {
		AudioClip clip = (AudioClip)Resources.Load("Se/ActPlayerIn");
		gameObject.audio.clip = clip;
		gameObject.audio.loop = false;
		gameObject.audio.volume = 0.5f;
		gameObject.audio.Play();
		
		// Each find also asks MitsuyoAI for a signal voice, which plays only if its audio is idle.
		MitsuyoAI mts = (MitsuyoAI) mitsuyo.GetComponent("MitsuyoAI");
		mts.PlaySignalVoice();
	}
	
	/// <summary>
	/// 汗の生成
	/// </summary>
	private void CreateSweat() {
		// The sweat object is created once, as a child at a fixed offset, and reused afterwards.
		if (sweatAnim == null) {
        	GameObject sw = (GameObject) Instantiate(sweatPrefab);
			sw.name = "Sweat";
			sw.transform.parent = gameObject.transform;
			sw.transform.localPosition = new Vector3(0.08f, 0.45f, 0);
			sweatAnim = (tk2dAnimatedSprite)sw.GetComponent("tk2dAnimatedSprite");
		}
	}
	
	/// <summary>
	/// 回復中かどうか
	/// </summary>
	/// <returns>true:回復中 false:他</returns>
	public bool IsRecovery() {
		return recovery;
	}
	
	/// <summary>
	/// 動作状態を設定する
	/// </summary>
	/// <param name="dush">true:捜索中</param>
	private void SetSpeed(bool dush) {
		running = dush;
		// Chasing doubles the speed, since FIND_SPEED is 2.
		speed = 0.001f * Config.TARGET_SPEED * ((dush) ? FIND_SPEED : 1);
	}
	
	// 会得時のイベント
	private IEnumerator GettingEvent() {
		PlayMotion(WAIT);
		yield return new WaitForSeconds(3.0f);
		// Destroying the object also ends every coroutine still running on it.
		Destroy(gameObject);
	}
	
	/// <summary>
	/// ダメージSE
	/// </summary>
	private void PlayDamageVoice() {
		// The clip path uses the object's name, so Resources must hold a Voice folder under that
		// name.
		AudioClip clip = (AudioClip)Resources.Load("Voice/" + gameObject.name + "/Damage");
		gameObject.audio.clip = clip;
		gameObject.audio.loop = false;
		gameObject.audio.volume = 0.8f;
		gameObject.audio.Play();
	}
	
	/// <summary>
	/// 会得ボイス
	/// </summary>
	private void PlayGettingVoice() {
		AudioClip clip = (AudioClip)Resources.Load("Voice/" + gameObject.name + "/Getting");
		gameObject.audio.clip = clip;
		gameObject.audio.loop = false;
		gameObject.audio.volume = 0.8f;
		gameObject.audio.Play();
	}
	
	/// <summary>
	/// 逃げ切りボイス
	/// </summary>
	private void PlaySuccessVoice() {
		AudioClip clip = (AudioClip)Resources.Load("Voice/" + gameObject.name + "/Success");
		gameObject.audio.clip = clip;
		gameObject.audio.loop = false;
		gameObject.audio.volume = 0.8f;
		gameObject.audio.Play();
	}
}
