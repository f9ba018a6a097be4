/*
 * Sends the typed text to the server with a channel prefix. The close button instead moves this
 * panel to local position (5000, 4, 0) and puts Page1Obj back at the origin.
 */
using UnityEngine;

public class Chatd : MonoBehaviour {
	public UIPopupList PinDaoObj;
	public UIInput ShuRuKuangObj;
	public GameObject SendBtnObj;
	public HUDText WarningObj;
	public GameObject CloseBtnObj;
	public GameObject Page1Obj;

	MyNetWork Net;
	
	void Start() {
		Net = MyNetWork.GetInstance();
		
		UIEventListener.Get(SendBtnObj).onClick = DoClick;
		UIEventListener.Get(CloseBtnObj).onClick = DoClick;
	}
	
	void DoClick(GameObject btn) {
		if (btn==SendBtnObj) {
			string str = ShuRuKuangObj.value;
			if (str.Length>1000) {
				WarningObj.Add("你的输入太长了！",Color.red,1.0f);
				return;
			}
			if (str.Equals(string.Empty)) {
				return;
			}
			// Any channel other than 仙界 or 本地 adds no prefix, so the text goes out exactly as
			// typed.
			string pinDao = string.Empty;
			if (PinDaoObj.value=="仙界") {
				pinDao = "chat ";
			} else if (PinDaoObj.value=="本地") {
				pinDao = "say ";
			} else {
				pinDao = string.Empty;
			}
			Net.Send(pinDao+str);
			ShuRuKuangObj.value = string.Empty;
		} else {
			gameObject.transform.localPosition = new Vector3(5000,4,0);
			Page1Obj.transform.localPosition = new Vector3(0,0,0);
		}
		
	}
}
