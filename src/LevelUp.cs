/*
 * Plays a level-up sprite animation on this object for 0.8 seconds, then destroys it; calling
 * ShowLevelUP again cancels the pending removal and restarts the effect.
 */
using UnityEngine;
public class LevelUp : MonoBehaviour {

	GameObject LevelUpObj;

	public void ShowLevelUP(){
		CancelInvoke("LevelUPOver");
		LevelUPOver();
		if(LevelUpObj!=null)return;
		UIAtlas TempAtlas = Resources.Load("Textrue/levelUp",typeof(UIAtlas)) as UIAtlas;
		UISprite Sprite = NGUITools.AddSprite(gameObject,TempAtlas,"0");
		
		Sprite.name =  "ShowLevelUP";
		Sprite.MakePixelPerfect ();
		LevelUpObj = Sprite.gameObject;
		UISpriteAnimation SA = LevelUpObj.AddComponent<UISpriteAnimation>();
		SA.loop =false;
		// At 15 frames per second, the 0.8 second lifetime covers 12 frames before LevelUPOver
		// removes the sprite.
		SA.framesPerSecond = 15;
		Invoke("LevelUPOver",0.8f);
	}

	public void LevelUPOver(){
		Destroy (LevelUpObj);
		LevelUpObj = null;
	}
}
