/*
 * Handles giving carried items to a target. OpenExcWind fills up to 40 preset child buttons from a
 * server string and stores the target id, and clicking a filled button sends "give desc" with that
 * id and the button's name. Children named "Label" and "CloseBtn" are skipped when slots are wired
 * or cleared.
 */
using UnityEngine;

public class Exchange : MonoBehaviour {
	private string WhoID = string.Empty;
	
	private MyNetWork Net;
	public HUDText WarningObj;  
	public GameObject CloseBtn;
	
	// Use this for initialization
	void Start () {
		Net = MyNetWork.GetInstance();
		UIEventListener.Get(CloseBtn).onClick = OnClick; 
		GameObject obj;
		for(int i = 0 ; i < this.gameObject.transform.childCount ; i ++){
			obj = this.gameObject.transform.GetChild(i).gameObject;
			if( obj.name == "Label" || obj.name == "CloseBtn"){
				continue;
			}
			
			UIEventListener.Get(obj).onClick = OnClick;
		}
	}
	
	//初始化窗口
	private void InitWind(){
		GameObject obj;
		for(int i = 0 ; i < this.gameObject.transform.childCount ; i ++){
			obj = this.gameObject.transform.GetChild(i).gameObject;
			if( obj.name == "Label" || obj.name == "CloseBtn"){
				continue;
			}
			
			//把按钮Hid掉
			obj.SetActive(false);
			obj.transform.GetChild(2).gameObject.SetActive(false);
		}
		
		// WhoID stays empty until a non-empty list has been filled.
		WhoID = string.Empty;
	}
	
	public void OpenExcWind(string data){
		InitWind();
		// parts[0] is a '|'-separated item list and parts[1] is the target id; an empty list shows
		// a warning and does not move the window into view.
		string[] parts = data.Split('&');
		if(parts[0].Equals(string.Empty)){
			WarningObj.Add("你身上没有任何东西可赠送！",Color.red,1f);
			return;
		}
		GameObject obj;
		string[] itemInfo;
		string[] items = parts[0].Split('|');
		for(int i = 0 ; i < items.Length ;i ++){
			// Caps the list at 40 items, indexes 0 to 39; any later items are not shown.
			if(i > 39){
				break;
			}
			
			// Item fields split on '#' are: 0 title, 1 id, 2 sprite name, 3 count; the id,
			// prefixed with '#', becomes the button name sent on click.
			itemInfo = items[i].Split('#');
			obj = this.gameObject.transform.GetChild(i).gameObject;
			obj.name = "#"+itemInfo[1];
			//标题
			obj.transform.GetChild(0).gameObject.GetComponent<UILabel>().text = itemInfo[0];
			//图标
			obj.GetComponent<UISprite>().spriteName = itemInfo[2];
			obj.GetComponent<UIButton>().normalSprite = itemInfo[2];
			//数量
			if(itemInfo[3] != "0"){
				obj.transform.GetChild(2).gameObject.GetComponent<UILabel>().text = itemInfo[3];
				obj.transform.GetChild(2).gameObject.SetActive(true);
			}else{
				obj.transform.GetChild(2).gameObject.SetActive(false);	
			}
			
			obj.SetActive(true);
		}
		//初始化目标编号
		WhoID = parts[1];
		this.gameObject.transform.localPosition = new Vector3(0,-286,0);
	}
	
	public void CloseWind(){
		OnClick(CloseBtn);
	}
	
	private void OnClick(GameObject btn){
		// The check compares names, so any clicked object named "CloseBtn" closes the window.
		if(btn.name != "CloseBtn"){
			Net.Send("give desc " + WhoID +" "+ btn.name);
		}else{
			this.gameObject.transform.localPosition = new Vector3(4023,-286,0);
		}
	}
}
