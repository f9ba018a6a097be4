/*
 * Drives a five-tab main screen: each tab button shows one page and hides the rest, sets the
 * title, highlights its own label and closes every popup window. Pages and popups are hidden by
 * moving them far off screen rather than deactivating them. All five buttons share one click
 * handler, which skips the tab already shown and sends a text command through the shared MyNetWork
 * instance. Only the first tab also switches its page locally. ShowPage is public so other code
 * can select a page.
 */
using UnityEngine;

public class MainButtonCol : MonoBehaviour {
	public GameObject Page1Obj;
	public GameObject Page2Obj;
	public GameObject Page3Obj;
	public GameObject Page4Obj;
	public GameObject Page5Obj;
	public GameObject JHButtonObj;
	public GameObject WGButtonObj;
	public GameObject BBButtonObj;
	public GameObject LTButtonObj;
	public GameObject SCButtonObj;

	//需要关闭的窗口
	public GameObject TalkWindObj;
	public GameObject BuyWindObj;
	public GameObject ExcWindObj;
	public GameObject UnPakWindObj;
	public XSBuyWind XSBuyWindObj;
	public GameObject ValueInputWindObj;
    public GameObject PaiMaiWindObj;
    public GameObject ZMListObj;
    public GameObject AttackWindObj;
    public GameObject ChatWindObj;

	public UILabel TitleObj;

	/// <summary>
	/// HidePos puts a page or window out of view. ShowPos puts a page back at its parent's origin.
	/// </summary>
	Vector3 HidePos = new Vector3(5000.0f,5000.0f,0.0f);
	Vector3 ShowPos = new Vector3(0.0f,0.0f,0.0f);

	/// <summary>
	/// Holds the name of the visible page's GameObject. The click handler compares it with each
	/// page's name to ignore clicks on the current tab.
	/// </summary>
	public string NowPage = "Page1";

	private MyNetWork Net;

	void Start () {
		Net = MyNetWork.GetInstance ();

		// Every button shares one handler, which tells them apart by comparing the clicked
		// GameObject with each field.
		UIEventListener.Get(JHButtonObj).onClick = BntOnClick;
		UIEventListener.Get(WGButtonObj).onClick = BntOnClick;
		UIEventListener.Get(BBButtonObj).onClick = BntOnClick;
		UIEventListener.Get(LTButtonObj).onClick = BntOnClick;
		UIEventListener.Get(SCButtonObj).onClick = BntOnClick;
		TitleObj.text = "修仙录";
	}

	/// <summary>
	/// Changes the title only while the first page is shown. On any other page, the new map name
	/// appears the next time ShowPage(1) runs.
	/// </summary>
	public void UpdateWordTitle(){
		if (NowPage == Page1Obj.name) {
			TitleObj.text = MyGlobal.MapName;
		}
	}

	/// <summary>
	/// A label gradient marks a tab as unselected. ShowPage turns it off again on the chosen tab.
	/// </summary>
	void CloseAllPage(){
		Page1Obj.transform.localPosition = HidePos;
		Page2Obj.transform.localPosition = HidePos;
		Page3Obj.transform.localPosition = HidePos;
		Page4Obj.transform.localPosition = HidePos;
		Page5Obj.transform.localPosition = HidePos;
		JHButtonObj.transform.GetChild (0).GetComponent<UILabel> ().applyGradient = true;
		WGButtonObj.transform.GetChild (0).GetComponent<UILabel> ().applyGradient = true;
		BBButtonObj.transform.GetChild (0).GetComponent<UILabel> ().applyGradient = true;
		LTButtonObj.transform.GetChild (0).GetComponent<UILabel> ().applyGradient = true;
		SCButtonObj.transform.GetChild (0).GetComponent<UILabel> ().applyGradient = true;
	}

	/// <summary>
	/// Hides all pages, closes every popup, then reveals one page. Pages 4 and 5 pair with the SC
	/// and LT buttons respectively. A type outside 1 to 5 leaves every page hidden and the title
	/// and NowPage unchanged.
	/// </summary>
	public void ShowPage(int type){
		CloseAllPage ();
		ButtonInit ();
		switch (type) {
			case 1: 
				 Page1Obj.transform.localPosition = ShowPos;
			     NowPage = Page1Obj.name;
				 TitleObj.text = MyGlobal.MapName;
				 JHButtonObj.transform.GetChild (0).GetComponent<UILabel> ().applyGradient = false;
				 break; 
			case 2: 
				Page2Obj.transform.localPosition = ShowPos;
				NowPage = Page2Obj.name;
				TitleObj.text = "功法属性";
				WGButtonObj.transform.GetChild (0).GetComponent<UILabel> ().applyGradient = false;
				break; 
			case 3: 
				Page3Obj.transform.localPosition = ShowPos;
				NowPage = Page3Obj.name;
				TitleObj.text = "储物背包";
				BBButtonObj.transform.GetChild (0).GetComponent<UILabel> ().applyGradient = false;
				break; 
			case 4: 
				Page4Obj.transform.localPosition = ShowPos;
				NowPage = Page4Obj.name;
				TitleObj.text = "任务页面";
				SCButtonObj.transform.GetChild (0).GetComponent<UILabel> ().applyGradient = false;
				break; 
			case 5: 
				Page5Obj.transform.localPosition = ShowPos;
				NowPage = Page5Obj.name;
				TitleObj.text = "宗门属性";
				LTButtonObj.transform.GetChild (0).GetComponent<UILabel> ().applyGradient = false;
				break; 
	   }
    }

	void BntOnClick(GameObject bnt){
		// A click on the tab that is already shown falls through every branch and does nothing.
		// The other four tabs only send their command here and leave NowPage and the visible page
		// as they are.
		if (JHButtonObj == bnt && NowPage != Page1Obj.name) {
			ShowPage (1);
			Net.Send ("look");
            // ShowPage has just parked the attack window at x=3000. If AttackWind reports it is
            // still open, it slides back to x=0 on the map page.
            if (!AttackWindObj.GetComponent<AttackWind>().IfClose())
            {
                AttackWindObj.transform.localPosition = new Vector3(0, AttackWindObj.transform.localPosition.y, AttackWindObj.transform.localPosition.z);
            }
		} else if (WGButtonObj == bnt && NowPage != Page2Obj.name) {
			Net.Send("cha");
		} else if (BBButtonObj == bnt && NowPage != Page3Obj.name) {
			Net.Send("inv");
		} else if (SCButtonObj == bnt && NowPage != Page4Obj.name) {
			Net.Send("job");
		} else if (LTButtonObj == bnt && NowPage != Page5Obj.name) {
			Net.Send("org");
		} 
	}

	/// <summary>
	/// The talk and XS buy windows close through their own CloseWind. The other popups are only
	/// moved off screen.
	/// </summary>
	public void ButtonInit(){		
		TalkWindObj.GetComponent<Talkd>().CloseWind();
		XSBuyWindObj.CloseWind ();
		BuyWindObj.transform.localPosition = HidePos;
		ExcWindObj.transform.localPosition = HidePos;
		UnPakWindObj.transform.localPosition = HidePos;
		ValueInputWindObj.transform.localPosition = HidePos;
        PaiMaiWindObj.transform.localPosition = HidePos;
        ZMListObj.transform.localPosition = HidePos;
        // The attack window moves only horizontally and keeps its y and z, so BntOnClick can restore
        // it.
        AttackWindObj.transform.localPosition = new Vector3(3000, AttackWindObj.transform.localPosition.y, AttackWindObj.transform.localPosition.z);
        ChatWindObj.transform.localPosition = HidePos;
    }
}
