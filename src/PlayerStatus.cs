/*
 * Draws the HUD item icon and three life icons from the shared Params state. When
 * Config.GUI_VISIBLE is off, Awake destroys the object. Otherwise Awake finds the child sprites by
 * name, hides the item icon and looks up the three life sprite ids. Update changes the sprites
 * only when Params.item or Params.life has changed since the last frame.
 */
using UnityEngine;

public class PlayerStatus : MonoBehaviour {
	
	private GameObject nowItem;
	private tk2dSprite item;
	
	private tk2dSprite life1;
	private tk2dSprite life2;
	private tk2dSprite life3;
	
	private int lifeId1;
	private int lifeId2;
	private int lifeId3;
	
	/// <summary>
	/// Starts at the current life, so the life icons are not set until Params.life first differs
	/// from this value.
	/// </summary>
	private float lifeBack = Params.life;
	
	private void Awake()
	{
		if(Config.GUI_VISIBLE){
			// コンポーネント取得
			for(int i = 0; i < gameObject.transform.GetChildCount(); i++){
				Transform child = gameObject.transform.GetChild(i);
				
				if ("ItemIcon".Equals(child.gameObject.name)){
					item = (tk2dSprite)child.gameObject.GetComponent("tk2dSprite");
				}
				else if ("Life1".Equals(child.gameObject.name)){
					life1 = (tk2dSprite)child.gameObject.GetComponent("tk2dSprite");
				}
				else if ("Life2".Equals(child.gameObject.name)){
					life2 = (tk2dSprite)child.gameObject.GetComponent("tk2dSprite");
				}
				else if ("Life3".Equals(child.gameObject.name)){
					life3 = (tk2dSprite)child.gameObject.GetComponent("tk2dSprite");
				}
			}
			
			// 非表示
			SetDisp(false);
			
			// id取得
			lifeId1 = life1.GetSpriteIdByName("PlayerLife/0x0");
			// All three ids are read from life1's sprite collection and are then used on all three
			// life sprites.
			lifeId2 = life1.GetSpriteIdByName("PlayerLife/0x1");
			lifeId3 = life1.GetSpriteIdByName("PlayerLife/0x2");
			
		}else{
			Destroy(gameObject);
		}
	}
	
	void Update()
	{
		// アイテム画像表示制御
		if(Params.item == null){
			SetDisp(false);
			nowItem = null;
		}else if(Params.item != nowItem){
			SetDisp(true);
			nowItem = Params.item;
			
			string imgName = Params.item.gameObject.name;
			item.spriteId = item.GetSpriteIdByName(imgName);
		}
		
		// 体力表示制御
		if(Params.life != lifeBack){
			lifeBack = Params.life;
			
			// Life becomes whole tenths of full, truncated. For example, 45 of 100 gives 4.5,
			// which becomes 4.
			int Num = (int)((float)Params.life / Config.PLAYER_LIFE * 10);
			
			// As Num falls, the icons step from lifeId1 through lifeId2 to lifeId3, with the
			// rightmost icon changing first. Below 3 they are hidden from the right. Any Num
			// outside 1 to 10, including 0 or values above full, hides all three.
			switch(Num){
				case 10: 
					life1.spriteId = lifeId1; life2.spriteId = lifeId1; life3.spriteId = lifeId1;
					life1.renderer.enabled = true; life2.renderer.enabled = true; life3.renderer.enabled = true;
					break;
				case 9: 
					life1.spriteId = lifeId1; life2.spriteId = lifeId1; life3.spriteId = lifeId1;
					life1.renderer.enabled = true; life2.renderer.enabled = true; life3.renderer.enabled = true;
					break;
				case 8: 
					life1.spriteId = lifeId1; life2.spriteId = lifeId1; life3.spriteId = lifeId2;
					life1.renderer.enabled = true; life2.renderer.enabled = true; life3.renderer.enabled = true;
					break;
				case 7: 
					life1.spriteId = lifeId1; life2.spriteId = lifeId2; life3.spriteId = lifeId2;
					life1.renderer.enabled = true; life2.renderer.enabled = true; life3.renderer.enabled = true;
					break;
				case 6: 
					life1.spriteId = lifeId2; life2.spriteId = lifeId2; life3.spriteId = lifeId2;
					life1.renderer.enabled = true; life2.renderer.enabled = true; life3.renderer.enabled = true;
					break;
				case 5: 
					life1.spriteId = lifeId2; life2.spriteId = lifeId2; life3.spriteId = lifeId3;
					life1.renderer.enabled = true; life2.renderer.enabled = true; life3.renderer.enabled = true;
					break;
				case 4: 
					life1.spriteId = lifeId2; life2.spriteId = lifeId3; life3.spriteId = lifeId3;
					life1.renderer.enabled = true; life2.renderer.enabled = true; life3.renderer.enabled = true;
					break;
				case 3: 
					life1.spriteId = lifeId3; life2.spriteId = lifeId3; life3.spriteId = lifeId3;
					life1.renderer.enabled = true; life2.renderer.enabled = true; life3.renderer.enabled = true;
					break;
				case 2: 
					// life3 keeps its last id because it is hidden.
					life1.spriteId = lifeId3; life2.spriteId = lifeId3;
					life1.renderer.enabled = true; life2.renderer.enabled = true; life3.renderer.enabled = false;
					break;
				case 1: 
					life1.spriteId = lifeId3; 
					life1.renderer.enabled = true; life2.renderer.enabled = false; life3.renderer.enabled = false;
					break;
				default:
					life1.renderer.enabled = false; life2.renderer.enabled = false; life3.renderer.enabled = false;
					break;
			}
		}
		
	}
	
	private void SetDisp(bool visible)
	{
		// Only the item icon is affected; the life icons are switched separately in Update.
		item.gameObject.renderer.enabled = visible;
	}
                
}
