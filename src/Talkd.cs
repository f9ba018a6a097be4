/*
 * Runs a dialogue window. MyInit or MyInit2 fills in the title, text and portrait and hides every
 * option, then AddButton fills option slots in order. A click sends the option's command and
 * closes the window. ObjWind is hidden while the dialogue is open and shown again when it closes.
 */
using UnityEngine;

public class Talkd : MonoBehaviour {

	public GameObject ObjWind;
	//标题信息;
	public UILabel TitleText;
	//对话内容
	public UILabel InfoText;
	//关闭按钮
	public GameObject CloseBntObj;
	//对话按钮
	public GameObject[] BtnObjs;
	//头像信息;
	public UISprite PicObj;
	public UIAtlas HeadPic;
	public UIAtlas BagPic;
	private int BtnIndex;

	void Start () {
		UIEventListener.Get (CloseBntObj).onClick = DoClick;
		for (int i=0; i<BtnObjs.Length; i++) {
			UIEventListener.Get(BtnObjs[i]).onClick = DoClick;
		}
	}
	
	public void MyInit(string name ,string title,string info,string pic)
	{
		ObjWind.SetActive (false);
		PicObj.atlas = HeadPic;
		PicObj.spriteName = pic;
		TitleText.text = title + name;
		InfoText.text = info;
		for (int i=0; i<BtnObjs.Length; i++) {
			BtnObjs[i].SetActive(false);
		}
		BtnIndex = 0;
		this.gameObject.transform.localPosition = new Vector3(0,409,0);
	}

	public void MyInit2(string name ,string title,string info,string pic)
	{
		ObjWind.SetActive (false);
		PicObj.atlas = BagPic;
		// An empty picture name falls back to sprite "0" in the bag atlas.
		if (pic == string.Empty) {
			pic = "0";
		}
		PicObj.spriteName = pic;
		TitleText.text = title + name;
		InfoText.text = info;
		for (int i=0; i<BtnObjs.Length; i++) {
			BtnObjs[i].SetActive(false);
		}
		BtnIndex = 0;
		this.gameObject.transform.localPosition = new Vector3(0,409,0);
	}

	private void DoClick (GameObject btn)
	{
		// Close buttons are recognized either by reference or by three spellings of "close". Every
		// other button sends its name, which AddButton set to the command.
		if (CloseBntObj != btn && btn.name != "close"  &&  btn.name != "CLOSE"  &&  btn.name != "Close") {
			MyNetWork.GetInstance().Send(btn.name);
		}
		this.gameObject.transform.localPosition = new Vector3(5000,0,0);
		this.gameObject.GetComponent<AudioSource> ().Stop ();
		ObjWind.SetActive (true);
	}
	
	public void CloseWind ()
	{
		// Reusing DoClick with the close button closes the window without sending anything.
		DoClick (CloseBntObj);
	}

	//添加按钮
	public void AddButton (string name,string cmd)
	{
		// Buttons added beyond the available slots are dropped without notice.
		if (BtnIndex > (BtnObjs.Length - 1)) {
			return;
		}
		BtnObjs [BtnIndex].transform.GetChild (0).gameObject.GetComponent<UILabel> ().text = name;
		BtnObjs [BtnIndex].name = cmd;
		BtnObjs [BtnIndex].SetActive (true);
		BtnIndex++;
	}
}
