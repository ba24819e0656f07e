/*
 * Nudges the HUD children of this object at startup to fit two specific Android models. Start
 * reads the model name through AndroidManager and, for a recognised model, walks the direct
 * children by name, shifting positions with AddPos or shrinking X scale with AddScl. Any other
 * model leaves the layout untouched.
 */
using UnityEngine;

public class LayoutControl : MonoBehaviour {
	
	protected void Start() {
		
		// AndroidManager's constructor reaches into the UnityPlayer Java class, so this Start
		// depends on running on an Android device.
		AndroidManager a = new AndroidManager();
		string modelName = a.GetModel();
		
		if("L-06D".Equals(modelName)) {
			a.Log("MODEL = " + modelName);
			// Only direct children are visited, matched by exact object name; names not listed are
			// left as they are.
			for(int i = 0; i < gameObject.transform.childCount; i++) {
				Transform tf = gameObject.transform.GetChild(i);
				string obeName = tf.gameObject.name;
				
				if("ButtonA".Equals(obeName)) {
					AddPos(tf, -0.25f, 0f, 0f);
				}else if("ButtonB".Equals(obeName)) {
					AddPos(tf, -0.25f, 0f, 0f);
				}else if("CharaRader".Equals(obeName)) {
					AddPos(tf, -0.25f, 0f, 0f);
				}else if("DispFooter".Equals(obeName)) {
					// Footer and header shrink in X scale rather than move, e.g. a scale of 1.0
					// becomes 0.8.
					AddScl(tf, -0.2f, 0f, 0f);
				}else if("DispHeader".Equals(obeName)) {
					AddScl(tf, -0.2f, 0f, 0f);
				}else if("PlayerStatus".Equals(obeName)) {
					AddPos(tf, 0.25f, 0f, 0f);
				}else if("TimeInform".Equals(obeName)) {
					AddPos(tf, 0.25f, 0f, 0f);
				}
			}
		}else if("SC-05D".Equals(modelName)) {
			a.Log("MODEL = " + modelName);
			for(int i = 0; i < gameObject.transform.childCount; i++) {
				Transform tf = gameObject.transform.GetChild(i);
				string obeName = tf.gameObject.name;
				
				if("ButtonA".Equals(obeName)) {
					// Same set of objects as the first model with smaller offsets: 0.1 instead of
					// 0.25 for moves and 0.08 instead of 0.2 for scale.
					AddPos(tf, -0.1f, 0f, 0f);
				}else if("ButtonB".Equals(obeName)) {
					AddPos(tf, -0.1f, 0f, 0f);
				}else if("CharaRader".Equals(obeName)) {
					AddPos(tf, -0.1f, 0f, 0f);
				}else if("DispFooter".Equals(obeName)) {
					AddScl(tf, -0.08f, 0f, 0f);
				}else if("DispHeader".Equals(obeName)) {
					AddScl(tf, -0.08f, 0f, 0f);
				}else if("PlayerStatus".Equals(obeName)) {
					AddPos(tf, 0.1f, 0f, 0f);
				}else if("TimeInform".Equals(obeName)) {
					AddPos(tf, 0.1f, 0f, 0f);
				}
			}
		}
	}
	
	/// <summary>
	/// Offsets add to the current local values, so every extra call shifts the object again.
	/// </summary>
	private void AddPos(Transform t, float x, float y, float z) {
		Vector3 pos = t.localPosition;
		pos.x += x;
		pos.y += y;
		pos.z += z;
		t.localPosition = pos;
	}
	
	private void AddScl(Transform t, float x, float y, float z) {
		Vector3 scl = t.localScale;
		scl.x += x;
		scl.y += y;
		scl.z += z;
		t.localScale = scl;
	}
}
