/*
 * Shows the player's stats from MyGlobal and turns panel buttons into server commands. UpdateScore
 * must be called after MyGlobal changes, because nothing here refreshes on its own, and it also
 * shows or hides the stat-point buttons. The click handlers send fixed text commands through the
 * MyNetWork instance cached in Start.
 */
using UnityEngine;

public class Score : MonoBehaviour {
	public HUDText WarningObj;
	public GameObject hpObj;
	public GameObject mpObj;
	public GameObject exptiaoObj;
	public UILabel ApObj;
	public UILabel DpObj;
	public UILabel CpObj;
	public UILabel PpObj;
	public UISprite MyHeadPic;

	public UILabel NameObj;
	public UILabel SexObj;
	public UILabel TitleObj;
	public UILabel NickObj;
	public UILabel HPObj;
	public UILabel MPObj;
	public UILabel EXPObj;
	public UILabel ConObj;
	public UILabel DexObj;
	public UILabel StrObj;
	public UILabel IntObj;
	public UILabel PointObj;
	public UILabel LGjinObj;
	public UILabel LGmuObj;
	public UILabel LGshuiObj;
	public UILabel LGhuoObj;
	public UILabel LGtuObj;

	//附加功能
	public GameObject LevelUpBtn;
	public GameObject DongfuBtn;
	public GameObject GuaJiBtn;
	public GameObject TopBtn;
	public GameObject TeamBtn;
	public GameObject XSListBtn;
	//四属性加点按钮
	public GameObject[] btns;
	private MyNetWork Net;

	void Start () {
		// Net is set only here, so every handler relies on Start having run before any click.
		Net = MyNetWork.GetInstance ();
		for (int i=0; i<btns.Length; i++) {
			UIEventListener.Get(btns[i]).onClick = BtnOnClick;
		}

		UIEventListener.Get (LevelUpBtn).onClick = LevelUpOnClick;
		UIEventListener.Get (DongfuBtn).onClick = GoBackDongFuClick;
		UIEventListener.Get (GuaJiBtn).onClick = GuaJiClick;
		UIEventListener.Get (TopBtn).onClick = TopClick;
		UIEventListener.Get (TeamBtn).onClick = TeamBtnClick;
		UIEventListener.Get (XSListBtn).onClick = ShangChengClick;
	}

	public void UpdateScore()
	{
		MyHeadPic.spriteName = MyGlobal.Pic;
		// The cast makes this a float division, so HP 150 of MAX_HP 300 gives 0.5 rather than the
		// integer 0.
		hpObj.GetComponent<UISlider> ().value = (float)MyGlobal.HP / MyGlobal.MAX_HP;
		mpObj.GetComponent<UISlider> ().value = (float)MyGlobal.MP / MyGlobal.MAX_MP;
		exptiaoObj.GetComponent<UISlider> ().value = (float)MyGlobal.exp / MyGlobal.max_exp;

		// Each pair is shown as the 0-suffixed value, a dash, then the other value, for example
		// 12-20.
		ApObj.text = MyGlobal.ap0.ToString() + "-" + MyGlobal.ap.ToString();
		DpObj.text = MyGlobal.dp0.ToString() + "-" + MyGlobal.dp.ToString();
		CpObj.text = MyGlobal.cp0.ToString() + "-" + MyGlobal.cp.ToString();
		PpObj.text = MyGlobal.pp0.ToString() + "-" + MyGlobal.pp.ToString();
 
		NameObj.text = MyGlobal.Name;
		SexObj.text = MyGlobal.Gender;
		TitleObj.text = MyGlobal.Title;
		// A nick that is a single space or empty gets a fixed placeholder text.
		if (MyGlobal.Nick == " " || MyGlobal.Nick == string.Empty) {
			NickObj.text = "暂无";
		}else{
			NickObj.text = MyGlobal.Nick;
		}
		ConObj.text = MyGlobal.MyCon.ToString ();
		DexObj.text = MyGlobal.MyDex.ToString ();
		StrObj.text = MyGlobal.MyStr.ToString ();
		IntObj.text = MyGlobal.MyInt.ToString ();
		PointObj.text = MyGlobal.point.ToString ();
		LGjinObj.text = MyGlobal.LG_jin.ToString ();
		LGmuObj.text = MyGlobal.LG_mu.ToString ();
		LGshuiObj.text = MyGlobal.LG_shui.ToString ();
		LGhuoObj.text = MyGlobal.LG_huo.ToString ();
		LGtuObj.text = MyGlobal.LG_tu.ToString ();
		HPObj.text = MyGlobal.HP.ToString() +"/" + MyGlobal.MAX_HP.ToString();
		MPObj.text = MyGlobal.MP.ToString() +"/" + MyGlobal.MAX_MP.ToString();
		EXPObj.text = MyGlobal.exp.ToString() +"/" + MyGlobal.max_exp.ToString();
		// All the stat buttons are shown only while at least one point is free.
		if (MyGlobal.point < 1) {
			for (int i=0; i<btns.Length; i++) {
				btns[i].SetActive(false);
			}
		} else {
			for (int i=0; i<btns.Length; i++) {
				btns[i].SetActive(true);
			}
		}
	}

	private void BtnOnClick(GameObject btn){
		// The point check is repeated here because a button can stay visible until the next
		// UpdateScore.
		if(MyGlobal.point < 1){
			WarningObj.Add("没有可用的属性点！",Color.red,1.0f);
			return;
		}
		// Each button name maps to the stat it sends, and an unlisted name sends nothing.
		switch (btn.name) {
		case "dex_jiadian":
			Net.Send("apppont dex");
			break;
		case "int_jiadian":
			Net.Send("apppont int");
			break;
		case "con_jiadian":
			Net.Send("apppont con");
			break;
		case "str_jiadian":
			Net.Send("apppont str");
			break;
				}
	}

	private void LevelUpOnClick (GameObject btn)
	{
		Net.Send("lvup");
	}
	
	private void GoBackDongFuClick(GameObject btn)
	{
		// Level 50 or above sends dongfu; lower levels only get a red warning shown for 1.0.
		if (MyGlobal.level >= 50) {
			Net.Send("dongfu");
		} else {
			WarningObj.Add("修为不足，请从宗门返回洞府！",Color.red,1.0f);
		}
	}
	 
	private void GuaJiClick (GameObject btn)
	{
		Net.Send("guaji");
	}

	private void TopClick (GameObject btn)
	{
		Net.Send("top");
	}

	private void TeamBtnClick (GameObject btn)
	{
		Net.Send("team");
	}

	private void ShangChengClick (GameObject btn)
	{
		Net.Send ("list2");
	}
}
