/*
 * Small static helpers for degree and radian conversion, the bearing from one object to another,
 * and their planar distance.
 */
using UnityEngine;

public class MathUtil {
	
	/** ラジアンを度数法 */
	public static int RadToDig(float ragian) {
		// The cast truncates toward zero, so 1.0 radian (about 57.3 degrees) gives 57.
		return (int)(ragian * 180 / Mathf.PI);
	}
	
	/** 度数法をラジアン */
	public static float DigToRad(float digree) {
		return Mathf.PI * digree / 180;
	}
	
	/** 軸の角度を返却するユーティリティメソッド。
	 * 引数が調べる対象の配置角度（対象は固定）、返却値が自分基準での角度 */
	public static float GetAngle(GameObject baseObj, GameObject targetObg) {
		
		float diffX = baseObj.transform.localPosition.x - targetObg.transform.localPosition.x;
		float diffY = baseObj.transform.localPosition.y - targetObg.transform.localPosition.y;
		
		// The difference is base minus target, and the float overload passes it to Atan2 as (x,
		// y), so 0 points along +y and angles grow clockwise; adding 180 turns the bearing toward
		// the target, e.g. a target directly right gives Atan2(-1, 0) = -90 and then 90, a target
		// directly above gives 360.
		return GetAngle(diffX, diffY);
	}
	
	/** 二つのオブジェクトの座標の差から角度を返すメソッド */
	public static float GetAngle(float diffX, float diffY) {
		// アークタンジェントで求めた角度に180を足して返す
		return 180 + RadToDig(Mathf.Atan2(diffX, diffY));
	}
	
	/** 2つのゲームオブジェクトの距離を返します */
	public static float GetDistance(GameObject obj1, GameObject obj2) {
		// The conversion to Vector2 drops z, so only world x and y count.
		return Vector2.Distance(
				obj1.transform.position, obj2.transform.position
		);
	}
	
}
