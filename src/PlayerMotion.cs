/*
 * Drives the player character: joystick input becomes movement plus one of eight run or walk
 * motions, A throws a target circle and then leaps after it, and B sets a trap with the held item.
 * All input is ignored until Params.whistle is set and after failure or time up. cirStatus
 * sequences the throw: NONE, THROW on A down, WAIT on A up, JUMP after 0.4 s, then NONE again via
 * ClearDamageState. Trigger callbacks track overlapping targets, pick up items, spring traps and
 * apply damage.
 */
using UnityEngine;
using System.Collections;

public class PlayerMotion : BaseMotion , ButtonEventListener , JoystickEventListener{
	
	/** キャラクターの動き */
	protected const int UP = RUN_UP;
	protected const int RIGHT_UP = RUN_RIGHT_UP;
	protected const int RIGHT = RUN_RIGHT;
	protected const int RIGHT_DOWN = RUN_RIGHT_DOWN;
	protected const int DOWN = RUN_DOWN;
	protected const int LEFT_DOWN = RUN_LEFT_DOWN;
	protected const int LEFT = RUN_LEFT;
	protected const int LEFT_UP = RUN_LEFT_UP;
	
	protected const int MUP = WALK_UP;
	protected const int MRIGHT_UP = WALK_RIGHT_UP;
	protected const int MRIGHT = WALK_RIGHT;
	protected const int MRIGHT_DOWN = WALK_RIGHT_DOWN;
	protected const int MDOWN = WALK_DOWN;
	protected const int MLEFT_DOWN = WALK_LEFT_DOWN;
	protected const int MLEFT = WALK_LEFT;
	protected const int MLEFT_UP = WALK_LEFT_UP;
	
	/// <summary>
	/// Ids 22 to 44 are motions used only by the player; IsIgnoreMotion and IsDamaging test numeric
	/// ranges, so the order of these values matters.
	/// </summary>
	protected const int JUMP_RIGHT_UP = 22;
	protected const int JUMP_RIGHT = 23;
	protected const int JUMP_RIGHT_DOWN = 24;
	protected const int JUMP_LEFT_DOWN = 25;
	protected const int JUMP_LEFT = 26;
	protected const int JUMP_LEFT_UP = 27;
	
	protected const int FALL = 28;
	protected const int TRAP = 29;
	
	protected const int WIN = 30;
	
	protected const int STOP_UP = 31;
	protected const int STOP_RIGHT_UP = 32;
	protected const int STOP_RIGHT = 33;
	protected const int STOP_RIGHT_DOWN = 34;
	protected const int STOP_DOWN = 35;
	protected const int STOP_LEFT_DOWN = 36;
	protected const int STOP_LEFT = 37;
	protected const int STOP_LEFT_UP = 38;
	
	protected const int CHARGE_RIGHT_UP = 39;
	protected const int CHARGE_RIGHT = 40;
	protected const int CHARGE_RIGHT_DOWN = 41;
	protected const int CHARGE_LEFT_DOWN = 42;
	protected const int CHARGE_LEFT = 43;
	protected const int CHARGE_LEFT_UP = 44;
	
	/** ジョイスティックの動きの設定 */
	private const float JS_MOTION_RANGE = 20.0f; // 動き始める target の絶対値
	/// <summary>
	/// Slope that bounds the sectors: lines y = 0.225x and y = x / 0.225 (about 4.44x) give
	/// straight up, down, left and right about 12.7 degrees either side, leaving the diagonals
	/// about 64.6 degrees wide.
	/// </summary>
	private const float JS_GRADIENT_RATE = 0.225f; // 所定角度の傾き
	
	/** ボタンAの投げるターゲットサークルのステータス設定 */
	protected const int CIRCLE_NONE = 0;		// 通常
	protected const int CIRCLE_THROW = 1;		// 投げている最中
	protected const int CIRCLE_WAIT = 2;		// 待機
	protected const int CIRCLE_JUMP = 3;		// ジャンプ中
	protected const int CIRCLE_DAMAGE = 4;		// 受けてるダメージ中
	protected const int CIRCLE_WALL = 5;		// サークルが何かにブチ当たって動ける状態にない
	
	/** 罠：あなぽこ地面 */
	public GameObject trapProgress;	// 罠を仕掛けブジェクトが出現するプレファブを格納する
	private GameObject trapPgsObj;	// 罠を仕掛けているオブジェクトが入る
	private bool trapping;			// 罠の仕掛け中true
	/// <summary>
	/// Incremented at each trap start, so a DispTrapProgress coroutine from an earlier press can
	/// see it is stale and do nothing.
	/// </summary>
	private int trapId;				// 罠を仕掛けた世代ID
	
	/** ターゲットサークル */
	public GameObject targetCircle;		// ターゲットサークルを格納する
	private GameObject targetCirObj;	// ターゲットサークルが入る
	/// <summary>
	/// Throw and jump phase, one of the CIRCLE_ values; anything other than CIRCLE_NONE blocks
	/// joystick input.
	/// </summary>
	private int cirStatus;				// 状態
	
	/** サークル関係 */
	private float jumpDist;		// 設定されたジャンプ移動距離
	/// <summary>
	/// Accumulated in Update during a jump and compared with jumpDist to detect landing.
	/// </summary>
	private float moveDist;		// 移動した距離
	
	/** 見つけたターゲット関係 */
	private bool findTarget = false;
	private Vector3 findPosition = new Vector3(0.0f, 0.0f, 0.0f);
	
	/** タッチしているターゲットリストor取っているアイテム情報 */
	private bool touchTarget;			// ターゲットoperatemanと接触中true
	private bool touchItem;				// アイテムと接触中true
	/// <summary>
	/// Targets overlapping the player, added without duplicates in OnTriggerStay and judged for
	/// capture when a jump lands.
	/// </summary>
	private ArrayList targetList = new ArrayList();	// ターゲット接触リスト

	private ArrayList touchUpList = new ArrayList();
	private ArrayList touchRightList = new ArrayList();
	private ArrayList touchDownList = new ArrayList();
	private ArrayList touchLeftList = new ArrayList();
	
	/** 初期化 */
	protected void Awake() {
		
		// デフォルトパラメータの復元
		Params.Init();
		
		// プレイヤーのスピードを補正
		speed *= Config.PLAYER_SPEED;

		// 基礎動作もろもろ
		base.Awake();
	}
	
	/** ジョイスティック画面入力イベント */
	public void InputEvent(float moveX, float moveY) {
		
		// ホイッスルがなっていないまたはゲームオーバー中は処理をスルー
		if(!Params.whistle || Params.failed || Params.timeUp || cirStatus != CIRCLE_NONE)return;
		
		// 現在のモーションに無視できるモーションがあったら無視する
		if(IsIgnoreMotion())return;
		
		// 各方向に応じたアニメモーションをセットする（※必ず最初にセットしておくこと）
		int newMotion = motion;
		// First sector is up, between the lines y = ±x / 0.225, and the branches below go round
		// clockwise. E.g. (10, 50) meets 50 >= 44.4 and 50 >= -44.4, so it is up, and since 50 >=
		// 20 it runs; input (0, 0) also lands here as MUP.
		if(moveY >= -1.0f / JS_GRADIENT_RATE * moveX && moveY >= 1.0f / JS_GRADIENT_RATE * moveX) {
			if(moveY >= JS_MOTION_RANGE)newMotion = UP; 
			else newMotion = MUP;
			
			// When the inherited stopUp flag is set, the upward component is dropped, while the
			// motion chosen above still plays.
			if(stopUp)moveY = 0;
						
		}else if(moveY < 1.0f / JS_GRADIENT_RATE * moveX && moveY > JS_GRADIENT_RATE * moveX) {
			// Diagonal run threshold is x + y >= 20 × √2 ≈ 28.3, e.g. (20, 20) gives 40 and runs,
			// while (10, 10) gives 20 and walks.
			if(moveY >= -moveX + JS_MOTION_RANGE * Mathf.Sqrt(2)) newMotion = RIGHT_UP; 
			else newMotion = MRIGHT_UP;
			
			if(stopUp)moveY = 0;
			if(stopRight)moveX = 0;
						
		}else if(moveY <= JS_GRADIENT_RATE * moveX && moveY >= -JS_GRADIENT_RATE * moveX) {
			if(moveX >= JS_MOTION_RANGE)newMotion = RIGHT;
			else newMotion = MRIGHT;
			
			if(stopRight)moveX = 0;
						
		}else if(moveY < -JS_GRADIENT_RATE * moveX && moveY > -1.0f / JS_GRADIENT_RATE * moveX) {
			if(moveY <= moveX - JS_MOTION_RANGE * Mathf.Sqrt(2)) newMotion = RIGHT_DOWN; 
			else newMotion = MRIGHT_DOWN;
			
			if(stopRight)moveX = 0;
			if(stopDown)moveY = 0;
						
		}else if(moveY <= -1.0f / JS_GRADIENT_RATE * moveX && moveY <= 1.0f / JS_GRADIENT_RATE * moveX) {
			if(moveY <= -JS_MOTION_RANGE)newMotion = DOWN; 
			else newMotion = MDOWN;
			
			if(stopDown)moveY = 0;
						
		}else if(moveY > 1.0f / JS_GRADIENT_RATE * moveX && moveY < JS_GRADIENT_RATE * moveX) {
			if(moveY <= -moveX - JS_MOTION_RANGE * Mathf.Sqrt(2)) newMotion = LEFT_DOWN; 
			else newMotion = MLEFT_DOWN;
			
			if(stopDown)moveY = 0;
			if(stopLeft)moveX = 0;
						
		}else if(moveY >= JS_GRADIENT_RATE * moveX && moveY <= -JS_GRADIENT_RATE * moveX) {
			if(moveX <= -JS_MOTION_RANGE)newMotion = LEFT; 
			else newMotion = MLEFT;
			
			if(stopLeft)moveX = 0;
						
		}else if(moveY > -JS_GRADIENT_RATE * moveX && moveY < -1.0f / JS_GRADIENT_RATE * moveX) {
			if(moveY >= moveX + JS_MOTION_RANGE*Mathf.Sqrt(2)) newMotion = LEFT_UP; 
			else newMotion = MLEFT_UP;
			
			if(stopLeft)moveX = 0;
			if(stopUp)moveY = 0;
						
		}
		
		// 自身を動かす
		Vector3 tmpPos = transform.localPosition;
		// Movement is input / 15 times speed regardless of walk or run, e.g. input (0, 30) moves 2
		// × speed up in local units on this call.
		tmpPos.x += moveX/15.0f * speed;
		tmpPos.y += moveY/15.0f * speed;
		transform.localPosition = tmpPos;
		
		// モーションを設定する
		if(newMotion != motion)
			PlayMotion(newMotion);
		
		// Clears rigidbody velocity after each input so physics does not carry the player on.
		ResetPower();
	}
	
	/** ジョイスティック開始入力イベント */
	public void InputStartEvent() {
	}
	
	/** ジョイスティック終了入力イベント */
	public void InputEndEvent() {
		
		// ホイッスルがなっていないまたはゲームオーバー中は処理をスルー
		if(!Params.whistle || Params.failed || Params.timeUp || cirStatus != CIRCLE_NONE)return;
		
		// 現在のモーションに無視できるモーションがあったら無視する
		if(IsIgnoreMotion() || rigidbody.isKinematic)return;
		
		// 止まりモーションを設定する
		StopMotion();
	}
	
	/** Aボタン押下開始処理 */
	public void AButtonDownEvent() {
	
		// ホイッスルがなっていないまたはゲームオーバー中は処理をスルー
		if(!Params.whistle || Params.failed || Params.timeUp || IsDamaging() || trapping)return;
		
		// サークル投げ中でない場合に、投げ状態に変更する
		if(cirStatus == CIRCLE_NONE) {
			// THROW is set before the circle is created; from here IsCircling is true and joystick
			// input is blocked.
			cirStatus = CIRCLE_THROW;
			ReadyMortion();
			CreateTargetCircle();
		}
	}
	
	/** Aボタン押下終了処理 */
	public void AButtonUpEvent() {
		
		// ホイッスルがなっていないまたはゲームオーバー中は処理をスルー
		if(!Params.whistle || Params.failed || Params.timeUp || IsDamaging() || trapping)return;
		
		// サークル投げから飛ぶに変更する
		if(cirStatus == CIRCLE_THROW) {
			// WAIT keeps A and the joystick blocked until the coroutine below switches to JUMP.
			cirStatus = CIRCLE_WAIT;
			PlayJumpSe();
			JumpMortion();
			StartCoroutine(JumpTargetCircle());
		}
	}
	
	/** 飛ぶ発射前モーション処理 */
	private void ReadyMortion() {
		// UP uses the left-up charge pose and DOWN the left-down one, since the charge set defined
		// here has no straight up or down ids.
		switch(direction) {
		case UP:
			PlayMotion(CHARGE_LEFT_UP);
			break;
		case RIGHT_UP:
			PlayMotion(CHARGE_RIGHT_UP);
			break;
		case RIGHT:
			PlayMotion(CHARGE_RIGHT);
			break;
		case RIGHT_DOWN:
			PlayMotion(CHARGE_RIGHT_DOWN);
			break;
		case DOWN:
			PlayMotion(CHARGE_LEFT_DOWN);
			break;
		case LEFT_DOWN:
			PlayMotion(CHARGE_LEFT_DOWN);
			break;
		case LEFT:
			PlayMotion(CHARGE_LEFT);
			break;
		case LEFT_UP:
			PlayMotion(CHARGE_LEFT_UP);
			break;
		}
	}
	
	/** 飛ぶ押下下で発射するサークルプレファブを作成する */
	private void CreateTargetCircle() {
		// The circle becomes a sibling of the player under the same parent, so its local position
		// is in the same space as the player's.
		targetCirObj = (GameObject)Instantiate(targetCircle);
		
		// 親子にして、回転と移動は０にそろえる
		targetCirObj.transform.parent = this.gameObject.transform.parent;
		targetCirObj.transform.localRotation = Quaternion.identity;
		
		// 飛ぶ場所を計算して、少しずらした場所に出す
		Vector3 tmpPos = this.gameObject.transform.localPosition;
		// Starts 0.3 above the player, then 0.2 more in the facing direction; diagonals split that
		// as 0.2 / √2 ≈ 0.141 per axis, so the extra offset still has length 0.2.
		tmpPos.y += 0.3f;
		switch(direction) {
		case UP:
			tmpPos.y += 0.2f;
			break;
		case RIGHT_UP:
			tmpPos.x += 0.2f / Mathf.Sqrt(2);
			tmpPos.y += 0.2f / Mathf.Sqrt(2);
			break;
		case RIGHT:
			tmpPos.x += 0.2f;
			break;
		case RIGHT_DOWN:
			tmpPos.x += 0.2f / Mathf.Sqrt(2);
			tmpPos.y -= 0.2f / Mathf.Sqrt(2);
			break;
		case DOWN:
			tmpPos.y -= 0.2f;
			break;
		case LEFT_DOWN:
			tmpPos.x -= 0.2f / Mathf.Sqrt(2);
			tmpPos.y -= 0.2f / Mathf.Sqrt(2);
			break;
		case LEFT:
			tmpPos.x -= 0.2f;
			break;
		case LEFT_UP:
			tmpPos.x -= 0.2f / Mathf.Sqrt(2);
			tmpPos.y += 0.2f / Mathf.Sqrt(2);
			break;
		}
		targetCirObj.transform.localPosition = tmpPos;
		// The circle is handed this player; GetDistance on the same component later sets how far
		// the jump goes.
		GetCircleAction(targetCirObj).Throw(this);
	}
	
	/** 飛ぶ押下で飛ぶモーションを見せる */
	private void JumpMortion() {
		// Same direction mapping as ReadyMortion, with UP and DOWN using the left-facing jump
		// poses.
		switch(direction) {
		case UP:
			PlayMotion(JUMP_LEFT_UP);
			break;
		case RIGHT_UP:
			PlayMotion(JUMP_RIGHT_UP);
			break;
		case RIGHT:
			PlayMotion(JUMP_RIGHT);
			break;
		case RIGHT_DOWN:
			PlayMotion(JUMP_RIGHT_DOWN);
			break;
		case DOWN:
			PlayMotion(JUMP_LEFT_DOWN);
			break;
		case LEFT_DOWN:
			PlayMotion(JUMP_LEFT_DOWN);
			break;
		case LEFT:
			PlayMotion(JUMP_LEFT);
			break;
		case LEFT_UP:
			PlayMotion(JUMP_LEFT_UP);
			break;
		}
	}
	
	/** ターゲットサークルを投げているかを返します */
	public bool IsCircling() {
		// True only in the THROW phase, not during WAIT or JUMP.
		return cirStatus == CIRCLE_THROW;
	}
	
	/** ターゲットサークルをジャンプさせる */
	private IEnumerator JumpTargetCircle() {
		// After 0.4 s the state becomes JUMP and the jump length is read from the circle, so
		// Update starts moving the player only from then.
		yield return new WaitForSeconds(0.4f);
		cirStatus = CIRCLE_JUMP;
		jumpDist = GetCircleAction(targetCirObj).GetDistance();
		moveDist = 0;
	}
	
	/** 継続処理 */
	private void Update () {
		
		// ジャンプ中でなければ、または着地していれば何もしない
		if(cirStatus != CIRCLE_JUMP || moveDist >= jumpDist)return;
		
		// 向いている方向へサークルと同じ速さ（毎秒2）で移動する。0 が上、45度ずつ時計回り
		float length = Time.deltaTime * 2;
		// Travel grows 2 units per second; at 60 fps each frame adds about 0.033, so a jumpDist of
		// 1.0 lands after about 30 frames, and the final step can overshoot slightly.
		moveDist += length;
		Vector3 tmpPos = transform.localPosition;
		// direction × 45 gives degrees clockwise from up: sin feeds x and cos feeds y, so an index
		// of 2 gives 90 degrees and moves along +x only.
		tmpPos.x += length * Mathf.Sin(MathUtil.DigToRad(direction * 45));
		tmpPos.y += length * Mathf.Cos(MathUtil.DigToRad(direction * 45));
		transform.localPosition = tmpPos;
		
		if(moveDist < jumpDist)return;
		
		// 着地：接触しているターゲットを会得判定する（捕まえて消えたターゲットは飛ばす）
		bool caught = false;
		foreach(GameObject obj in targetList) {
			// Every listed target is judged, even after one has already returned true.
			if(obj != null && ((TargetAI)obj.GetComponent("TargetAI")).CatchUpJudge())
				caught = true;
		}
		if(caught) {
			PlayCatchSe();
			PlayMotion(WIN);
		}else {
			PlayNoCatchSe();
			PlayMotion(FALL);
		}
		// The circle is destroyed on landing, but cirStatus stays JUMP until ClearDamageState
		// runs; in the meantime Update returns early because moveDist >= jumpDist.
		Destroy(targetCirObj);
		
		// 一定時間後に動けるように戻す
		StartCoroutine(ClearDamageState());
	}
	
	/// <summary>
	/// Shared by jump landing and trap damage: after RECOVERY_TIME (2 s) it sets cirStatus back to
	/// NONE and plays the stop pose for the current direction.
	/// </summary>
	private IEnumerator ClearDamageState() {
		yield return new WaitForSeconds(Config.RECOVERY_TIME);
		cirStatus = CIRCLE_NONE;
		StopMotion();
	}
	
	/** 止まるモーション処理 */
	protected void StopMotion() {
		// A direction outside the eight run ids leaves the motion unchanged.
		switch(direction) {
		case UP:
			PlayMotion(STOP_UP);
			break;
		case RIGHT_UP:
			PlayMotion(STOP_RIGHT_UP);
			break;
		case RIGHT:
			PlayMotion(STOP_RIGHT);
			break;
		case RIGHT_DOWN:
			PlayMotion(STOP_RIGHT_DOWN);
			break;
		case DOWN:
			PlayMotion(STOP_DOWN);
			break;
		case LEFT_DOWN:
			PlayMotion(STOP_LEFT_DOWN);
			break;
		case LEFT:
			PlayMotion(STOP_LEFT);
			break;
		case LEFT_UP:
			PlayMotion(STOP_LEFT_UP);
			break;
		}
	}
	
	/** Bボタン押下開始処理 */
	public void BButtonDownEvent() {
	
		// ホイッスルがなっていないまたはゲームオーバー中は処理をスルー
		if(!Params.whistle || Params.failed || Params.timeUp || 
			IsDamaging() || cirStatus != CIRCLE_NONE || trapping || trapPgsObj != null)return;

		// 何かしらのアイテムを持っているときだけ使える
		if(Params.item != null) {
			// 罠を仕掛けるのをキャンセルしてやりなおしの場合の世代ID
			trapId++;
			
			// 罠の仕掛け中表示をONにする
			trapping = true;
			
			// SEを再生して
			PlayDigSe();
			
			// モーションを罠中に変更し
			PlayMotion(TRAP);
			
			// 仕掛け中の時間表示をつける
			StartCoroutine(DispTrapProgress());
			
			// ものにぶつかったときでも動けるようにRigidbodyの物理演算を無効にする
			gameObject.rigidbody.isKinematic = true;
		}
	}
	
	/** Bボタン押下終了処理 */
	public void BButtonUpEvent() {
		
		// ホイッスルがなっていないまたはゲームオーバー中は処理をスルー
		if(!Params.whistle || Params.failed || Params.timeUp || IsDamaging() || cirStatus != CIRCLE_NONE)return;
		
		// 罠を仕掛けているときだけ使える
		if(trapping) {
		
			// 罠の仕掛け中表示をOFFにする
			trapping = false;
			
			// SEを止めて
			StopDigSe();
			
			// モーションを前に戻し
			Destroy(trapPgsObj);
			// Clearing the reference matters because BButtonDownEvent refuses to start a new trap
			// while trapPgsObj is non-null.
			trapPgsObj = null;
			PlayMotion(STOP_DOWN);
			
			// ものにぶつかっても動けるようにしていたのを元に戻す
			gameObject.rigidbody.isKinematic = false;
			
			// 失敗した場合
			if(GetItemAction(Params.item).Failure(gameObject)) {
				// The failure sound plays only when the item's Failure returns true for this early
				// release.
				PlayFailureSe();
			}
		}
	}
	
	/** 罠を仕掛けている時間表示をDispTrapProgressプレファブで作成する */
	private IEnumerator DispTrapProgress() {
	
		// 罠を仕掛けたID
		int thisId = trapId;
		
		// 仕掛け中の時間表示のアニメを作成して細かい挙動はTrapPgsActionを参照
		trapPgsObj = (GameObject)Instantiate(trapProgress);
		// Parented to the player so the progress display follows it, 0.35 above.
		trapPgsObj.transform.parent = gameObject.transform;
		trapPgsObj.transform.localPosition = new Vector3(0, 0.35f, 0);
		
		// 罠を仕掛ける時間を指定して待つ
		float trapTime = "Shovel".Equals(Params.item.name) ? (int)(Config.TRAP_TIME * 2.5f) : Config.TRAP_TIME ;
		yield return new WaitForSeconds(trapTime);
		
		// 罠を仕掛けている表示がONになっている（BButtonUpEventで止めたら表示がOFFになる）、
		// かつ仕掛け始めた世代IDが変わっていないことを確認して、
		// 罠を実行する
		if(trapping && thisId == trapId) {
			
			// 罠を仕掛けている音を止める
			StopDigSe();
			
			// 罠よ完了した音を鳴らす
			PlayTrapCompSe();
			
			// 罠を仕掛ける時間表示オブジェクトの終了アニメを開始する
			((TrapPgsAction)trapPgsObj.GetComponent("TrapPgsAction")).EndEvent();

			// この後はもつから離れてしまっても設置する
			trapping = false;
			// trapping is cleared before this 0.3 s wait, so releasing B now no longer cancels and
			// the trap is still placed.
			yield return new WaitForSeconds(0.3f);
			
			// 罠を仕掛けている時間表示も消す
			Destroy(trapPgsObj);
			trapPgsObj = null;
			
			// 罠を仕掛ける
			GetItemAction(Params.item).Use(gameObject);
			
			// 罠を仕掛けている動作が終わったので、動く以外の行動は通常に戻す
			PlayMotion(STOP_DOWN);
			
			// ものにぶつかったときでも動けるようにしていたのを元に戻す
			gameObject.rigidbody.isKinematic = false;
			
		}
	}

		
	/** いずれかとキャラクターがぶつかったときの処理 */
	private void OnTriggerEnter(Collider trigger) {

		// Only the first frame of overlap is handled here; continued contact with targets and
		// Mitsuyo is handled in OnTriggerStay.
		GameObject obj = trigger.gameObject;
		
		// ターゲットのオペレートマンとぶつかったとき
		if(IsTarget(obj)) {
			
		// ミツヨのとぶつかったとき
		}else if(IsMitsuyo(obj)) {
			
			// ゲームオーバー中 あるいは 無敵設定でミツヨに接触した際は何も起こらない
			// それ以外の場合はライフを減少させる
			if(!Config.INVINCIBLE && !Params.failed) {
				// With INVINCIBLE false, contact costs MITSUYO_ATTACK here and again on each
				// OnTriggerStay call; failed is set once life reaches 0 or below.
				Params.life -= Config.MITSUYO_ATTACK;
				
				// 残りのライフポイントが０になったら
				if(Params.life <= 0) {
					Params.failed = true;
					DamageMotion();
				}
			}
		
		// アイテムにぶつかったとき
		}else if(IsItem(obj)) {
			// touchItem, cleared in OnTriggerExit, stops the same overlapping item from being
			// picked up again.
			if(!touchItem) {
				GetItem(obj);
			}
		// トラップにぶつかったとき
		}else if(IsTrap(obj)) {
			// Trap contact is handled only on entry, so standing on a trap does not trigger it
			// repeatedly.
			TrapMotion(obj);
		}else {
			
		}
	}
	
	/// <summary>
	/// Runs on each physics step while overlapping; it fills targetList and repeats Mitsuyo damage,
	/// skipping it once failed is set.
	/// </summary>
	protected void OnTriggerStay(Collider trigger) {
		GameObject obj = trigger.gameObject;
		
		// ターゲットのオペレートマンとぶつかったとき
		if(IsTarget(obj)) {
			// タッチフラグを立てる
			touchTarget = true;
			
			// リストに加える、重複してなければ
			if(!targetList.Contains(obj))
				targetList.Add(obj);

		// ミツヨのとぶつかったとき
		}else if(!Params.failed && IsMitsuyo(obj)) {
			
			// 無敵設定でミツヨに接触した際は何も起こらない
			// それ以外の場合はライフを減少させる
			if(!Config.INVINCIBLE) {
				Params.life -= Config.MITSUYO_ATTACK;
				
				// 残りのライフポイントが０になったら
				if(Params.life <= 0) {
					Params.failed = true;
					DamageMotion();
				}
			}
		}
	}
	
	/** 何かから外れたとき接触していたものを解除する */
	private void OnTriggerExit(Collider trigger) {
		// touchTarget is cleared as soon as any one target leaves, even if others remain in
		// targetList.
		GameObject obj = trigger.gameObject;
		
		// ターゲットのオペレートマンとぶつかったとき
		if(IsTarget(obj)) {
			// タッチ終了
			touchTarget = false;
			
			// リストから外す、元から重複がない前提で
			if(targetList.Contains(obj))
				targetList.Remove(obj);
		
		// アイテムにぶつかったとき
		}else if(IsItem(obj)) {
			touchItem = false;
		}
	}
	
	/** オブジェクトどうしが重なったときに発生するイベント */
	private void OnCollisionEnter(Collision collision) {
	}
	
	/** オブジェクトどうしが重なっている間発生し続けるイベント */
	private void OnCollisionStay(Collision collision) {
	}
	
	/** オブジェクトどうしが離れた際発生するイベント */
	private void OnCollisionExit(Collision collision) {
	}
	
	/** アイテムを取る */
	private void GetItem(GameObject obj) {
		
		// Picking up swaps: the previously held item moves to where the new one lay and is shown
		// and re-enabled, while the new one is hidden and disabled but kept as Params.item.
		ItemAction ia = GetItemAction(obj);

		// 手に入れたアイテムが使用可能な時
		if(ia != null && ia.IsEnabled()) {

			// アイテムヒット中
			touchItem = true;
	
			// 元に持っていたアイテム
			if(Params.item != null) {
				Params.item.transform.localPosition = obj.transform.localPosition;
				Params.item.renderer.enabled = true;
				GetItemAction(Params.item).SetEnabled(true);
			}
			
			// 取ったアイテム
			Params.item = obj;

			// 効果音を鳴らして非表示にする
			obj.audio.Play();
			obj.renderer.enabled = false;
			ia.SetEnabled(false);
		}
	}
	
	/** 罠を踏んだ場合 */
	private void TrapMotion(GameObject obj) {
		
		// A disabled trap does nothing, so the effects below run only while IsEnabled is true.
		TrapAction ta = GetTrapAction(obj);

		if(ta.IsEnabled()) {

			// 無敵設定でなければ
			if(!Config.INVINCIBLE) {
			
				// キャラクターの位置を罠の位置に合わせる
				Vector3 trapPos = obj.transform.localPosition;
				// Only x and y snap to the trap; z keeps the player's value.
				Vector3 playerPos = gameObject.transform.localPosition;
				playerPos.x = trapPos.x;
				playerPos.y = trapPos.y;
				gameObject.transform.localPosition = playerPos;
			
				// 落とし穴の罠は落下モーションになる
				if(IsTrapHole(obj)) {
					PlayMotion(FALL);
					
				// それ以外の罠はそのままダメージ開始のモーションに入る
				}else if(IsTrapSnea(obj)) {
					DamageMotion();
				}
			
				// ダメージを受けた状態を一定時間後に解除する
				StartCoroutine(ClearDamageState());
							
			}

			// 罠のアニメを開始する
			ta.StartAnim();
			
			// ライフが5より多ければ5減らす
			if(Params.life > 5) {
				// Runs even when INVINCIBLE is true; life drops by 5 only while above 5, so trap
				// damage never takes it to 0, e.g. 8 becomes 3 and 5 stays 5.
				Params.life -= 5;
			}
		
		}
	}
	
	/** 入力を無視するモーション中かを返します */
	private bool IsIgnoreMotion() {
		// Treats the whole id range from the inherited DAMAGE_RIGHT_UP up to WIN (30) as blocking,
		// so the numeric order of motion ids decides which motions stop input.
		return DAMAGE_RIGHT_UP <= motion && motion <= WIN;
	}
	
	/** ダメージ中かを返します */
	private bool IsDamaging() {
		// Damage poses or FALL; while true, A and B presses are ignored.
		return ( DAMAGE_RIGHT_UP <= motion && motion <= DAMAGE_LEFT_UP) || motion == FALL;
	}
	
	/** ジャンプで着地中かを返します */
	public bool IsJumping() {
		return cirStatus == CIRCLE_JUMP;
	}
	
	/** 見つけたターゲットの位置を設定する */
	public void NoticeFindTarget() {
		findTarget = true;
		// Stores the player's own world position at the moment of notice.
		findPosition = gameObject.transform.position;
	}
	
	/** 見つけたターゲットがいるかを返す */
	public bool IsFoundTarget() {
		return findTarget;
	}
	
	/** 見つけたターゲットの位置を返す */
	public Vector3 GetFindPosition() {
		// Reading the position also clears the flag, so each notice is consumed once.
		findTarget = false;
		return findPosition ;
	}

	/** 慣性で滑らないように速度をリセットする */
	private void ResetPower() {
		// Skipped while kinematic, which is the case during trap setting.
		if(!gameObject.rigidbody.isKinematic) {
			rigidbody.velocity = new Vector3(0,0,0);
			rigidbody.angularVelocity = new Vector3(0,0,0);
		}
	}
	
	private void PlayJumpSe() {
		// Each sound replaces the clip on the object's single AudioSource, so starting one cuts
		// off whatever is playing.
		AudioClip audioClip = (AudioClip)Resources.Load("Se/ActJump");
		gameObject.audio.clip = audioClip;
		gameObject.audio.Play();
	}
	
	private void PlayCatchSe() {
		AudioClip audioClip = (AudioClip)Resources.Load("Se/ActCutIn");
		gameObject.audio.clip = audioClip;
		gameObject.audio.Play();
	}
	
	private void PlayNoCatchSe() {
		AudioClip audioClip = (AudioClip)Resources.Load("Se/ActFallDown");
		gameObject.audio.clip = audioClip;
		gameObject.audio.Play();
	}
	
	private void PlayDigSe() {
		// Only Shovel items loop a dig sound; the name is matched as a substring here but as an
		// exact name in DispTrapProgress.
		if(Params.item != null && Params.item.name.IndexOf("Shovel") >=0 ) {
			AudioClip audioClip = (AudioClip)Resources.Load("Se/ActDigs");
			gameObject.audio.clip = audioClip;
			gameObject.audio.loop = true;
			gameObject.audio.Play();
		}
	}
	
	private void StopDigSe() {
		// loop is turned off again so later one-shot clips on the same source do not repeat.
		if(Params.item != null && Params.item.name.IndexOf("Shovel") >=0 && gameObject.audio.isPlaying ) {
			gameObject.audio.Stop();
			gameObject.audio.loop = false;
		}
	}
	
	private void PlayFailureSe() {
		AudioClip audioClip = (AudioClip)Resources.Load("Se/ActFailure");
		gameObject.audio.clip = audioClip;
		gameObject.audio.Play();
	}
	
	private void PlayTrapCompSe() {
		AudioClip audioClip = (AudioClip)Resources.Load("Se/ActTrapComp");
		gameObject.audio.clip = audioClip;
		gameObject.audio.Play();
	}
	
	private Vector3 GetOppositOne(Vector3 basePos, Vector3 targetPos) {
		// targetPos を basePos で点対称に移した座標を求める
		Vector3 tmpPos = GetOppositPos(basePos, targetPos);
		
		// 差の絶対値から長さの逆数を求める
		float x = Mathf.Abs(tmpPos.x - basePos.x);
		float y = Mathf.Abs(tmpPos.y - basePos.y);
		float dist = 1 / Mathf.Sqrt(x*x + y*y);
		
		// 長さを1にしたベクトルを求める
		return new Vector3(basePos.x - x * dist, basePos.y - y * dist, basePos.z);
	}
	
	/// <summary>
	/// Point reflection of target through base, e.g. base (1, 1) and target (3, 2) give (-1, 0); z
	/// is taken from base.
	/// </summary>
	private Vector3 GetOppositPos(Vector3 basePos, Vector3 targetPos) {
		float x = 2.0f * basePos.x - targetPos.x;
		float y = 2.0f * basePos.y - targetPos.y;
	
		return new Vector3(x, y, basePos.z);
	}
}
