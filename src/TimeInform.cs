/*
 * Counts down the last ten seconds of Params.restTime on the TimeCount child sprite with a looping
 * tick, and sets Params.timeUp when the count reaches zero. It plays a game-over sound half a
 * second after Params.failed. Awake hides the object and its children and finds that sprite, or
 * destroys the object when Config.GUI_VISIBLE is false.
 */
using System.Collections;
using UnityEngine;

public class TimeInform : MonoBehaviour {
	
	private tk2dSprite timeCount;
	
	private int tenId;
	
	private bool seFlag = false;
	private bool goFlag = false;
	
	private void Awake()
	{
		if(Config.GUI_VISIBLE){
			SetVisibleAll(false);
			
			for(int i = 0; i < gameObject.transform.GetChildCount(); i++){
				Transform child = gameObject.transform.GetChild(i);
				
				if ("TimeCount".Equals(child.gameObject.name)){
					timeCount = (tk2dSprite)child.gameObject.GetComponent("tk2dSprite");
					tenId = timeCount.GetSpriteIdByName("TimeCount/0x0");
				}
			}
		}else{
			Destroy(gameObject);
		}
	}
	
	void Update()
	{
		if(Params.restTime < 11 && !Params.failed){
			if(!seFlag){
				seFlag = true;
				gameObject.audio.loop = true;
				gameObject.audio.Play();
			}
			
			if(!gameObject.renderer.enabled){
				SetVisibleAll(true);
			}
			
			if(Params.restTime > 0){
				// Worked: restTime 7.4 casts to 7, giving tenId + 3; from 0.1 up to just below 1
				// the cast gives 0 and the last sprite, tenId + 10.
				timeCount.spriteId = tenId + (10 - (int)Params.restTime);
			}
			
			if((int)Params.restTime <= 0){
				// goFlag makes this and the failure sound below happen at most once.
				if(gameObject.audio.isPlaying && !goFlag){
					gameObject.audio.Stop();
					Params.timeUp = true;
					goFlag = true;
				}
			}
		}
		
		// 失敗したら処理終了
		if(Params.failed && !goFlag){
			StartCoroutine(PlayGameOverSe());
			goFlag = true;
		}
		
	}
	
	private IEnumerator PlayGameOverSe()
	{
		yield return new WaitForSeconds(0.5f);
		
		AudioClip clip = (AudioClip)Resources.Load("Se/ActNotClear");
		gameObject.audio.clip = clip;
		gameObject.audio.loop = false;
		gameObject.audio.Play();
	}
	
	private void SetVisibleAll(bool visible)
	{
		gameObject.renderer.enabled = visible;
		for(int i = 0; i < gameObject.transform.GetChildCount(); i++){
			Transform child = gameObject.transform.GetChild(i);
			child.gameObject.renderer.enabled = visible;
		}
	}
	
}
