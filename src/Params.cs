/*
 * Holds the mutable state of one play session in static fields shared across scripts: end flags,
 * extra-character switches and times, target names, the whistle, remaining time, life and the held
 * item. Init restores the same starting values as the field initialisers, and PlayerMotion calls
 * it in Awake.
 */
using UnityEngine;

public class Params : MonoBehaviour {

	/** ゲームの状態 */
	public static bool timeUp						// 制限時間が終わったか
		= false;
	public static bool failed						// ゲームオーバーになったか
		= false;
	
	/** 追加キャラクターを登場させるか */
	public static bool catchUp1						// 追加キャラクター1
		= Config.CATCH_UP_1;
	public static bool catchUp2						// 追加キャラクター2
		= Config.CATCH_UP_2;
	/** 追加キャラクターの登場時間 */
	public static float catchUpTime1 = 999.9f;
	public static float catchUpTime2 = 999.9f;
	
	/** ターゲットの名前 */
	public static string targetName1 = null;
	public static string targetName2 = null;
	
	/** ストーリーが開始されているか */
	public static bool whistle						// ホイッスルが鳴らされたか
		= false;
	
	/** ゲームの残り時間 */
	public static float restTime
		= Config.TIME_LIMIT;
		
	/** プレイヤーの現在のライフ */
	public static int life
		= Config.PLAYER_LIFE;
	
	/** 持っているアイテム設定 */
	public static GameObject item = null;
	
	// ゲーム設定を初期状態に戻す
	public static void Init() {
		
		timeUp			= false;
		failed			= false;
		catchUp1		= Config.CATCH_UP_1;
		catchUp2		= Config.CATCH_UP_2;
		catchUpTime1 		= 999.9f;
		catchUpTime2 		= 999.9f;
		whistle			= false;
		restTime		= Config.TIME_LIMIT;
		life			= Config.PLAYER_LIFE;
		item			= null;
	}
}
