/*
 * Holds up to eight neighbouring target points, read in slot order by BaseAI, plus a flag marking
 * points that MitsuyoAI spawns at runtime.
 */
using UnityEngine;

public class Navigator : MonoBehaviour {

	public const int TargetPointCount = 8;

	// ターゲットポイントガイド
	public GameObject targetPoint1;
	public GameObject targetPoint2;
	public GameObject targetPoint3;
	public GameObject targetPoint4;
	public GameObject targetPoint5;
	public GameObject targetPoint6;
	public GameObject targetPoint7;
	public GameObject targetPoint8;
	
	// 自動生成元フラグ
	public bool CreatedSource = false;
}
