using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The player's pages and their windows: quests, character, skills, skill bar, settings, team,
// ranking, guild and guild list.
public class PagesTest {
	const string Score = "Game/Page2/Score/", SetSkill = "Game/Page2/Skills/SetSkill/";

	static void Start (string world = null) {
		Play.Start (world);
		Play.Login ();
	}

	// Clicks and takes what was sent: the command, or null for nothing.
	static void Click (string path, string sent) {
		Play.Do ("click " + path);
		Assert.Equal (sent, Play.Sent (sent == null ? 300 : 2000));
	}

	static Vector3 At (string path) => Scene.Find (path).transform.localPosition;

	static string Names (string path) => string.Join (" ", Scene.Find (path).transform.Cast<Transform> ().Select (t => t.name));

	// Quests: job fills both lists six deep on page 4 and a later job advances a row; jobadd
	// adds or updates a row, whose abandon button sends its command; jobdel removes it.
	[Fact]
	public void QuestsFillAdvanceAndFollowTheServersJobs () {
		Start ();
		const string J = "Game/Page4/Job/";
		Click ("Game/Tabs/Job", "job");
		Play.Until (() => At ("Game/Page4").x == 0);
		Assert.Equal ("任务页面", Play.Text ("Game/Title"));
		Assert.Equal ("1 3 4 6 8 10", Names (J + "JuQing"));
		Assert.Equal ("33 35 37 39 41 43", Names (J + "LiLian"));
		Assert.Equal ("《重拾自信》灵根", Play.Text (J + "JuQing/1/Title"));
		Assert.Equal ("杀死铁背苍熊", Play.Text (J + "LiLian/33/Title"));
		Assert.Equal (-104, At (J + "JuQing/3").y);
		Play.Server.Send ("job", "3", "35");
		Play.Until (() => Names (J + "JuQing") == "3 4 6 8 10 12");
		Assert.Equal ("35 37 39 41 43 45", Names (J + "LiLian"));
		Assert.Equal (-4, At (J + "JuQing/3").y);
		Assert.Equal (-504, At (J + "LiLian/45").y);

		string job = "xyljob|逍遥林除害|去逍遥林南打败铁背苍熊。[url=job giveup]【放弃】[/url]|剑魂|打败铁背苍熊|100灵石";
		Play.Server.Send ("jobadd", job);
		Play.Server.Send ("jobadd", "daily|每日修炼|去广场修炼。|莫修|自动完成|10灵气");
		Play.Server.Send ("jobadd", job.Replace ("除害", "除害（1/1）"));
		Play.Until (() => Names (J + "Other") == "xyljob daily" && Play.Text (J + "Other/xyljob/Title") == "逍遥林除害（1/1）");
		Assert.Contains ("任务接引：剑魂", Play.Text (J + "Other/xyljob/Detail/Label"));
		Assert.Equal (-104, At (J + "Other/daily").y);
		Assert.False (Scene.Find (J + "Other/daily/GiveUp").activeSelf);
		Click (J + "Other/xyljob/job giveup", "job giveup");
		Play.Until (() => Names (J + "Other") == "daily");
		Assert.Equal (-4, At (J + "Other/daily").y);
	}

	// Character: me fills every field; a point goes out as "apppont str", none → the warning;
	// dongfu below level 50 → the warning, at 50 the command; lvup, guaji, top, team, list2 sent.
	[Fact]
	public void CharacterShowsMeSpendsPointsAndSendsItsCommands () {
		// This login sends no me, so the point buttons show while there are no points.
		Start (File.ReadAllText ("world.txt").Replace ("login hero 123456\tme", "#"));
		Click (Score + "str_jiadian", null);
		Assert.True (Play.Warned ("没有可用的属性点！"));
		Click ("Game/Tabs/Cha", "cha");
		Play.Until (() => Play.Text (Score + "Name") == "逍遥子");
		string[] f = { "Name", "Sex", "Title", "Nick", "Str", "Int", "Con", "Dex", "HP", "MP", "EXP", "Ap", "Dp", "Cp", "Pp", "Point", "LGjin", "LGmu", "LGshui", "LGhuo", "LGtu" };
		Assert.Equal ("逍遥子 男性 练气期 剑痴 15 12 14 13 1000/1000 500/500 3500/10000 50-80 30-45 20-25 10-15 2 5 3 2 4 1", string.Join (" ", f.Select (n => Play.Text (Score + n))));
		Assert.Equal ("男3", Play.Get<UISprite> (Score + "Head").spriteName);
		Assert.Equal (0.35f, Play.Get<UISlider> (Score + "expBar").value, 3);
		Click (Score + "str_jiadian", "apppont str");
		Play.Until (() => Play.Text (Score + "Str") == "16");
		Click (Score + "DongfuBtn", null);
		Assert.True (Play.Warned ("修为不足，请从宗门返回洞府！"));

		// Level 50, no points left, a blank nick.
		string[] me = "me 逍遥子 练气期 _ 男性 男3 15 12 14 13 1000 1000 500 500 50 80 30 45 20 25 10 15 3500 10000 1 50 0 5 3 2 4 1".Split (' ');
		me [3] = " ";
		Play.Server.Send (me);
		Play.Until (() => Play.Text (Score + "Nick") == "暂无");
		Assert.False (Scene.Find (Score + "str_jiadian").activeSelf);
		foreach (string c in "Dongfu:dongfu LevelUp:lvup GuaJi:guaji Top:top Team:team XSList:list2".Split (' ')) {
			Click (Score + c.Split (':') [0] + "Btn", c.Split (':') [1]);
		}
	}

	// Skills page: rows with level titles on page 2; learn and give up send their commands;
	// no skills → the no-skill marker.
	[Fact]
	public void SkillsListTitlesLearnGiveUpAndMarkNone () {
		Start ();
		const string S = "Game/Page2/Skills/SkillContainer";
		Click ("Game/Tabs/Cha", "cha");
		Play.Until (() => At ("Game/Page2").x == 0);
		Assert.Equal ("逍遥剑法 凌波微步 北冥神功", Names (S));
		Assert.Equal ("逍遥剑法 (30级) [008000]略识之无", Play.Text (S + "/逍遥剑法/Name") + " " + Play.Text (S + "/逍遥剑法/Level"));
		Assert.Equal ("[00ff00]半生不熟", Play.Text (S + "/北冥神功/Level"));
		Assert.Equal (-220, At (S + "/北冥神功").y);
		Assert.False (Scene.Find ("Game/Page2/Skills/NoSkill").activeSelf);
		Click (S + "/逍遥剑法/Learn", "learn 逍遥剑法");
		GameObject row = Scene.Find (S + "/凌波微步");
		Click (S + "/凌波微步/GiveUp", "cha 凌波微步");
		Play.Until (() => !row);
		Play.Server.Send ("skills", "", "");
		Play.Until (() => Scene.Find ("Game/Page2/Skills/NoSkill").activeSelf && Names (S) == "");
	}

	// Skill bar: opening lists the skills (not the hidden ones) and the three consumables with
	// the saved layout placed; icons dragged onto bar slots; save sends "setskill 1:X|2:Y".
	[Fact]
	public void SkillBarListsPlacesDragsAndSaves () {
		Start ();
		Play.Server.Send ("skills", "逍遥剑法:30|悟金:10|北冥神功:15", "2:逍遥剑法");
		Play.Until (() => At ("Game/Page2").x == 0);
		string Slots (string bar, int n) => string.Join (",", Enumerable.Range (1, n).Select (i => Names (SetSkill + bar + "/" + i)));
		Play.Do ("click " + Score + "SetSkillBtn");
		Assert.Equal (0, At ("Game/Page2/Skills/SetSkill").x);
		Assert.Equal (",北冥神功,结续丹,培元丹,符咒,Item", Slots ("Pool", 6));
		Assert.Equal (",逍遥剑法,,,,,,", Slots ("Bar", 8));
		Assert.Equal ("北冥神功", Play.Text (SetSkill + "Pool/2/北冥神功/Label"));

		// Onto an empty slot, onto an icon (they swap), and onto no slot (back home).
		Play.Do ("drag " + SetSkill + "Pool/2/北冥神功 " + SetSkill + "Bar/1");
		Play.Do ("drag " + SetSkill + "Pool/3/结续丹 " + SetSkill + "Bar/2/逍遥剑法");
		Play.Do ("drag " + SetSkill + "Pool/4/培元丹 " + SetSkill + "Bar");
		Assert.Equal (",,逍遥剑法,培元丹,符咒,Item", Slots ("Pool", 6));
		Assert.Equal ("北冥神功,结续丹,,,,,,", Slots ("Bar", 8));
		Assert.Equal (Vector3.zero, At (SetSkill + "Pool/4/培元丹"));
		Click (SetSkill + "Save", "setskill 1:北冥神功|2:结续丹");
		Assert.Equal (5000, At ("Game/Page2/Skills/SetSkill").x);
		Play.Do ("click " + Score + "SetSkillBtn");
		Assert.Equal ("北冥神功,结续丹,,,,,,", Slots ("Bar", 8));
	}

	// Settings: sliders change volume and font size at once; save writes GameApp.xml and sends
	// "set 1 0"; the recharge button opens the address with the ID.
	[Fact]
	public void SettingsApplyAtOnceSaveAndOpenTheRecharge () {
		Start ();
		const string W = "Game/SoundVol/";
		Application.openedURL = null;
		Play.Do ("click " + Score + "SetBtn");
		Assert.Equal (0, At ("Game/SoundVol").x);
		Assert.False (Scene.Find (W + "OK").activeSelf);
		Init init = Play.Get<Init> ("Back");
		Play.Do ("slide " + W + "Music_Scroll_Bar 0.6");
		Assert.Equal (0.6f, init.MusicSource.volume);
		Play.Do ("slide " + W + "ChatTxt_Scroll_Bar 1");
		Assert.Equal (35, init.ChatTextLabel.fontSize);
		Play.Do ("click " + W + "OtherFights");
		Assert.True (Scene.Find (W + "OK").activeSelf);
		Click (W + "OK", "set 1 0");
		string file = File.ReadAllText (MyGlobal.ConfigPath);
		foreach (string a in new string[] { "MusicVol=\"0.6\"", "SoundVol=\"1\"", "JHSize=\"0.5\"", "ChatSize=\"1\"", "Gifts=\"1\"", "OtherFights=\"0\"" }) {
			Assert.Contains (a, file);
		}
		Assert.False (Scene.Find (W + "OK").activeSelf);
		Assert.True (Play.Warned ("设置已保存！"));
		Click (W + "CZ", null);
		Assert.Equal ("http://game.example/game/index/index/id/hero", Application.openedURL);
		Play.Do ("click " + W + "Close");
		Assert.Equal (5000, At ("Game/SoundVol").x);

		// After a restart the toggles show the file, and saving another setting keeps it.
		Scene.Build ();
		Play.Login ();
		Assert.False (Play.Get<UIToggle> (W + "OtherFights").value);
		Play.Do ("slide " + W + "Talk_Scroll_Bar 0.5");
		Click (W + "OK", "set 1 0");
		Assert.Contains ("OtherFights=\"0\"", File.ReadAllText (MyGlobal.ConfigPath));
	}

	// Team: members shown; the remove button sends "team - <id>"; state 0 hides it.
	[Fact]
	public void TeamShowsMembersAndRemovesOne () {
		Start ();
		const string M = "Game/TeamWind/Members/";
		Click (Score + "TeamBtn", "team");
		Play.Until (() => At ("Game/TeamWind").x == 0);
		Assert.Equal ("逍遥子的队伍", Play.Text ("Game/TeamWind/Title"));
		Assert.Equal ("hero yunzhonghe 2 3 4", Names ("Game/TeamWind/Members"));
		Assert.Equal ("云中鹤", Play.Text (M + "yunzhonghe/Name"));
		Assert.Equal ("女2", Play.Get<UISprite> (M + "yunzhonghe/Head/Pic").spriteName);
		Assert.False (Scene.Find (M + "hero/Kick").activeSelf);
		Assert.False (Scene.Find (M + "2").activeSelf);
		Click (M + "yunzhonghe/team - yunzhonghe", "team - yunzhonghe");
		Assert.Equal (-5967, At ("Game/TeamWind").x);
	}

	// Ranking: slots filled from the rows, and filled again by the next ranking.
	[Fact]
	public void RankingFillsItsSlotsFromTheRows () {
		Start ();
		const string T = "Game/TopWind/";
		string Row (int i) => Play.Text (T + i + "/Name") + " " + Play.Text (T + i + "/Value");
		Click (Score + "TopBtn", "top");
		Play.Until (() => At ("Game/TopWind").x == 0);
		Assert.Equal ("逍遥子 10级 段誉 8级", Row (1) + " " + Row (3));
		Play.Do ("click " + T + "Close");
		Assert.Equal (11666, At ("Game/TopWind").x);
		Play.Server.Send ("top", "段誉|duanyu|12级\n云中鹤|yunzhonghe|11级\n逍遥子|hero|10级\n虚竹|xuzhu|9级");
		Play.Until (() => At ("Game/TopWind").x == 0);
		Assert.Equal ("段誉 12级 云中鹤 11级 虚竹 9级", Row (1) + " " + Row (2) + " " + Row (4));
	}

	// Guild: org opens page 5 with its fields; an empty notice → "暂无公告！"; members and
	// paging; the join tab asks "org joinlist", whose rows approve or refuse.
	[Fact]
	public void GuildShowsItsFieldsMembersPagesAndJoinRequests () {
		Start ();
		const string Z = "Game/Page5/ZMWind/", I = Z + "Info/";
		Click ("Game/Tabs/Org", "org");
		Play.Until (() => At ("Game/Page5").x == 0);
		Assert.Equal ("org mlist", Play.Sent ());
		Play.Until (() => Names (I + "Members") == "hero yunzhonghe duanyu");
		string[] f = { "Name", "GuiMo", "YanJiu", "XiuLian", "ShiLi", "RenQi", "WenDing", "ChuBei", "ZiJin", "GongXian" };
		Assert.Equal ("逍遥派 3 120 80 1500 60 90 2000 5000 150/900", string.Join (" ", f.Select (n => Play.Text (I + n))));
		Assert.Contains ("本派弟子每日需到广场修炼。", Play.Text (I + "GongGao"));
		Assert.Equal ("在线 离线 在线", string.Join (" ", "hero yunzhonghe duanyu".Split (' ').Select (m => Play.Text (I + "Members/" + m + "/State"))));
		Assert.Equal ("贡献度：120", Play.Text (I + "Members/yunzhonghe/Contribute"));
		Assert.Equal (-161, At (I + "Members/duanyu").y);
		Play.Server.Send ("orgnote", "");
		Play.Until (() => Play.Text (I + "GongGao") == "暂无公告！");
		Click (I + "NBtn", "org mlist 2");
		Click (I + "PBtn", "org mlist 1");
		Click (I + "PBtn", "org mlist 1");

		Click (Z + "JoinBtn", "org joinlist");
		Play.Until (() => At (Z + "Join").x == 0);
		Assert.Equal (1234, At (Z + "Info").x);
		Assert.Equal ("xuzhu wangyuyan", Names (Z + "Join/JoinArray"));
		Assert.Equal ("虚竹 5级", Play.Text (Z + "Join/JoinArray/xuzhu/Name") + " " + Play.Text (Z + "Join/JoinArray/xuzhu/Level"));
		Click (Z + "Join/JoinArray/xuzhu/OkButton", "org ojoin xuzhu");
		Click (Z + "Join/JoinArray/wangyuyan/NoButton", "org cjoin wangyuyan");
		Play.Do ("click " + Z + "InfoBtn");
		Assert.Equal (0, At (Z + "Info").x);
		Assert.Equal (1234, At (Z + "Join").x);
	}

	// Guild list: rows and the list's height; the chosen row's join sends "org + <name>".
	[Fact]
	public void GuildListJoinsTheChosenGuild () {
		Start ();
		const string L = "Game/ZMListWind/";
		Click ("Game/Page1/Info/Objd/Scroll/ObjArray/jianhun", "look jianhun");
		Play.Until (() => At ("Game/Talkd").x == 0);
		Click ("Game/Talkd/Btns/org list", "org list");
		Play.Until (() => At ("Game/ZMListWind").y == 147);
		Assert.Equal ("逍遥派 星宿派", Names (L + "Array"));
		Assert.Equal ("丁春秋 30/50", Play.Text (L + "Array/星宿派/Master") + " " + Play.Text (L + "Array/星宿派/Size"));
		Assert.Equal (-97, At (L + "Array/星宿派").y);
		// The list grows 64 a row.
		Play.Server.Send ("orgitem", "丐帮", "乔峰", "40/50");
		Play.Until (() => Names (L + "Array") == "逍遥派 星宿派 丐帮");
		Assert.Equal (202, Play.Get<UIWidget> (L + "Array").height);
		Play.Do ("click " + L + "Array/逍遥派");
		Play.Do ("click " + L + "Array/星宿派");
		Assert.True (Play.Get<UIButton> (L + "Array/星宿派").defaultColor == new Color32 (216, 178, 97, 255));
		Assert.True (Play.Get<UIButton> (L + "Array/逍遥派").defaultColor == Color.white);
		Click (L + "Join", "org + 星宿派");
		Play.Do ("click " + L + "Close");
		Assert.Equal (2005, At ("Game/ZMListWind").y);
	}
}
