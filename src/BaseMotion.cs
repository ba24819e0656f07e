/*
 * Drives an eight-direction sprite character with an animation clip set whose ids line up with
 * direction ids: walk clips are the direction plus 8, and run clips equal the direction. Move
 * turns a direction into a position step and a clip, and PlayMotion plays that clip and, for walk
 * or run clips only, records it as the last movement clip and sets the facing direction.
 * DamageMotion picks a hit clip from that facing. Static helpers classify other objects by
 * attached component or by name.
 */
using UnityEngine;
using System;

public class BaseMotion : MonoBehaviour {

	public const int RUN_UP = 0;
	public const int RUN_RIGHT_UP = 1;
	public const int RUN_RIGHT = 2;
	public const int RUN_RIGHT_DOWN = 3;
	public const int RUN_DOWN = 4;
	public const int RUN_LEFT_DOWN = 5;
	public const int RUN_LEFT = 6;
	public const int RUN_LEFT_UP = 7;
	
	public const int WALK_UP = 8;
	public const int WALK_RIGHT_UP = 9;
	public const int WALK_RIGHT = 10;
	public const int WALK_RIGHT_DOWN = 11;
	public const int WALK_DOWN = 12;
	public const int WALK_LEFT_DOWN = 13;
	public const int WALK_LEFT = 14;
	public const int WALK_LEFT_UP = 15;
	
	public const int DAMAGE_RIGHT_UP = 16;
	public const int DAMAGE_RIGHT = 17;
	public const int DAMAGE_RIGHT_DOWN = 18;
	public const int DAMAGE_LEFT_DOWN = 19;
	public const int DAMAGE_LEFT = 20;
	public const int DAMAGE_LEFT_UP = 21;

	public const int DIR_UP = 0;
	public const int DIR_RIGHT_UP = 1;
	public const int DIR_RIGHT = 2;
	public const int DIR_RIGHT_DOWN = 3;
	public const int DIR_DOWN = 4;
	public const int DIR_LEFT_DOWN = 5;
	public const int DIR_LEFT = 6;
	public const int DIR_LEFT_UP = 7;
	public const int DIR_NONE = -1;
	
	protected tk2dAnimatedSprite anim;
	
	protected bool stopUp = false;
	protected bool stopRight = false;
	protected bool stopDown = false;
	protected bool stopLeft = false;
	
	/// <summary>
	/// The direction and the two clip ids are kept consistent only by PlayMotion; backMotion holds
	/// the last walk or run clip, so a damage clip never overwrites it.
	/// </summary>
	protected int direction = DIR_DOWN;
	protected int motion = WALK_DOWN;
	protected int backMotion = WALK_DOWN;
	protected float speed = 0.001f;

	protected System.Random r = new System.Random ();

	/// <summary>
	/// The sprite is looked up once here, so Move, PlayMotion and DamageMotion depend on this
	/// object carrying a tk2dAnimatedSprite.
	/// </summary>
	protected void Awake () {
		anim = (tk2dAnimatedSprite)GetComponent ("tk2dAnimatedSprite");
	}

	protected void Move (int direction, bool run) {
		float moveX = 0;
		float moveY = 0;
		// An id outside 0 to 7 matches no case, leaving a zero step and the last movement clip.
		int newMotion = backMotion;
		
		switch (direction) {
		case DIR_UP:
			moveX = 0;
			// A set stop flag zeroes only its own axis, so RIGHT_UP with stopUp set still slides
			// right.
			moveY = (stopUp ? 0 : speed);
			newMotion = WALK_UP;
			break;
		case DIR_RIGHT_UP:
			moveX = (stopRight ? 0 : speed);
			moveY = (stopUp ? 0 : speed);
			newMotion = WALK_RIGHT_UP;
			break;
		case DIR_RIGHT:
			moveX = (stopRight ? 0 : speed);
			moveY = 0;
			newMotion = WALK_RIGHT;
			break;
		case DIR_RIGHT_DOWN:
			moveX = (stopRight ? 0 : speed);
			moveY = (stopDown ? 0 : -speed);
			newMotion = WALK_RIGHT_DOWN;
			break;
		case DIR_DOWN:
			moveX = 0;
			moveY = (stopDown ? 0 : -speed);
			newMotion = WALK_DOWN;
			break;
		case DIR_LEFT_DOWN:
			moveX = (stopLeft ? 0 : -speed);
			moveY = (stopDown ? 0 : -speed);
			newMotion = WALK_LEFT_DOWN;
			break;
		case DIR_LEFT:
			moveX = (stopLeft ? 0 : -speed);
			moveY = 0;
			newMotion = WALK_LEFT;
			break;
		case DIR_LEFT_UP:
			moveX = (stopLeft ? 0 : -speed);
			moveY = (stopUp ? 0 : speed);
			newMotion = WALK_LEFT_UP;
			break;
		}
		
		// Running doubles the step and shifts the walk id down by 8 to its run twin, e.g.
		// WALK_RIGHT 10 becomes RUN_RIGHT 2.
		if (run) {
			moveX *= 2.0f;
			moveY *= 2.0f;
			newMotion -= 8;
		}
		
		// Comparing against the last movement clip means a held direction does not restart the
		// clip on every call.
		if (newMotion != backMotion) {
			PlayMotion (newMotion);
		}
		
		if (moveX != 0 || moveY != 0) {
			Vector3 vec3 = this.transform.localPosition;
			vec3.x += moveX;
			vec3.y += moveY;
			this.transform.localPosition = vec3;
		}
	}

	protected void PlayMotion (int motion) {
		this.motion = motion;
		anim.clipId = motion;
		anim.Play ();
		// Damage clips fail both range checks, so they leave direction and backMotion untouched.
		if (IsRunning () || IsWalking ()) {
			backMotion = motion;
			switch (motion) {
			case RUN_UP: case WALK_UP:				direction = DIR_UP;				break;
			case RUN_RIGHT_UP: case WALK_RIGHT_UP:	direction = DIR_RIGHT_UP;		break;
			case RUN_RIGHT: case WALK_RIGHT:		direction = DIR_RIGHT;			break;
			case RUN_RIGHT_DOWN: case WALK_RIGHT_DOWN:	direction = DIR_RIGHT_DOWN;	break;
			case RUN_DOWN: case WALK_DOWN:			direction = DIR_DOWN;			break;
			case RUN_LEFT_DOWN: case WALK_LEFT_DOWN:	direction = DIR_LEFT_DOWN;	break;
			case RUN_LEFT: case WALK_LEFT:			direction = DIR_LEFT;			break;
			case RUN_LEFT_UP: case WALK_LEFT_UP:		direction = DIR_LEFT_UP;		break;
			}
		}
	}
	
	/// <summary>
	/// No straight up or down damage clip exists, so facing up uses the left-up clip and facing
	/// down the left-down clip.
	/// </summary>
	protected void DamageMotion () {
		switch (direction) {
		case DIR_UP:			PlayMotion (DAMAGE_LEFT_UP);			break;
		case DIR_RIGHT_UP:		PlayMotion (DAMAGE_RIGHT_UP);		break;
		case DIR_RIGHT:			PlayMotion (DAMAGE_RIGHT);			break;
		case DIR_RIGHT_DOWN:	PlayMotion (DAMAGE_RIGHT_DOWN);		break;
		case DIR_DOWN:			PlayMotion (DAMAGE_LEFT_DOWN);		break;
		case DIR_LEFT_DOWN:		PlayMotion (DAMAGE_LEFT_DOWN);		break;
		case DIR_LEFT:			PlayMotion (DAMAGE_LEFT);			break;
		case DIR_LEFT_UP:		PlayMotion (DAMAGE_LEFT_UP);		break;
		}
	}

	/// <summary>
	/// Splits the angle into 45 degree sectors centred on each direction, with 0 as up and 90 as
	/// right; for example 100 lands in DIR_RIGHT, and anything above 337.5 wraps back to DIR_UP.
	/// </summary>
	protected int GetDirection (GameObject target) {
		float angle = MathUtil.GetAngle (this.gameObject, target);

		int dir = DIR_NONE;
		if (angle <= 22.5f) {				dir = DIR_UP;				}
		else if (angle <= 67.5f) {			dir = DIR_RIGHT_UP;			}
		else if (angle <= 112.5f) {			dir = DIR_RIGHT;			}
		else if (angle <= 157.5f) {			dir = DIR_RIGHT_DOWN;		}
		else if (angle <= 202.5f) {			dir = DIR_DOWN;				}
		else if (angle <= 247.5f) {			dir = DIR_LEFT_DOWN;		}
		else if (angle <= 292.5f) {			dir = DIR_LEFT;				}
		else if (angle <= 337.5f) {			dir = DIR_LEFT_UP;			}
		else {								dir = DIR_UP;				}
		return dir;
	}

	public int GetDirection () {
		return direction;
	}
	
	public int GetMotion () {
		return motion;
	}
	
	protected void SetTrigger (bool trigger) {
		((BoxCollider)gameObject.collider).isTrigger = trigger;
	}

	public bool IsRunning () {
		// Run ids occupy 0 to 7 and walk ids 8 to 15, so each check is a plain range test.
		return RUN_UP<=motion && motion<=RUN_LEFT_UP;
	}
	
	public bool IsWalking () {
		return WALK_UP<=motion && motion<=WALK_LEFT_UP;
	}
	
	/// <summary>
	/// These test backMotion, the last walk or run clip, rather than the clip playing now.
	/// </summary>
	protected bool WasRunning () {
		return RUN_UP<=backMotion && backMotion<=RUN_LEFT_UP;
	}
	
	protected bool WasWalking () {
		return WALK_UP<=backMotion && backMotion<=WALK_LEFT_UP;
	}
	
	public static bool IsPlayer (GameObject obj) {
		return obj.GetComponent ("PlayerMotion") != null;
	}
	
	protected static bool IsTarget (GameObject obj) {
		return obj.GetComponent ("TargetAI") != null;
	}
	
	protected static bool IsMitsuyo (GameObject obj) {
		return obj.GetComponent ("MitsuyoAI") != null;
	}
	
	protected static bool IsItem (GameObject obj) {
		return obj.GetComponent ("ItemAction") != null;
	}
	
	protected static bool IsTrap (GameObject obj) {
		return obj.GetComponent ("TrapAction") != null;
	}
	
	protected static bool IsTrapHole (GameObject obj) {
		// These three match a substring of the object name rather than a component.
		return obj.name.IndexOf ("TrapHole") >= 0;
	}
	
	protected static bool IsTrapSnea (GameObject obj) {
		return obj.name.IndexOf ("TrapSnea") >= 0;
	}
	
	protected static bool IsTargetPoint (GameObject obj) {
		return obj.name.IndexOf ("TargetPoint") >= 0;
	}

	protected static CircleAction GetCircleAction (GameObject circle) {
		return (CircleAction)circle.GetComponent ("CircleAction");
	}

	protected static ItemAction GetItemAction (GameObject item) {
		return (ItemAction)item.GetComponent ("ItemAction");
	}

	protected static TrapAction GetTrapAction (GameObject trap) {
		return (TrapAction)trap.GetComponent ("TrapAction");
	}
}
