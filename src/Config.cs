/*
 * Holds the game's fixed tuning values as static readonly fields: flags for invincibility, time
 * limit, visibility and extra characters, plus speeds, timings, damage and starting life. Params
 * copies the extra-character flags, time limit and starting life as its reset values, and
 * PlayerMotion reads the speed, damage, invincibility and trap timings directly.
 */
using UnityEngine;

public class Config {

	public static readonly bool INVINCIBLE = true;						// ターゲットと接触しても無傷の場合 [ false ]
	
	public static readonly bool TIME_LIMIT_NONE = false;					// 時間制限なし
	public static readonly float TIME_LIMIT = 60f;						// ホイッスルを鳴らしてからゲームが終了するまでの制限時間
	
	public static readonly bool TARGET_VISIBLE = true;					// 探しているターゲットのオペレートマンが表示されているか
	public static readonly bool MITSUYO_VISIBLE = true;					// キャラクター達を見つめているミツヨが表示されているか
	
	public static readonly int PLAYER_SPEED = 5;						// プレイヤーが動くときの速度
	public static readonly int TARGET_SPEED = 4;						// ターゲットが動くときの速度
	public static readonly int MITSUYO_SPEED = 4;						// ミツヨが動き出すときの速度
	
	/// <summary>
	/// PlayerMotion multiplies this by 2.5 and truncates to int when the held item is named Shovel,
	/// so a Shovel waits 2 seconds instead of 1.
	/// </summary>
	public static readonly float TRAP_TIME = 1f;						// 罠を設置するときに必要な時間
	public static readonly float RECOVERY_TIME = 2f;					// 罠にかかって行動を停止しなければならない時間
	
	public static readonly bool LOOPE_VISIBLE = true;					// ターゲットが近くに来ると取り出す拡大鏡の表示
	public static readonly float LOOPE_TIME = 5f;						// 拡大鏡を表示している時間
	
	/// <summary>
	/// Taken per contact, on trigger entry and on each stay callback, so with 100 starting life ten
	/// hits end the game.
	/// </summary>
	public static readonly int MITSUYO_ATTACK = 10;					// ミツヨに接触したときに減るライフ
	public static readonly int PLAYER_LIFE = 100;						// プレイヤーのライフポイントの初期値
	
	/** デバッグしやすいようにGUIを表示するかどうかを考える。 */
	public static readonly bool GUI_VISIBLE = true;					// GUIを表示するかを値で返します true=表示 false=非表示。
	
	public static readonly bool CATCH_UP_1 = false;						// 追加キャラクター1を登場させるか
	public static readonly bool CATCH_UP_2 = false;						// 追加キャラクター2を登場させるか
	
	public static readonly bool FRAME_RATE_VISIBLE = true;				// フレームレートを表示するか
}
