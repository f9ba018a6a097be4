/*
 * Builds a scrollable shop list from a server string and turns row clicks into "buy" commands,
 * sent either directly or through the ValueWind prompt. OpenBuyWind clears old rows, adds one
 * ItemLine prefab for each '&'-separated entry and shows the window; the close button shares
 * OneBtnClick.
 */
using UnityEngine;

public class BuyWind : MonoBehaviour {
	public GameObject CloseBtn;
	public GameObject ArrayObj;
	public ValueWind ValueInputWindObj;
	
	private MyNetWork Net;
	
	// Use this for initialization
	void Start () {
		UIEventListener.Get(CloseBtn).onClick = OneBtnClick;
		Net = MyNetWork.GetInstance();
	}
	
	//删除列表项
	private void DeleteItemLine(){
		// Destroy takes effect at the end of the frame, so the old rows still count as children
		// while OpenBuyWind adds the new ones.
		for(int i = 0 ; i < ArrayObj.transform.childCount; i++){
			Destroy(ArrayObj.transform.GetChild(i).gameObject);
		}
		
		//初始化滚动窗
		ArrayObj.transform.parent.gameObject.GetComponent<UIPanel>().clipOffset = Vector2.zero;
		// Resetting the clip offset and the panel position scrolls the list back to its top.
		ArrayObj.transform.parent.localPosition = new Vector3(0,-471,0);
	}
	
	//打开购买窗口
	public void OpenBuyWind(string data){
		DeleteItemLine();
		GameObject obj; 
		string[] all_cmd = data.Split('&');
		string[] one_cmd;
		float lastY = -85;
		for(int i = 0 ; i < all_cmd.Length ; i++){
			// Each entry is split on '|' and needs at least four fields: fields 0 to 2 fill the
			// three labels, and field 3 becomes the row name that the buy commands send.
			one_cmd = all_cmd[i].Split('|');
			obj = NGUITools.AddChild( ArrayObj , Resources.Load<GameObject>("Obj/ItemLine") );
			
			obj.name				= one_cmd[3];
			obj.transform.GetChild(0).gameObject.GetComponent<UILabel>().text = one_cmd[0];
			obj.transform.GetChild(1).gameObject.GetComponent<UILabel>().text = one_cmd[1];
			obj.transform.GetChild(2).gameObject.GetComponent<UILabel>().text = one_cmd[2];
			obj.transform.localPosition = new Vector3(0,lastY,0);
			// Rows sit 141 units apart starting at -85, and the container height grows with them:
			// three entries give rows at -85, -226 and -367 and a height of 423.
			lastY -= 141;
			//重新设置大小
			ArrayObj.GetComponent<UIWidget>().height = 141 * (i+1);
			
			UIEventListener.Get(obj.transform.GetChild(3).gameObject).onClick = OneBtnClick;
			UIEventListener.Get(obj.transform.GetChild(4).gameObject).onClick = TenBtnClick;
		}
		
		this.gameObject.transform.localPosition = new Vector3(0,147,0);
	}
	
	private void OneBtnClick(GameObject btn){
		if(btn != CloseBtn){
			// The number sent is the text of the row's first label.
			string num = btn.transform.parent.GetChild(0).gameObject.GetComponent<UILabel>().text;
			Net.Send("buy " + btn.transform.parent.name+" "+num);
		}
		
		if(CloseBtn == btn){
			this.gameObject.transform.localPosition = new Vector3(5000,0,0);
		}
	}
	
	public void CloseWind(){
		OneBtnClick(CloseBtn);
	}
	
	private void TenBtnClick(GameObject btn){
		string num = btn.transform.parent.GetChild(0).gameObject.GetComponent<UILabel>().text;
		
		// The prompt receives the complete buy command as its base text.
		ValueInputWindObj.Open("请输入购买数量","buy " + btn.transform.parent.name + " " + num);
		
		if(CloseBtn == btn){
			this.gameObject.transform.localPosition = new Vector3(5000,0,0);
		}
	}
}
