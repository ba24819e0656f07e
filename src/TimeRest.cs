/*
 * Shows a remaining-time warning animation once each as the time left reaches about 120, 60 and 30
 * seconds. Awake hides all children, finds the Background and Message animated sprites and looks
 * up the three clip ids. Update plays a pending warning when its threshold is reached. The
 * completion callback hides everything again.
 */
using UnityEngine;

public class TimeRest : MonoBehaviour {
	
	private tk2dAnimatedSprite background;
	private tk2dAnimatedSprite message;
	
	/// <summary>
	/// A value of -1 means no warning is pending; each id is set to -1 after its warning plays.
	/// </summary>
	int clipId30 = -1;
	int clipId60 = -1;
	int clipId120 = -1;
	
	private void Awake()
	{
		if(Config.GUI_VISIBLE){
			SetVisibleAll(false);
			
			for(int i = 0; i < gameObject.transform.GetChildCount(); i++){
				Transform child = gameObject.transform.GetChild(i);
				
				if ("Background".Equals(child.gameObject.name)){
					background = (tk2dAnimatedSprite)child.gameObject.GetComponent("tk2dAnimatedSprite");
				}
				else if ("Message".Equals(child.gameObject.name)){
					message = (tk2dAnimatedSprite)child.gameObject.GetComponent("tk2dAnimatedSprite");
					clipId30 = message.GetClipIdByName("Rest30");
					clipId60 = message.GetClipIdByName("Rest60");
					clipId120 = message.GetClipIdByName("Rest120");
				}
			}
		}else{
			Destroy(gameObject);
		}
	}
	
	void Update()
	{
		if(Config.TIME_LIMIT_NONE){
			return;
		}
		
		if(Params.failed){
			return;
		}
		
		// The thresholds sit 2 seconds above the nominal times. The TIME_LIMIT test skips warnings
		// that could never apply, so a 60-second limit shows only the 30 warning. If several
		// thresholds have already passed, one warning fires per frame, the 30 warning first.
		if(clipId30 != -1 && Config.TIME_LIMIT >= 32 && Params.restTime <= 32){
			SetVisibleAll(true);
			background.Play();
			message.clipId = clipId30;
			message.Play();
			message.animationCompleteDelegate = DispRestTimeCompletion;
			clipId30 = -1;
		}else if(clipId60 != -1 && Config.TIME_LIMIT >= 62 && Params.restTime <= 62){
			SetVisibleAll(true);
			background.Play();
			message.clipId = clipId60;
			message.Play();
			message.animationCompleteDelegate = DispRestTimeCompletion;
			clipId60 = -1;
		}else if(clipId120 != -1 && Config.TIME_LIMIT >= 122 && Params.restTime <= 122){
			SetVisibleAll(true);
			background.Play();
			message.clipId = clipId120;
			message.Play();
			message.animationCompleteDelegate = DispRestTimeCompletion;
			clipId120 = -1;
		}
	}
	
	private void DispRestTimeCompletion(tk2dAnimatedSprite anim, int clipId)
	{
		// The callback is cleared so it only runs for the warning that set it.
		anim.animationCompleteDelegate = null;
		SetVisibleAll(false);
	}
	
	private void SetVisibleAll(bool visible)
	{
		for(int i = 0; i < gameObject.transform.GetChildCount(); i++){
			Transform child = gameObject.transform.GetChild(i);
			// Every direct child renderer is switched, so both the background and the message are
			// shown or hidden together.
			child.gameObject.renderer.enabled = visible;
		}
	}
	
}
