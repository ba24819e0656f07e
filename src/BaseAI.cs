using UnityEngine;

public class BaseAI : BaseMotion {

	// ターゲットポイント
	public GameObject targetPoint;
	// 一つ前のターゲットポイント
	public GameObject targetPointBack;
	// 最後に触れたターゲットポイント
	public GameObject targetPointEnter;
	
	// ターゲットポイントのリスト
	public GameObject targetPointList;

	// 走行フラグ
	protected bool running = false;
	
	/// <summary>
	/// ターゲットポイントに移動する
	/// </summary>
	protected void MoveTargetPoint() {
		// ターゲットが未設定なら設定する
		if (targetPoint == null)
			SetNearestTargetPoint();
		
		// ターゲットの座標
		Vector2 tpv = targetPoint.transform.localPosition - transform.localPosition;
		// Axis offsets smaller than one step are snapped to zero, so the walker lands on a point
		// instead of stepping past it, and the straight-line cases can match. With speed 0.002 and
		// an x offset of 0.001, x counts as 0 and the move is straight up or down.
		if (Mathf.Abs(tpv.x) < speed)
			tpv.x = 0;
		if (Mathf.Abs(tpv.y) < speed)
			tpv.y = 0;
		
		// Directions run clockwise from up: 0 up, 2 right, 4 down, 6 left, odd values diagonal. If
		// both axes snap to zero, dir stays DIR_NONE and there is no move this frame.
		int dir = DIR_NONE;
		if (tpv.x == 0 && tpv.y > 0)		// 上
			dir = DIR_UP;
		else if (tpv.x > 0 && tpv.y == 0)	// 右
			dir = DIR_RIGHT;
		else if (tpv.x == 0 && tpv.y < 0)	// 下
			dir = DIR_DOWN;
		else if (tpv.x < 0 && tpv.y == 0)	// 左
			dir = DIR_LEFT;
		else if (tpv.x > 0 && tpv.y > 0)	// 右上
			dir = DIR_RIGHT_UP;
		else if (tpv.x > 0 && tpv.y < 0)	// 右下
			dir = DIR_RIGHT_DOWN;
		else if (tpv.x < 0 && tpv.y < 0)	// 左下
			dir = DIR_LEFT_DOWN;
		else if (tpv.x < 0 && tpv.y > 0)	// 左上
			dir = DIR_LEFT_UP;
		
		// 移動
		if (dir != DIR_NONE)
			Move(dir, running);
	}
	
	/// <summary>
	/// ターゲット選択用の次のターゲット一覧を取得する
	/// </summary>
	/// <returns>次のターゲット一覧</returns>
	private GameObject[] GetNextTargetPointList() {
		// 次の値を返す
		Navigator nav = (Navigator)targetPoint.GetComponent("Navigator");
		// Slots keep Navigator order, and unset slots stay null. The caller skips the nulls.
		GameObject[] list = new GameObject[Navigator.TargetPointCount];
		list[0] = nav.targetPoint1;
		list[1] = nav.targetPoint2;
		list[2] = nav.targetPoint3;
		list[3] = nav.targetPoint4;
		list[4] = nav.targetPoint5;
		list[5] = nav.targetPoint6;
		list[6] = nav.targetPoint7;
		list[7] = nav.targetPoint8;
		return list;
	}
	
	/// <summary>
	/// 指定された角度に一番近いターゲットポイントを設定する。
	/// </summary>
	/// <param name="angle">対象の角度(0-360)</param>
	protected void SetNearestTargetPoint(float angle) {
		// If every candidate is null or is the point just left, newtp stays null. MoveTargetPoint
		// then falls back to the nearest-point search.
		float min = 360;	// 現在の最小角度長
		GameObject newtp	// 指定角度に最も近い次のターゲット
			= null;
		
		GameObject[] list	// 次のターゲット候補
			= GetNextTargetPointList();
		
		// The previous point is skipped so the walker does not turn straight back.
		foreach (GameObject tpl in list) {
			if (tpl != null) {
				// 戻り値を除外する
				if (tpl.Equals(targetPointBack))
					continue;
				
				// ターゲットまでの角度を求める
				float ang = MathUtil.GetAngle(gameObject, tpl);
				// 2パイ台の角度は補正する
				if (ang >= 360)
					ang -= 360;
				// 指定された角度との差を求め、現在の最小角度と比較する
				float diff = Mathf.Abs(angle - ang);
				if (diff > 180)
					diff = 360 - diff;
				if (diff < min) {
					min = diff;
					newtp = tpl;
				}
				else if (diff == min) {
					// 一番近いものを選択する
					float dist = MathUtil.GetDistance(gameObject, newtp);
					float dist2 = MathUtil.GetDistance(gameObject, tpl);
					// On an equal angle, the closer candidate wins.
					if (dist2 < dist) {
						min = diff;
						newtp = tpl;
					}
				}
			}
		}
		
		// 戻り値を保存する
		targetPointBack = targetPoint;
		// 対象の角度に一番近いターゲットへ ↑
		targetPoint = newtp;
	}

	/// <summary>
	/// 現在地から一番近いターゲットポイントを設定する
	/// </summary>
	protected void SetNearestTargetPoint() {
		// 一番近くを探しまわる
		float min = 99.9f;	// 現在の最小距離
		// Only points closer than 99.9 count. If none qualify, targetPoint ends up null.
		GameObject newtp = null;
		// Children of the list that are not target points are treated as branch groups and
		// searched one level deeper.
		for (int i = 0; i < targetPointList.transform.GetChildCount(); i++) {
			Transform t = targetPointList.transform.GetChild(i);
			
			if (IsTargetPoint(t.gameObject)) {
				float dist = MathUtil.GetDistance(gameObject, t.gameObject);
				if (dist < min) {
					min = dist;
					newtp = t.gameObject;
				}
			
			} else {
				// 分岐しているリストを探す
				for (int j = 0; j < t.GetChildCount(); j++) {
					Transform t2 = t.GetChild(j);
					if (IsTargetPoint(t2.gameObject)) {
						float dist = MathUtil.GetDistance(gameObject, t2.gameObject);
						if (dist < min) {
							min = dist;
							newtp = t2.gameObject;
						}
					}
				}
			}
		}
		
		// 戻り値を保存する
		targetPointBack = targetPoint;
		// 最も近いターゲットポイントへ ↑
		targetPoint = newtp;
	}

}
