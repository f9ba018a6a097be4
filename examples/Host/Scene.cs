// The Unity host's part: the game's scene, built in code as the editor would load it (the scene
// file itself is not written), and the Resources that the scripts load. The program and the tests
// build it; Find reaches an object by its names from a root, as "Game/Page3/Bag/BagArray/#dan1".
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Scene {

	static List<GameObject> roots = new List<GameObject> ();

	public static GameObject Find (string path) {
		string[] names = path.Split ('/');
		Transform t = null;
		foreach (GameObject root in roots) {
			if (root.name == names [0]) {
				t = root.transform;
			}
		}
		for (int i = 1; t != null && i < names.Length; i++) {
			Transform found = null;
			// Of children that share a name, an active one is taken first.
			foreach (Transform c in t) {
				if (c.name == names [i] && (found == null || !found.gameObject.activeSelf && c.gameObject.activeSelf)) {
					found = c;
				}
			}
			t = found;
		}
		return t == null ? null : t.gameObject;
	}

	static GameObject Make (string name, GameObject parent, float x = 0, float y = 0) {
		GameObject go = new GameObject (name);
		if (parent != null) {
			go.transform.parent = parent.transform;
		}
		go.transform.localPosition = new Vector3 (x, y, 0);
		return go;
	}

	static T Add<T> (string name, GameObject parent, float x = 0, float y = 0) where T : Component, new() {
		return Make (name, parent, x, y).AddComponent<T> ();
	}

	static UILabel Label (string name, GameObject parent, float x, float y, string text = "") {
		UILabel label = Add<UILabel> (name, parent, x, y);
		label.text = text;
		return label;
	}

	static UISprite Sprite (string name, GameObject parent, float x, float y, string sprite) {
		UISprite s = Add<UISprite> (name, parent, x, y);
		s.spriteName = sprite;
		return s;
	}

	static UIInput Input (string name, GameObject parent, float x, float y, string value = "") {
		UIInput input = Add<UIInput> (name, parent, x, y);
		input.value = value;
		return input;
	}

	// A button: sprite, UIButton and child 0 its label.
	static GameObject Btn (string name, GameObject parent, float x, float y, string text) {
		GameObject go = Sprite (name, parent, x, y, "button").gameObject;
		go.AddComponent<UIButton> ();
		Label ("Label", go, 0, 0, text);
		return go;
	}

	// An item slot of the bag or the give window: 0 name, 1 frame, 2 count; empty at start.
	static GameObject Slot (string name, GameObject parent, float x, float y) {
		GameObject go = Btn (name, parent, x, y, "");
		Sprite ("Frame", go, 0, 0, "frame");
		Label ("Count", go, 40, -40);
		go.SetActive (false);
		return go;
	}

	// A fighter of the fight window: 0 head, 1 name, 2 floating texts, 3 HP bar.
	static GameObject Fighter (string name, GameObject parent, float x, float y) {
		GameObject go = Make (name, parent, x, y);
		Sprite ("Head", go, 0, 0, "");
		Label ("Name", go, 0, -80);
		Add<HUDText> ("HUD", go, 0, 80);
		Add<UISlider> ("HP", go, 0, -110).value = 1;
		return go;
	}

	// A row or a template: its children in order, "Name" a label, "*Name" a sprite, "Name:text" a button.
	static GameObject Line (string name, GameObject parent, string children) {
		GameObject go = parent == null ? new GameObject (name) : Make (name, parent);
		string[] c = children.Split (' ');
		for (int i = 0; i < c.Length; i++) {
			string[] f = c [i].Split (':');
			float x = -450 + 900 * i / c.Length;
			if (f.Length > 1) {
				Btn (f [0], go, x, 0, f [1]);
			} else if (f [0].StartsWith ("*")) {
				Sprite (f [0].Substring (1), go, x, 0, "");
			} else {
				Label (f [0], go, x, 0);
			}
		}
		return go;
	}

	static UIToggle Toggle (string name, GameObject parent, float x, float y, string text) {
		UIToggle t = Sprite (name, parent, x, y, "check").gameObject.AddComponent<UIToggle> ();
		Label ("Label", t.gameObject, 60, 0, text);
		return t;
	}

	// The inspector's event entry: a method of the target, given the value of valueOf if any.
	static void On (List<EventDelegate> list, MonoBehaviour target, string method, Object valueOf = null) {
		list.Add (valueOf == null ? new EventDelegate (target, method) : new EventDelegate (target, method, new EventDelegate.Parameter (valueOf, "value")));
	}

	static UIScrollBar Bar (string name, GameObject parent, float y, string text, MonoBehaviour target, string method) {
		UIScrollBar bar = Add<UIScrollBar> (name, parent, 100, y);
		Label ("Label", bar.gameObject, -300, 0, text);
		On (bar.onChange, target, method);
		return bar;
	}

	// A label for each UILabel field of the script, named as the field less its suffix.
	static void Labels (MonoBehaviour script, GameObject parent, string suffix, float top) {
		int n = 0;
		foreach (FieldInfo f in script.GetType ().GetFields ()) {
			if (f.FieldType == typeof (UILabel)) {
				f.SetValue (script, Label (f.Name.Replace (suffix, ""), parent, -300 + 300 * (n % 3), top - 60 * (n / 3)));
				n++;
			}
		}
	}

	public static void Build () {
		PlayerLoop.Clear ();
		roots.Clear ();

		// The object of the main scripts, with the music and sound sources and the warnings.
		GameObject back = Make ("Back", null);
		Init init = back.AddComponent<Init> ();
		MainButtonCol col = back.AddComponent<MainButtonCol> ();
		Analyse ana = back.AddComponent<Analyse> ();
		back.AddComponent<AppStatusBar> ();
		init.MusicSource = Add<AudioSource> ("Music", back);
		init.SoundSource = Add<AudioSource> ("Sound", back);
		HUDText warn = Add<HUDText> ("Warning", back, 0, 300);

		// Login: the server list, then the login and register windows.
		GameObject login = Make ("Login", null);
		GameObject selObj = Make ("SelServer", login);
		SelServer sel = selObj.AddComponent<SelServer> ();
		Label ("Info", selObj, 0, 400);
		sel.GameVersion = Label ("Version", selObj, 0, -800, "版本：");
		GameObject logObj = Make ("Logind", login);
		Logind logind = logObj.AddComponent<Logind> ();
		sel.LoginWindObj = logObj;
		logind.SelServerObj = selObj;
		logind.InputName = Input ("Name", logObj, 0, 100);
		logind.InputPassword = Input ("Password", logObj, 0, 0);
		logind.OKButtonObj = Btn ("OK", logObj, -250, -150, "登录");
		logind.ZCButtonObj = Btn ("ZC", logObj, 0, -150, "注册");
		logind.ExitButtinObj = Btn ("Exit", logObj, 250, -150, "返回");
		GameObject regObj = Make ("Regd", login);
		Regd regd = regObj.AddComponent<Regd> ();
		logind.RegWindObj = regObj;
		regd.LoginWind = logObj;
		regd.WarningWind = warn;
		regd.HeadPicObj = Sprite ("Head", regObj, 0, 450, "女3");
		regd.HeadLeftObj = Btn ("Left", regObj, -200, 450, "<");
		regd.HeadReightObj = Btn ("Right", regObj, 200, 450, ">");
		regd.IDInputObj = Input ("ID", regObj, 0, 250).gameObject;
		regd.NameInputObj = Input ("Name", regObj, 0, 150).gameObject;
		regd.MobileInputObj = Input ("Mobile", regObj, 0, 50).gameObject;
		regd.PasswordInputObj = Input ("Password", regObj, 0, -50).gameObject;
		UIToggle man = Toggle ("Man", regObj, -150, -150, "男");
		UIToggle woman = Toggle ("Woman", regObj, 150, -150, "女");
		man.group = woman.group = 1;
		woman.value = true;
		On (man.onChange, regd, "ShowPic");
		On (woman.onChange, regd, "ShowPic");
		regd.MainCheckObj = man.gameObject;
		regd.WomainCheckObj = woman.gameObject;
		regd.OkBntObj = Btn ("OK", regObj, -150, -300, "注册");
		regd.RetBntObj = Btn ("Ret", regObj, 150, -300, "返回");
		logObj.SetActive (false);
		regObj.SetActive (false);

		// The game: title, tabs and pages; the templates that the scripts copy sit in a hidden holder.
		GameObject game = Make ("Game", null);
		GameObject tpl = Make ("Templates", game);
		tpl.SetActive (false);
		col.TitleObj = Label ("Title", game, 0, 900);
		GameObject tabs = Make ("Tabs", game, 0, -880);
		col.JHButtonObj = Btn ("Map", tabs, -400, 0, "江湖");
		col.WGButtonObj = Btn ("Cha", tabs, -200, 0, "功法");
		col.BBButtonObj = Btn ("Bag", tabs, 0, 0, "背包");
		col.SCButtonObj = Btn ("Job", tabs, 200, 0, "任务");
		col.LTButtonObj = Btn ("Org", tabs, 400, 0, "宗门");
		GameObject[] page = new GameObject[5];
		for (int i = 0; i < 5; i++) {
			page [i] = Make ("Page" + (i + 1), game, 5000, 5000);
		}
		col.Page1Obj = page [0];
		col.Page2Obj = page [1];
		col.Page3Obj = page [2];
		col.Page4Obj = page [3];
		col.Page5Obj = page [4];

		// Page 1: the room map, the room's objects and the story, or the world map.
		Page1 p1 = page [0].AddComponent<Page1> ();
		GameObject info = Make ("Info", page [0]);
		InfoWind infoWind = info.AddComponent<InfoWind> ();
		p1.GameInfoClass = info;
		LoadMap map = Add<LoadMap> ("Map", info, 0, 500);
		map.MapBackObj = Add<UITexture> ("MapBack", info).gameObject;
		map.Warning = warn;
		p1.OpenWorldMapBtn = Btn ("WorldBtn", info, 420, 800, "地图");
		GameObject objdObj = Make ("Objd", info, -540, 150);
		Objd objd = objdObj.AddComponent<Objd> ();
		GameObject objScroll = Make ("Scroll", objdObj);
		objScroll.AddComponent<UIScrollView> ();
		objScroll.AddComponent<UIPanel> ();
		objd.ObjArray = Add<UIWidget> ("ObjArray", objScroll).gameObject;
		foreach (string f in new string[] { "PlayerButtonObj", "NpcButtonObj", "ObjButtonObj", "JingYingBtnObj", "BossBtnObj" }) {
			GameObject b = Btn (f, tpl, 0, 0, "");
			Sprite ("Pic", b, 0, 40, "");
			typeof (Objd).GetField (f).SetValue (objd, b);
		}
		init.JHTextLabel = Label ("JHText", info, 0, -350);
		infoWind.ChatBtnObj = Btn ("ChatBtn", info, 420, -750, "聊天");
		infoWind.Page1Obj = page [0];
		p1.WorldMapClass = Make ("WorldMap", page [0], 2000, 0);
		p1.WordMap = Make ("WordMap", p1.WorldMapClass);
		foreach (string m in new string[] { "city 正阳城 0 0", "map2 青龙门外 -300 300", "map5 朱雀门外 300 300", "map8 逍遥林 0 300",
			"map13 圣天城 -300 -300", "map17 亡魂孤城 0 -300", "map23 阿修罗庙 300 -300", "dujie 渡劫台 -300 0", "temp 宗门 300 0" }) {
			string[] f = m.Split (' ');
			Btn (f [0], p1.WordMap, int.Parse (f [2]), int.Parse (f [3]), f [1]);
		}
		p1.CloseWorldMapBtn = Btn ("Close", p1.WorldMapClass, 0, -700, "返回");

		// The fight window over page 1, its effects, and the auto-fight window.
		GameObject fight = Make ("AttackWind", game, 3000, 200);
		AttackWind attack = fight.AddComponent<AttackWind> ();
		UITexture fightBack = Add<UITexture> ("Back", fight);
		fightBack.drawCall = new UIDrawCall { renderQueue = 3000 };
		map.AttackBackObj = fightBack.gameObject;
		attack.BackObj = init;
		attack.mbtnObj = col;
		// Fighters close together: iTween moves them at 280 a second, which NGUI's small world
		// units make near instant in Unity.
		attack.MeObj = Fighter ("Me", fight, -50, 0);
		attack.EnemyObj = Make ("Enemy", fight, 50, 0);
		for (int i = 0; i < 4; i++) {
			Fighter ("Enemy" + (i + 1), attack.EnemyObj, 0, 60 - 40 * i);
		}
		attack.SkillBtnsObj = Make ("Skills", fight, 0, -350);
		for (int i = 0; i < 8; i++) {
			GameObject b = Make ("Skill" + (i + 1), attack.SkillBtnsObj, -350 + 100 * i, 0);
			b.AddComponent<UIButton> ();
			Sprite ("CD", b, 0, 0, "cd").fillAmount = 0;
			Label ("Label", b, 0, 0);
			b.SetActive (false);
		}
		attack.PrefabsArray = new GameObject[5];
		for (int i = 0; i < 5; i++) {
			attack.PrefabsArray [i] = Make ("Effect" + i, tpl);
			attack.PrefabsArray [i].AddComponent<test> ().InFrontOfWidget = fightBack;
			attack.PrefabsArray [i].AddComponent<Destroy> ().lifetime = 1;
			Add<Renderer> ("Particle", attack.PrefabsArray [i]).materials = new Material[] { new Material { name = "effect" + i } };
		}
		GameObject autoObj = Make ("Auto_fight", game, 1403, 510);
		Auto_fight auto = autoObj.AddComponent<Auto_fight> ();
		auto.CloseBtnObj = Btn ("Close", autoObj, 400, 250, "关闭");
		auto.StartFightBtnObj = Btn ("Start", autoObj, 0, -250, "开始打怪");
		auto.HuiXue = Input ("HuiXue", autoObj, -200, 150, "30");
		auto.HuiLan = Input ("HuiLan", autoObj, 200, 150, "20");
		for (int i = 0; i < 8; i++) {
			typeof (Auto_fight).GetField ("Guide_" + (i + 1)).SetValue (auto, Input ("Guide_" + (i + 1), autoObj, -300 + 200 * (i % 4), 50 - 100 * (i / 4), "0"));
		}
		auto.AttackWindOBj = attack;
		auto.SkillButtonsObj = attack.SkillBtnsObj;
		auto.NpcArrayObj = objd.ObjArray;
		auto.WarningObj = warn;
		auto.LoadMapObj = map;
		auto.Locking = init.Locking = Sprite ("Locking", game, -9493, 0, "lock").gameObject;

		// Page 2: the character, and the skills with the skill-bar window as their child 0.
		GameObject scoreObj = Make ("Score", page [1], 0, 400);
		Score score = scoreObj.AddComponent<Score> ();
		score.WarningObj = warn;
		score.MyHeadPic = Sprite ("Head", scoreObj, -400, 450, "");
		score.hpObj = Add<UISlider> ("hpBar", scoreObj, 100, 500).gameObject;
		score.mpObj = Add<UISlider> ("mpBar", scoreObj, 100, 450).gameObject;
		score.exptiaoObj = Add<UISlider> ("expBar", scoreObj, 100, 400).gameObject;
		Labels (score, scoreObj, "Obj", 340);
		string[] stats = { "str", "int", "con", "dex" };
		score.btns = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			score.btns [i] = Btn (stats [i] + "_jiadian", scoreObj, 450, 340 - 60 * i, "+");
		}
		score.LevelUpBtn = Btn ("LevelUpBtn", scoreObj, -400, -50, "升级");
		score.DongfuBtn = Btn ("DongfuBtn", scoreObj, -240, -50, "洞府");
		score.GuaJiBtn = Btn ("GuaJiBtn", scoreObj, -80, -50, "挂机");
		score.TopBtn = Btn ("TopBtn", scoreObj, 80, -50, "排行");
		score.TeamBtn = Btn ("TeamBtn", scoreObj, 240, -50, "队伍");
		score.XSListBtn = Btn ("XSListBtn", scoreObj, 400, -50, "商城");
		GameObject skillsObj = Make ("Skills", page [1], 0, -300);
		Skills skills = skillsObj.AddComponent<Skills> ();
		skills.BackObj = back;
		GameObject ssObj = Make ("SetSkill", skillsObj, 5000, 0);
		SetSkill ss = ssObj.AddComponent<SetSkill> ();
		skills.SkillContainer = ss.SkillContainer = Add<UIWidget> ("SkillContainer", skillsObj, 0, 200).gameObject;
		skills.NoSkillObj = Label ("NoSkill", skillsObj, 0, 0, "暂无功法").gameObject;
		ss.CloseBtn = Btn ("Close", ssObj, 450, 500, "关闭");
		ss.CancelBtn = Btn ("Cancel", ssObj, -200, -500, "取消");
		ss.SaveBtn = Btn ("Save", ssObj, 200, -500, "保存");
		GameObject bar = Make ("Bar", ssObj, 0, -380);
		ss.SetSkillInvs = new GameObject[8];
		for (int i = 0; i < 8; i++) {
			ss.SetSkillInvs [i] = Sprite ((i + 1).ToString (), bar, -350 + 100 * i, 0, "inv").gameObject;
			ss.SetSkillInvs [i].tag = "SkillInv";
		}
		ss.SetSkillWind = Make ("Pool", ssObj, 0, 400);
		for (int i = 0; i < 37; i++) {
			UISprite icon = Sprite ("Item", Make ((i + 1).ToString (), ss.SetSkillWind, -350 + 100 * (i % 8), -100 * (i / 8)), 0, 0, "skill");
			icon.color = new Color (1, 1, 1, 1 / 255f);
			icon.tag = "SkillItem";
			NGUIBkPkDrag drag = icon.gameObject.AddComponent<NGUIBkPkDrag> ();
			drag.GridTag = "SkillInv";
			drag.BackPackItemTag = "SkillItem";
			Label ("Label", icon.gameObject, 0, -40).gameObject.SetActive (false);
		}
		GameObject ssBtn = Btn ("SetSkillBtn", scoreObj, -200, -130, "功法设置");
		On (ssBtn.GetComponent<UIButton> ().onClick, ss, "OpenWind");

		// Page 3: the bag.
		GameObject bagObj = Make ("Bag", page [2]);
		Bag bag = bagObj.AddComponent<Bag> ();
		bag.BackObj = back;
		bag.BagIco = new UIAtlas { name = "BagIco" };
		UITexture equip = Add<UITexture> ("EquipArray", bagObj, 0, 450);
		equip.mainTexture = new Texture { name = "zbl_1" };
		bag.EquipArray = equip.gameObject;
		for (int i = 0; i < 8; i++) {
			Slot ((i + 1).ToString (), bag.EquipArray, -300 + 200 * (i % 4), 100 - 200 * (i / 4));
		}
		bag.BagArray = Make ("BagArray", bagObj, 0, -250);
		for (int i = 0; i < 24; i++) {
			Slot ((i + 1).ToString (), bag.BagArray, -375 + 150 * (i % 6), 225 - 150 * (i / 6));
		}
		bag.MoneyObj = Label ("Money", bagObj, -300, -800);
		bag.GuideObj = Label ("Guide", bagObj, 0, -800);
		bag.ZhengLiBtn = Btn ("ZhengLi", bagObj, 300, -800, "整理");

		// Page 4: the quests, story, training and the server's own.
		GameObject jobObj = Make ("Job", page [3]);
		Job job = jobObj.AddComponent<Job> ();
		job.BackObj = back;
		job.testObj = Label ("Number", jobObj, 400, 820);
		job.JobLineObj = Make ("JobLine", tpl);
		Label ("Label", Make ("Detail", job.JobLineObj, 0, -50), 0, 0);
		Btn ("GiveUp", job.JobLineObj, 400, 0, "放弃");
		Label ("Title", job.JobLineObj, 0, 0);
		Add<UIPlayTween> ("Tween", job.JobLineObj);
		job.JuQingJobArrayObj = Make ("JuQing", jobObj, -500, 780);
		job.LiLianJobArrayObj = Make ("LiLian", jobObj, -500, 130);
		job.OtherJobArrayObj = Make ("Other", jobObj, -500, -520);
		job.JQJobBarObj = Add<UIScrollBar> ("JQBar", jobObj, 520, 500);
		job.LLJobBarObj = Add<UIScrollBar> ("LLBar", jobObj, 520, -150);
		job.OtherJobBarObj = Add<UIScrollBar> ("OtherBar", jobObj, 520, -800);
		job.JQOverObj = Label ("JQOver", jobObj, 0, 500, "剧情任务已全部完成").gameObject;
		job.LLOverObj = Label ("LLOver", jobObj, 0, -150, "历练任务已全部完成").gameObject;
		job.JQOverObj.SetActive (false);
		job.LLOverObj.SetActive (false);

		// Page 5: the guild, its info and join-request panels.
		GameObject zmObj = Make ("ZMWind", page [4]);
		ZMWind zm = zmObj.AddComponent<ZMWind> ();
		zm.ZMInfoBtn = Btn ("InfoBtn", zmObj, -150, 800, "宗门信息");
		zm.JoinListBtn = Btn ("JoinBtn", zmObj, 150, 800, "入派申请");
		zm.InfoWindObj = Make ("Info", zmObj);
		zm.JoinListWindObj = Make ("Join", zmObj, 1234, 0);
		Labels (zm, zm.InfoWindObj, "Lable", 650);
		zm.EditBtn = Btn ("Edit", zm.InfoWindObj, 400, 300, "修改公告");
		zm.ObjArray = Add<UIWidget> ("Members", zm.InfoWindObj, 0, 200).gameObject;
		zm.PBtn = Btn ("PBtn", zm.InfoWindObj, -200, -700, "上一页");
		zm.NBtn = Btn ("NBtn", zm.InfoWindObj, 200, -700, "下一页");
		zm.JoinObjArray = Add<UIWidget> ("JoinArray", zm.JoinListWindObj, 0, 650).gameObject;
		zm.LineObj = Line ("MemberLine", tpl, "Name Level Contribute State SetBtn:任命");
		zm.LineObj.transform.GetChild (3).GetComponent<UILabel> ().text = "在线";
		zm.JoinLineObj = Line ("JoinLine", tpl, "*Head Name Level OkButton:同意 NoButton:拒绝");

		// The dialogs, each where its script hides it.
		GameObject talkObj = Make ("Talkd", game, 5000, 0);
		Talkd talk = talkObj.AddComponent<Talkd> ();
		// The dialogue's own source plays the NPC's voice, so closing the dialogue stops it.
		init.TalkSource = talkObj.AddComponent<AudioSource> ();
		talk.ObjWind = objdObj;
		talk.PicObj = Sprite ("Pic", talkObj, -400, 300, "");
		talk.TitleText = Label ("Title", talkObj, 0, 300);
		talk.InfoText = Label ("Info", talkObj, 0, 150);
		talk.CloseBntObj = Btn ("Close", talkObj, 450, 350, "关闭");
		talk.HeadPic = new UIAtlas { name = "HeadPic" };
		talk.BagPic = bag.BagIco;
		GameObject talkBtns = Make ("Btns", talkObj, 0, -50);
		talk.BtnObjs = new GameObject[12];
		for (int i = 0; i < 12; i++) {
			talk.BtnObjs [i] = Btn ((i + 1).ToString (), talkBtns, -375 + 250 * (i % 4), -120 * (i / 4), "");
			talk.BtnObjs [i].SetActive (false);
		}

		GameObject buyObj = Make ("BuyWind", game, 5000, 0);
		BuyWind buy = buyObj.AddComponent<BuyWind> ();
		buy.CloseBtn = Btn ("Close", buyObj, 450, 550, "关闭");
		buy.ArrayObj = Add<UIWidget> ("Array", Add<UIPanel> ("Scroll", buyObj, 0, -471).gameObject).gameObject;

		GameObject xsObj = Make ("XSBuyWind", game, 5000, 0);
		XSBuyWind xs = xsObj.AddComponent<XSBuyWind> ();
		xs.CloseBtn = Btn ("Close", xsObj, 450, 550, "关闭");
		xs.ArrayObj = Add<UIWidget> ("Array", Add<UIPanel> ("Scroll", xsObj, 0, -428).gameObject).gameObject;
		xs.MoneyObj = Label ("Money", xsObj, -300, 550);

		GameObject excObj = Make ("Exchange", game, 4023, -286);
		Exchange exc = excObj.AddComponent<Exchange> ();
		for (int i = 0; i < 40; i++) {
			Slot ((i + 1).ToString (), excObj, -450 + 100 * (i % 10), 250 - 130 * (i / 10));
		}
		Label ("Label", excObj, 0, 400, "赠送");
		exc.CloseBtn = Btn ("CloseBtn", excObj, 450, 400, "关闭");
		exc.WarningObj = warn;

		GameObject valueObj = Make ("ValueWind", game, -4763, 0);
		ValueWind value = valueObj.AddComponent<ValueWind> ();
		value.TitleObj = Label ("Title", valueObj, 0, 150);
		value.InputObj = Input ("Input", valueObj, 0, 0);
		value.OKBtn = Btn ("OK", valueObj, -150, -150, "确定");
		value.CancelBtn = Btn ("Cancel", valueObj, 150, -150, "取消");
		value.CloseBtn = Btn ("Close", valueObj, 300, 150, "关闭");
		value.ExchangeWindObj = exc;
		buy.ValueInputWindObj = value;

		GameObject ckObj = Make ("CKWind", game, 9269, -286);
		CKWind ck = ckObj.AddComponent<CKWind> ();
		ck.TitleObj = Label ("Title", ckObj, 0, 400);
		ck.CloseBtnObj = Btn ("Close", ckObj, 450, 400, "关闭");
		ck.ItemArrayObj = Add<UIWidget> ("Array", ckObj, 0, 300).gameObject;

		GameObject pmObj = Make ("PaiMaiWind", game, 5000, 0);
		PaiMaiWind pm = pmObj.AddComponent<PaiMaiWind> ();
		pm.CloseBtn = Btn ("Close", pmObj, 450, 700, "关闭");
		GameObject pmScroll = Add<UIPanel> ("Scroll", pmObj, 0, -555).gameObject;
		pm.ArrayObj_1 = Add<UIWidget> ("Array1", pmScroll, 0, 386).gameObject;
		pm.ArrayObj_2 = Add<UIWidget> ("Array2", pmScroll, -1094, 386).gameObject;
		pm.ArrayObj_3 = Add<UIWidget> ("Array3", pmScroll, -1094, 386).gameObject;
		pm.EquipBtnObj = Btn ("EquipBtn", pmObj, -300, 600, "装备");
		pm.CaiLiaoBtnObj = Btn ("CaiLiaoBtn", pmObj, 0, 600, "材料");
		pm.OtherBtnObj = Btn ("OtherBtn", pmObj, 300, 600, "其他");
		pm.LingShiObj = Label ("LingShi", pmObj, 0, -700);

		GameObject teamObj = Make ("TeamWind", game, -5967, 0);
		TeamWind team = teamObj.AddComponent<TeamWind> ();
		team.TitleObj = Label ("Title", teamObj, 0, 400);
		team.CloseBtnObj = Btn ("Close", teamObj, 450, 400, "关闭");
		team.MemberObj = Make ("Members", teamObj).transform;
		for (int i = 0; i < 5; i++) {
			GameObject m = Make (i.ToString (), team.MemberObj.gameObject, 0, 250 - 120 * i);
			Sprite ("Pic", Make ("Head", m, -300, 0), 0, 0, "");
			Label ("Name", m, 0, 0);
			Btn ("Kick", m, 300, 0, "请离");
			m.SetActive (false);
		}

		GameObject topObj = Make ("TopWind", game, 11666, -411);
		TopWind top = topObj.AddComponent<TopWind> ();
		top.CloseBtn = Btn ("Close", topObj, 450, 700, "关闭");
		for (int i = 0; i < 10; i++) {
			Line ((i + 1).ToString (), topObj, "Name Value").transform.localPosition = new Vector3 (0, 550 - 110 * i, 0);
		}

		GameObject unObj = Make ("UnPack", game, -4763, 0);
		UnPack unpack = unObj.AddComponent<UnPack> ();
		unpack.InfoObj = Label ("Info", unObj, 0, 200);
		unpack.Slider = Add<UISlider> ("Slider", unObj, 0, 50);
		On (unpack.Slider.onChange, unpack, "SliderChange", unpack.Slider);
		unpack.ConText = Label ("Con", unObj, 0, -50, "1份");
		unpack.OKBtn = Btn ("OK", unObj, -150, -200, "确定");
		unpack.QxBtn = Btn ("Qx", unObj, 150, -200, "取消");
		unpack.CloseBtn = Btn ("Close", unObj, 300, 200, "关闭");

		GameObject zmlObj = Make ("ZMListWind", game, 0, 2005);
		ZMListWind zml = zmlObj.AddComponent<ZMListWind> ();
		zml.JoinBtn = Btn ("Join", zmlObj, -150, -600, "申请加入");
		zml.CloseBtn = Btn ("Close", zmlObj, 150, -600, "关闭");
		zml.ObjArray = Add<UIWidget> ("Array", zmlObj, 0, 500).gameObject;
		zml.LineObj = Line ("OrgLine", tpl, "Name Master Size");
		zml.LineObj.AddComponent<UIButton> ();

		GameObject svObj = Make ("SoundVol", game, 5000, 0);
		SoundVol sv = svObj.AddComponent<SoundVol> ();
		sv.InitObj = init;
		sv.WarningObj = warn;
		init.MusicBar = Bar ("Music_Scroll_Bar", svObj, 500, "音乐", sv, "SoundVolChange");
		init.SoundBar = Bar ("Sound_Scroll_Bar", svObj, 400, "音效", sv, "SoundVolChange");
		init.TalkBar = Bar ("Talk_Scroll_Bar", svObj, 300, "对白", sv, "SoundVolChange");
		init.JHBar = Bar ("JHTxt_Scroll_Bar", svObj, 200, "剧情字体", sv, "TextSizeChange");
		init.ChatBar = Bar ("ChatTxt_Scroll_Bar", svObj, 100, "聊天字体", sv, "TextSizeChange");
		init.ShowUserNameToggle = Toggle ("ShowUserName", svObj, -200, 0, "记住账号");
		init.GiftToggle = Toggle ("Gifts", svObj, 200, 0, "掉落信息");
		init.OtherFightToggle = Toggle ("OtherFights", svObj, -200, -100, "他人战斗");
		init.FixedFightsToggle = auto.FixedFightsObj = Toggle ("FixedFights", svObj, 200, -100, "定点打怪");
		// The toggles start at the defaults of the config file, before their handlers are wired.
		init.ShowUserNameToggle.value = init.GiftToggle.value = init.OtherFightToggle.value = true;
		On (init.ShowUserNameToggle.onChange, sv, "IfSaveUserNameChange", init.ShowUserNameToggle);
		On (init.GiftToggle.onChange, sv, "Gifts", init.GiftToggle);
		On (init.OtherFightToggle.onChange, sv, "IfOtherFights", init.OtherFightToggle);
		On (init.FixedFightsToggle.onChange, sv, "FixedFights", init.FixedFightsToggle);
		sv.OK_Btn = Btn ("OK", svObj, -250, -300, "保存");
		sv.CZ_Btn = Btn ("CZ", svObj, 0, -300, "充值");
		sv.CloseBtnObj = Btn ("Close", svObj, 250, -300, "关闭");
		GameObject setBtn = Btn ("SetBtn", scoreObj, 200, -130, "设置");
		On (setBtn.GetComponent<UIButton> ().onClick, sv, "OpenWind");

		JinDuTiao jdt = Add<JinDuTiao> ("JinDuTiao", game, -4774, -500);
		jdt.gameObject.AddComponent<UISlider> ();
		jdt.TitleObj = Label ("Title", jdt.gameObject, 0, 50);
		LevelUp levelUp = Add<LevelUp> ("LevelUp", game);

		GameObject chatObj = Make ("Chatd", game, 5000, 4);
		Chatd chat = chatObj.AddComponent<Chatd> ();
		init.ChatTextLabel = Label ("ChatText", chatObj, 0, 200);
		chat.PinDaoObj = Add<UIPopupList> ("PinDao", chatObj, -400, -650);
		chat.PinDaoObj.value = "仙界";
		chat.ShuRuKuangObj = Input ("Input", chatObj, 0, -650);
		chat.SendBtnObj = Btn ("Send", chatObj, 400, -650, "发送");
		chat.CloseBtnObj = Btn ("Close", chatObj, 400, 780, "关闭");
		chat.WarningObj = warn;
		chat.Page1Obj = page [0];
		infoWind.ChatWindObj = chatObj;
		GameObject gjWind = Make ("GjChatWind", game, -4725, 4);
		Label ("Text", gjWind, 0, 0);
		Btn ("GjBtn", chatObj, -400, 780, "挂机频道").AddComponent<GjChat> ().GjChatWind = gjWind;

		// The wiring of the main scripts.
		init.LogindObj = login;
		init.GameAppObj = game;
		init.AutoFightObj = auto;
		col.TalkWindObj = talkObj;
		col.BuyWindObj = buyObj;
		col.ExcWindObj = excObj;
		col.UnPakWindObj = unObj;
		col.XSBuyWindObj = xs;
		col.ValueInputWindObj = valueObj;
		col.PaiMaiWindObj = pmObj;
		col.ZMListObj = zmlObj;
		col.AttackWindObj = fight;
		col.ChatWindObj = chatObj;
		ana.LoginWindObj = logind;
		ana.MapPanel = map;
		ana.BagWindObj = bagObj;
		ana.ScoreObj = score;
		ana.LevelUpObj = levelUp;
		ana.ObjdObj = objd;
		ana.TalkWindObj = talk;
		ana.AttackWindObj = attack;
		ana.AutoFightObj = auto;
		ana.BuyWindObj = buy;
		ana.XSBuyWindObj = xs;
		ana.CKWindObj = ck;
		ana.ExcWindObj = exc;
		ana.UnPakWindObj = unpack;
		ana.PaiMaiWindObj = pm;
		ana.SkillsObj = skills;
		ana.JobObj = job;
		ana.TeamWindObj = team;
		ana.TopWindObj = top;
		ana.JinDuTiaoObj = jdt;
		ana.ZMWindObj = zm;
		ana.ZMListObj = zml;
		ana.WarningObj = warn;
		roots.AddRange (new GameObject[] { back, login, game });

		// The Resources: rows, room maps (rooms placed as world.txt says) and blank art.
		GameObject server = Line ("ServerBtn", null, "Label");
		server.AddComponent<UIButton> ();
		Sprite ("State", server, 0, 0, "server");
		Resources.Add ("Obj/ServerBtn", server);
		Resources.Add ("Obj/ItemLine", Line ("ItemLine", null, "Name Price Info BuyOne:购买 BuyMany:批量"));
		Resources.Add ("Obj/CKLine", Line ("CKLine", null, "Look: Info Take:取出"));
		Resources.Add ("Obj/PmItemLine", Line ("PmItemLine", null, "Name Price Info Count Take:取回 InfoButton:详情 BuyButton:购买"));
		Resources.Add ("Obj/SkillLine", Line ("SkillLine", null, "Name Level Learn:修炼 GiveUp:放弃"));
		Dictionary<string, GameObject> maps = new Dictionary<string, GameObject> ();
		foreach (string r in new string[] { "city guangchang 广场 0 0", "map8 xyl 逍遥林 0 0", "map8 xylx 逍遥林西 -150 0",
			"map8 xyld 逍遥林东 150 0", "map8 xylb 逍遥林北 0 120", "map8 xyln 逍遥林南 0 -120" }) {
			string[] f = r.Split (' ');
			if (!maps.ContainsKey (f [0])) {
				maps [f [0]] = new GameObject (f [0]);
				Make ("Rooms", maps [f [0]]);
			}
			GameObject room = Btn (f [1], maps [f [0]].transform.GetChild (0).gameObject, int.Parse (f [3]), int.Parse (f [4]), f [2]);
			room.GetComponent<UISprite> ().spriteName = room.GetComponent<UIButton> ().normalSprite = "room_dir";
		}
		foreach (KeyValuePair<string, GameObject> m in maps) {
			Resources.Add ("Prefabs/" + m.Key, m.Value);
			Resources.Add ("Textrue/MapBack/" + m.Key, new Texture { name = m.Key });
			Resources.Add ("Textrue/AttackBack/" + m.Key, new Texture { name = m.Key });
			Resources.Add ("Music/" + m.Key, new AudioClip { name = m.Key });
		}
		Resources.Add ("Textrue/levelUp", new UIAtlas { name = "levelUp" });
		Resources.Add ("Textrue/zbl_2", new Texture { name = "zbl_2" });
		foreach (string s in new string[] { "Music/login2", "Sound/fight", "Sound/perform", "Sound/npc/jianhun" }) {
			Resources.Add (s, new AudioClip { name = s.Substring (s.LastIndexOf ('/') + 1) });
		}
	}
}
