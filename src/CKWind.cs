/*
 * Shows a storage window. Open clears the rows and resets the layout counters, then AddItem
 * appends one row per stored item, wired to send "l" or "q" with that row's index. Open must run
 * before the AddItem calls, since it resets the Y offset and the row count.
 */
using UnityEngine;

public class CKWind : MonoBehaviour {
	public UILabel TitleObj;
	public GameObject CloseBtnObj;
	public GameObject ItemArrayObj;
	
	//条目个数
	private int HIndex = 0;
	//Y偏值
	private float YIndex = -85;
	
	// Use this for initialization
	void Start () {
		UIEventListener.Get(CloseBtnObj).onClick = OneBtnClick;
	}
	
	//打开窗口
	public void Open(int min,int max){
		//初始化
		for(int i = 0 ;i < ItemArrayObj.transform.childCount ; i++){
			Destroy(ItemArrayObj.transform.GetChild(i).gameObject);
		}
		YIndex = -85;
		HIndex = 0;
		// Shows the two numbers passed in, for example "(12/50)".
		TitleObj.text = "仓库 -容量("+min.ToString()+"/"+max.ToString()+")";
		this.gameObject.transform.localPosition = new Vector3(0,-286,0);
	}
	
	//关闭窗口
	public void Close(){
		this.gameObject.transform.localPosition = new Vector3(9269,-286,0);
	}
	
	//添加一个条目
	public void AddItem(int index , string name, string info){
		GameObject obj = NGUITools.AddChild( ItemArrayObj , Resources.Load<GameObject>("Obj/CKLine") );
		// The row name carries the index, which both click handlers send as the argument of their
		// commands.
		obj.name = index.ToString();
		
		obj.transform.GetChild( 0 ).GetChild( 0 ).gameObject.GetComponent<UILabel>().text = name;
		obj.transform.GetChild( 1 ).gameObject.GetComponent<UILabel>().text = info;
		UIEventListener.Get(obj.transform.GetChild( 0 ).gameObject).onClick 	= OnLookBtnClick; 
		UIEventListener.Get(obj.transform.GetChild( 2 ).gameObject).onClick 	= OneBtnClick;
		
		
		obj.transform.localPosition = new Vector3( 0, YIndex , 0 );
		YIndex -= 141;
		
		// Height is 141 per row, so after the third AddItem it is 423.
		ItemArrayObj.GetComponent<UIWidget>().height = 141 * (HIndex+1);
		HIndex++;
	}
	
	private void OneBtnClick(GameObject btn){
		if(btn == CloseBtnObj){
			Close();
		}else{
			MyNetWork.GetInstance().Send("q "+btn.transform.parent.name);
		}
	}
	
	private void OnLookBtnClick(GameObject btn){
		MyNetWork.GetInstance().Send("l "+btn.transform.parent.name);
	}
}
