using UnityEngine;

/// <summary>
/// Reads what the server sends and hands it to the windows. A message is one packet of text
/// fields, each ended by a 0 byte; the first is its name, numbers travel as decimal text, and a
/// name not in this table is skipped.
///
/// ask()                       login, or register when MyGlobal.reg_data is set
/// fail(text)                  warning, connection closed
/// enter()                     name and password saved, login screen off, game on page 1
/// init()                      connection closed, back to the start screen
/// text(text) chat(text)       a line on the story or chat label
/// warn(text)                  warning
/// music(name) sound(name) talk(name)
/// me(Name … LG_tu)            the MyGlobal fields from Name to LG_tu in order, the map fields and NowRoom aside
/// hp(HP, MAX_HP, MP, MAX_MP)  lvup()
/// room(MapId, MapName, MapMusic, MapBackPic, room, roomName)
/// objs(data) objdel(id)
/// npc(name, title, info, pic) item(name, title, info, pic) btn(name, cmd)
/// fight(hp, max_hp, cityName, name, id, pic) foe(hp, max_hp, name, id, pic)
/// hit(hp, max_hp, damage, meName, meID, mePic, victimName, victimID, vpic, type)
/// die(id) fightend() pfms(skills) pfm(pic, v_time, cd_time, id, skill)
/// pfmhit(pic, v_time, cd_time, damage, hp, max_hp, killerID, victimID, skill)
/// blood(type, change, hp, max_hp, id) autofight(1 or 0) guaji()
/// bag(money, guide, equips, items) wear(slot 1-8, id) unwear(slot) itemdel(id) itemnum(count, id)
/// shop(data) shop2(money, data) store(count, max) storeitem(index, name, info) give(data)
/// unpack(name, id, count) pm(money, id) pmitem(data)
/// skills(data, layout) job(story, training) jobadd(data) jobdel(key) team(data) top(data)
/// bar(seconds, title) barend()
/// org(grade, science, train, power, favour, stable, store, gold, contribute, all_contribute, name)
/// orgnote(text) orgmembers() orgmember(online, contribute, level, name, id)
/// orgjoins() orgjoin(pic, name, level, id) orglist() orgitem(org, master, size)
/// </summary>
public class Analyse : MonoBehaviour {

	public Logind LoginWindObj;
	public LoadMap MapPanel;
	public GameObject BagWindObj;
	public Score ScoreObj;
	public LevelUp LevelUpObj;
	public Objd ObjdObj;
	public Talkd TalkWindObj;
	public AttackWind AttackWindObj;
	public Auto_fight AutoFightObj;
	public BuyWind BuyWindObj;
	public XSBuyWind XSBuyWindObj;
	public CKWind CKWindObj;
	public Exchange ExcWindObj;
	public UnPack UnPakWindObj;
	public PaiMaiWind PaiMaiWindObj;
	public Skills SkillsObj;
	public Job JobObj;
	public TeamWind TeamWindObj;
	public TopWind TopWindObj;
	public JinDuTiao JinDuTiaoObj;
	public ZMWind ZMWindObj;
	public ZMListWind ZMListObj;
	public HUDText WarningObj;

	private Init InitObj;
	private MainButtonCol ButtonCol;
	private MyNetWork Net;
	private byte[] Buf = new byte[65536];
	private int Pos = 0;

	void Start () {
		InitObj = gameObject.GetComponent<Init>();
		ButtonCol = gameObject.GetComponent<MainButtonCol>();
		Net = MyNetWork.GetInstance();
	}

	//读下一个字段
	string Next () {
		string msg = string.Empty;
		Pos += Net.GetStringAndLength(Buf,ref msg,Pos);
		return msg;
	}

	int NextInt () {
		int value = 0;
		int.TryParse(Next(),out value);
		return value;
	}

	void AddLine (UILabel label,string line) {
		label.text = label.text == string.Empty ? line : label.text + "\n" + line;
	}

	void Update () {
		while (Net.Receive(ref Buf) > 0) {
			Pos = 0;
			Bag BagObj = BagWindObj.GetComponent<Bag>();
			switch (Next()) {
			case "ask":
				if (MyGlobal.reg_data != string.Empty) {
					Net.Send("register " + MyGlobal.reg_data);
					MyGlobal.reg_data = string.Empty;
				} else {
					Net.Send("login " + MyGlobal.ID + " " + MyGlobal.Passwd);
				}
				break;
			case "fail":
				WarningObj.Add(Next(),Color.red,1.0f);
				Net.Close();
				break;
			case "enter":
				LoginWindObj.SaveUserName();   //登录成功才保存用户名和密码
				InitObj.LogindObj.SetActive(false);
				InitObj.GameAppObj.SetActive(true);
				ButtonCol.ShowPage(1);
				break;
			case "init":
				Net.Close();
				MyGlobal.NowMapMusic = string.Empty;
				InitObj.OpenInit();
				break;
			case "text":
				AddLine(InitObj.JHTextLabel,Next());
				break;
			case "chat":
				AddLine(InitObj.ChatTextLabel,Next());
				break;
			case "warn":
				WarningObj.Add(Next(),Color.red,1.0f);
				break;
			case "music":
				InitObj.PlayMusic(Next());
				break;
			case "sound":
				InitObj.PlaySound(Next());
				break;
			case "talk":
				InitObj.PlayTalk(Next());
				break;
			case "me":
				MyGlobal.Name = Next();
				MyGlobal.Title = Next();
				MyGlobal.Nick = Next();
				MyGlobal.Gender = Next();
				MyGlobal.Pic = Next();
				MyGlobal.MyStr = NextInt();
				MyGlobal.MyInt = NextInt();
				MyGlobal.MyCon = NextInt();
				MyGlobal.MyDex = NextInt();
				MyGlobal.HP = NextInt();
				MyGlobal.MAX_HP = NextInt();
				MyGlobal.MP = NextInt();
				MyGlobal.MAX_MP = NextInt();
				MyGlobal.ap0 = NextInt();
				MyGlobal.ap = NextInt();
				MyGlobal.dp0 = NextInt();
				MyGlobal.dp = NextInt();
				MyGlobal.cp0 = NextInt();
				MyGlobal.cp = NextInt();
				MyGlobal.pp0 = NextInt();
				MyGlobal.pp = NextInt();
				MyGlobal.exp = NextInt();
				MyGlobal.max_exp = NextInt();
				MyGlobal.Guide = NextInt();
				MyGlobal.level = NextInt();
				MyGlobal.point = NextInt();
				MyGlobal.LG_jin = NextInt();
				MyGlobal.LG_mu = NextInt();
				MyGlobal.LG_shui = NextInt();
				MyGlobal.LG_huo = NextInt();
				MyGlobal.LG_tu = NextInt();
				ScoreObj.UpdateScore();
				AttackWindObj.UpdateMyHp();
				break;
			case "hp":
				MyGlobal.HP = NextInt();
				MyGlobal.MAX_HP = NextInt();
				MyGlobal.MP = NextInt();
				MyGlobal.MAX_MP = NextInt();
				ScoreObj.UpdateScore();
				AttackWindObj.UpdateMyHp();
				break;
			case "lvup":
				LevelUpObj.ShowLevelUP();
				break;
			case "room":
				MyGlobal.MapId = Next();
				MyGlobal.MapName = Next();
				MyGlobal.MapMusic = Next();
				MyGlobal.MapBackPic = Next();
				string room = Next();
				MyGlobal.NowRoom = Next();
				//地图不是已加载的就重新加载
				int count = MapPanel.transform.childCount;
				if (count == 0 || MapPanel.transform.GetChild(count - 1).name != MyGlobal.MapId) {
					MapPanel.NewMap(MyGlobal.MapId,room);
				} else {
					MapPanel.UpdateSelfRoom(room);
				}
				if (MyGlobal.MapMusic != MyGlobal.NowMapMusic) {
					InitObj.PlayMusic(MyGlobal.MapMusic);
					MyGlobal.NowMapMusic = MyGlobal.MapMusic;
				}
				ButtonCol.UpdateWordTitle();
				ObjdObj.ClearObj();
				break;
			case "objs":
				ObjdObj.AddObj(Next());
				break;
			case "objdel":
				ObjdObj.DelObj(Next());
				break;
			case "npc":
				TalkWindObj.MyInit(Next(),Next(),Next(),Next());
				break;
			case "item":
				TalkWindObj.MyInit2(Next(),Next(),Next(),Next());
				break;
			case "btn":
				TalkWindObj.AddButton(Next(),Next());
				break;
			case "fight":
				AttackWindObj.Init(NextInt(),NextInt(),Next(),Next(),Next(),Next());
				AutoFightObj.SetDoFight(true);
				break;
			case "foe":
				AttackWindObj.AddAttackObj(NextInt(),NextInt(),Next(),Next(),Next());
				break;
			case "hit":
				AttackWindObj.Fight(NextInt(),NextInt(),NextInt(),Next(),Next(),Next(),Next(),Next(),Next(),NextInt());
				break;
			case "die":
				StartCoroutine(AttackWindObj.Die(Next()));
				break;
			case "fightend":
				AttackWindObj.Close();
				AutoFightObj.SetDoFight(false);
				break;
			case "pfms":
				AttackWindObj.InitPerform(Next());
				break;
			case "pfm":
				AttackWindObj.PlayPerform(NextInt(),NextInt(),NextInt(),Next(),Next());
				break;
			case "pfmhit":
				AttackWindObj.PlayPerform(NextInt(),NextInt(),NextInt(),NextInt(),NextInt(),NextInt(),Next(),Next(),Next());
				break;
			case "blood":
				AttackWindObj.ShowBlood((byte)NextInt(),NextInt(),NextInt(),NextInt(),Next());
				break;
			case "autofight":
				if (Next() == "1") {
					AutoFightObj.StartFight();
				} else {
					AutoFightObj.EndFight();
				}
				break;
			case "guaji":
				AutoFightObj.OpenWind();
				break;
			case "bag":
				BagObj.Init(NextInt(),NextInt(),Next(),Next());
				break;
			case "wear":
				switch (NextInt()) {
				case 1: BagObj.UseWeapon(Next()); break;
				case 2: BagObj.UseArmor(Next()); break;
				case 3: BagObj.UseNeck(Next()); break;
				case 4: BagObj.UseLeg(Next()); break;
				case 5: BagObj.UseBoot(Next()); break;
				case 6: BagObj.UseHelmet(Next()); break;
				case 7: BagObj.UseRing(Next()); break;
				case 8: BagObj.UseBracelet(Next()); break;
				}
				break;
			case "unwear":
				switch (NextInt()) {
				case 1: BagObj.UnWeapon(); break;
				case 2: BagObj.UnArmor(); break;
				case 3: BagObj.UnNeck(); break;
				case 4: BagObj.UnLeg(); break;
				case 5: BagObj.UnBoot(); break;
				case 6: BagObj.UnHelmet(); break;
				case 7: BagObj.UnRing(); break;
				case 8: BagObj.UnBracelet(); break;
				}
				break;
			case "itemdel":
				BagObj.DestroyObj(Next());
				break;
			case "itemnum":
				BagObj.UpdateAmount(NextInt(),Next());
				break;
			case "shop":
				BuyWindObj.OpenBuyWind(Next());
				break;
			case "shop2":
				XSBuyWindObj.OpenBuyWind(NextInt(),Next());
				break;
			case "store":
				CKWindObj.Open(NextInt(),NextInt());
				break;
			case "storeitem":
				CKWindObj.AddItem(NextInt(),Next(),Next());
				break;
			case "give":
				ExcWindObj.OpenExcWind(Next());
				break;
			case "unpack":
				UnPakWindObj.InitUnPack(Next(),Next(),NextInt());
				break;
			case "pm":
				PaiMaiWindObj.ClearList(NextInt(),Next());
				break;
			case "pmitem":
				PaiMaiWindObj.AddItem(Next());
				break;
			case "skills":
				SkillsObj.OpenSkillsWindow(Next(),Next());
				break;
			case "job":
				JobObj.InitWind(NextInt(),NextInt());
				break;
			case "jobadd":
				JobObj.AddJob(Next());
				break;
			case "jobdel":
				JobObj.DeleteJob(Next());
				break;
			case "team":
				TeamWindObj.Open(Next());
				break;
			case "top":
				TopWindObj.Open(Next());
				break;
			case "bar":
				JinDuTiaoObj.Open(NextInt(),Next());
				break;
			case "barend":
				JinDuTiaoObj.Close();
				break;
			case "org":
				ZMWindObj.Init(NextInt(),NextInt(),NextInt(),NextInt(),NextInt(),NextInt(),NextInt(),NextInt(),NextInt(),NextInt(),Next());
				ButtonCol.ShowPage(5);
				break;
			case "orgnote":
				ZMWindObj.SetGongGao(Next());
				break;
			case "orgmembers":
				ZMWindObj.CleanList1();
				break;
			case "orgmember":
				ZMWindObj.AddMember(NextInt(),NextInt(),Next(),Next(),Next());
				break;
			case "orgjoins":
				ZMWindObj.CleanList2();
				break;
			case "orgjoin":
				ZMWindObj.AddJoinMember(Next(),Next(),Next(),Next());
				break;
			case "orglist":
				ZMListObj.Open();
				break;
			case "orgitem":
				ZMListObj.AddListItem(Next(),Next(),Next());
				break;
			}
		}
	}
}
