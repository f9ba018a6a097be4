/*
 * Clicking the chat button moves the chat window into view at (0,4) and moves the first page out
 * to x 5000.
 */
using UnityEngine;

public class InfoWind : MonoBehaviour {
	
	public GameObject ChatBtnObj;
	public GameObject ChatWindObj;
	public GameObject Page1Obj;
	
	// Use this for initialization
	void Start () {
		UIEventListener.Get(ChatBtnObj).onClick = BtnClick;
	}
	
	//按钮点击事件
	private void BtnClick(GameObject btn){
		ChatWindObj.transform.localPosition = new Vector3(0,4,0);
		Page1Obj.transform.localPosition = new Vector3(5000,0,0);
	}
}
