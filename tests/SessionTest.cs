using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// The session jobs: server list to sounds.
public class SessionTest {
	const string Info = "Game/Page1/Info/";
	const string ObjArray = Info + "Objd/Scroll/ObjArray", Objs = ObjArray + "/";
	const string Map8 = Info + "Map/map8/Rooms/";

	static string At (string path) {
		Vector3 p = Scene.Find (path).transform.localPosition;
		return (Math.Round (p.x) + 0) + " " + (Math.Round (p.y) + 0);
	}

	static string Sprite (string path) {
		return Play.Get<UISprite> (path).spriteName;
	}

	static string Input (string path) {
		return Play.Get<UIInput> (path).value;
	}

	static bool Active (string path) {
		GameObject go = Scene.Find (path);
		return go != null && go.activeSelf;
	}

	static string OneShot (string source) {
		AudioClip clip = Play.Get<AudioSource> (source).oneShotClip;
		return clip == null ? null : clip.name;
	}

	static void Drain () {
		while (Play.Sent (100) != null) {
		}
	}

	static void PickServer () {
		Play.Until (() => Scene.Find ("Login/SelServer/" + MyGlobal.addr) != null);
		Play.Do ("click Login/SelServer/" + MyGlobal.addr);
		Play.Do ("wait 0.05");
	}

	static void ToMap8 () {
		Play.Server.Send ("room", "map8", "逍遥林", "map8", "map8", "xyl", "逍遥林");
		Play.Until (() => MyGlobal.MapId == "map8");
	}

	// Back to the city by the world map: its room, objects and a line.
	static void ToCity () {
		Play.Do ("click " + Info + "WorldBtn");
		Play.Do ("click Game/Page1/WorldMap/WordMap/city");
		Assert.Equal ("trans 1 city", Play.Sent ());
		Play.Until (() => Play.Text (Info + "JHText").EndsWith ("你回到了正阳城广场。"));
		Play.Do ("wait 0.05");
	}

	// The server list, and no list when the web server is down.
	[Fact]
	public void ServerListShowsOpenServersOrNone () {
		Play.Start ();
		string open = MyGlobal.addr;
		Play.Until (() => Scene.Find ("Login/SelServer/" + open) != null);
		GameObject sel = Scene.Find ("Login/SelServer");
		Assert.Equal (4, sel.transform.childCount);
		Assert.Equal ("逍遥一区", Play.Text ("Login/SelServer/" + open + "/Label"));
		Assert.Equal ("-298 107", At ("Login/SelServer/" + open));
		Assert.Equal ("问道二区", Play.Text ("Login/SelServer/127.0.0.1:1/Label"));
		Assert.Equal ("0 107", At ("Login/SelServer/127.0.0.1:1"));
		Assert.True (Play.Get<UISprite> ("Login/SelServer/127.0.0.1:1/State").color == Color.red);
		MyGlobal.addr = string.Empty;
		Play.Do ("click Login/SelServer/127.0.0.1:1");
		Assert.False (Active ("Login/Logind"));
		Play.Do ("click Login/SelServer/" + open);
		Assert.Equal (open, MyGlobal.addr);
		Assert.True (Active ("Login/Logind"));
		Assert.False (sel.activeSelf);

		// The web server down: no list.
		TcpListener closed = new TcpListener (IPAddress.Loopback, 0);
		closed.Start ();
		MyGlobal.web_addr = "http://127.0.0.1:" + ((IPEndPoint)closed.LocalEndpoint).Port + "/";
		closed.Stop ();
		Scene.Build ();
		Play.Until (() => Play.Text ("Login/SelServer/Info") == "暂无服务器！");
		Assert.Equal ("0 0", At ("Login/SelServer/Info"));
		Assert.Equal (2, Scene.Find ("Login/SelServer").transform.childCount);
	}

	// Login, a wrong password, exit and register buttons, the saved name and password.
	[Fact]
	public void LoginEntersAndSavesTheName () {
		Play.Start ();
		PickServer ();
		Play.Do ("type Login/Logind/Name hero");
		Play.Do ("type Login/Logind/Password bad");
		Play.Do ("click Login/Logind/OK");
		Assert.Equal ("login hero bad", Play.Next ());
		Play.Until (() => Play.Warned ("密码错误"));
		Assert.True (Active ("Login/Logind"));
		// Nothing is saved until a login succeeds.
		Assert.DoesNotContain ("bad", File.ReadAllText (MyGlobal.ConfigPath));
		Play.Do ("click Login/Logind/Exit");
		Assert.True (Active ("Login/SelServer"));
		PickServer ();
		Play.Do ("click Login/Logind/ZC");
		Assert.True (Active ("Login/Regd"));
		Play.Do ("wait 0.05");
		Play.Do ("click Login/Regd/Ret");

		Play.Do ("type Login/Logind/Password 123456");
		Play.Do ("click Login/Logind/OK");
		Assert.Equal ("login hero 123456", Play.Next ());
		Play.Until (() => Active ("Game"));
		Assert.False (Active ("Login"));
		Assert.Equal ("0 0", At ("Game/Page1"));
		string file = File.ReadAllText (MyGlobal.ConfigPath);
		Assert.Contains ("UserName=\"hero\" Password=\"123456\"", file);

		// The next start fills them in, unless ShowName is 0.
		Scene.Build ();
		PickServer ();
		Assert.Equal ("hero", Input ("Login/Logind/Name"));
		Assert.Equal ("123456", Input ("Login/Logind/Password"));
		File.WriteAllText (MyGlobal.ConfigPath, file.Replace ("ShowName=\"1\"", "ShowName=\"0\""));
		Scene.Build ();
		PickServer ();
		Assert.Equal ("", Input ("Login/Logind/Name"));
		Assert.Equal ("", Input ("Login/Logind/Password"));
		// With ShowName 0 a login keeps the name but no password.
		Play.Do ("type Login/Logind/Name hero");
		Play.Do ("type Login/Logind/Password 123456");
		Play.Do ("click Login/Logind/OK");
		Play.Until (() => Active ("Game"));
		Assert.Contains ("UserName=\"hero\" Password=\"\"", File.ReadAllText (MyGlobal.ConfigPath));
	}

	// Register, an empty field, the head picture.
	[Fact]
	public void RegisterChecksTheFormAndSendsIt () {
		Play.Start ();
		PickServer ();
		Play.Do ("click Login/Logind/ZC");
		Play.Do ("wait 0.05");
		Play.Do ("type Login/Regd/ID xuzhu");
		Play.Do ("type Login/Regd/Name 虚 竹");
		Play.Do ("type Login/Regd/Password pw");
		Play.Do ("click Login/Regd/OK");
		Assert.True (Play.Warned ("表格内容不能为空！"));
		Assert.Null (Play.Sent (300));

		string[] heads = { "女4", "女5", "女1" };
		foreach (string h in heads) {
			Play.Do ("click Login/Regd/Left");
			Assert.Equal (h, Sprite ("Login/Regd/Head"));
		}
		Play.Do ("click Login/Regd/Right");
		Assert.Equal ("女5", Sprite ("Login/Regd/Head"));
		Play.Do ("click Login/Regd/Man");
		Assert.Equal ("男5", Sprite ("Login/Regd/Head"));
		Play.Do ("type Login/Regd/Mobile 138 0000");
		Play.Do ("click Login/Regd/OK");
		Assert.Equal ("register xuzhu|虚竹|男性|1380000|pw|男5", Play.Next ());
		Assert.Equal ("xuzhu", Input ("Login/Logind/Name"));
		Play.Until (() => Active ("Game"));
	}

	// The tabs, their pages and titles; a page switch closes the dialogs.
	[Fact]
	public void TabsOpenTheirPagesAndCloseTheDialogs () {
		Play.Start ();
		Play.Login ();
		Assert.Equal ("正阳城", Play.Text ("Game/Title"));
		Play.Do ("click " + Objs + "jianhun");
		Play.Do ("click " + Info + "ChatBtn");
		Play.Until (() => At ("Game/Talkd") == "0 409");
		Assert.Equal ("0 4", At ("Game/Chatd"));
		Play.Sent ();
		string[] tabs = { "Cha cha 2 功法属性", "Bag inv 3 储物背包", "Job job 4 任务页面", "Org org 5 宗门属性" };
		foreach (string t in tabs) {
			string[] f = t.Split (' ');
			Play.Do ("click Game/Tabs/" + f [0]);
			Assert.Equal (f [1], Play.Sent ());
			Play.Until (() => At ("Game/Page" + f [2]) == "0 0");
			Assert.Equal ("5000 5000", At ("Game/Page1"));
			Assert.Equal (f [3], Play.Text ("Game/Title"));
			Assert.False (Play.Get<UILabel> ("Game/Tabs/" + f [0] + "/Label").applyGradient);
		}
		Assert.Equal ("5000 0", At ("Game/Talkd"));
		Assert.Equal ("5000 5000", At ("Game/Chatd"));
		Drain ();
		// The current page's tab sends nothing; the title keeps off the map name until page 1.
		Play.Do ("click Game/Tabs/Org");
		Assert.Null (Play.Sent (300));
		ToMap8 ();
		Assert.Equal ("宗门属性", Play.Text ("Game/Title"));
		Play.Do ("click Game/Tabs/Map");
		Assert.Equal ("look", Play.Sent ());
		Assert.Equal ("0 0", At ("Game/Page1"));
		Assert.Equal ("逍遥林", Play.Text ("Game/Title"));
	}

	// The room map, its marker, moves and background.
	[Fact]
	public void RoomMapMarksTheRoomAndSendsMoves () {
		Play.Start ();
		Play.Login ();
		Assert.Equal ("room_self", Sprite (Info + "Map/city/Rooms/guangchang"));
		ToMap8 ();
		Assert.Equal ("room_self", Sprite (Map8 + "xyl"));
		Assert.Equal ("map8", Play.Get<UITexture> (Info + "MapBack").mainTexture.name);
		Assert.Equal ("0 0", At (Info + "MapBack"));
		Play.Do ("click " + Map8 + "xyld");
		Assert.Equal ("go east", Play.Sent ());
		Play.Until (() => Sprite (Map8 + "xyld") == "room_self");
		Assert.Equal ("room_dir", Sprite (Map8 + "xyl"));
		Assert.Equal ("-195 0", At (Info + "Map/map8"));
		Assert.Equal ("-10 0", At (Info + "MapBack"));
		Play.Do ("click " + Map8 + "xyld");
		Assert.Equal ("look", Play.Sent ());
	}

	// The world map.
	[Fact]
	public void WorldMapShowsTheHubsAndTravels () {
		Play.Start ();
		Play.Login ();
		string map = "Game/Page1/WorldMap/WordMap";
		Play.Do ("click " + Info + "WorldBtn");
		Assert.Equal ("0 0", At ("Game/Page1/WorldMap"));
		Assert.Equal ("2000 0", At ("Game/Page1/Info"));
		foreach (Transform c in Scene.Find (map).transform) {
			Assert.Equal (Array.IndexOf (new string[] { "map2", "map5", "dujie" }, c.name) < 0, c.gameObject.activeSelf);
		}
		Color marked = new Color32 (70, 2, 3, 255), hub = new Color32 (15, 20, 23, 255);
		Assert.True (Play.Get<UIButton> (map + "/city").defaultColor == marked);
		Assert.True (Play.Get<UIButton> (map + "/map8").defaultColor == hub);
		Play.Do ("click " + map + "/map8");
		Assert.Equal ("trans 1 map8", Play.Sent ());
		Assert.Equal ("2000 0", At ("Game/Page1/WorldMap"));
		Assert.Equal ("0 0", At ("Game/Page1/Info"));
		Play.Until (() => MyGlobal.MapId == "map8");
		Play.Do ("click " + Info + "WorldBtn");
		Assert.True (Play.Get<UIButton> (map + "/map8").defaultColor == marked);
		Assert.True (Play.Get<UIButton> (map + "/city").defaultColor == hub);
	}

	// The room's objects.
	[Fact]
	public void RoomObjectsLaySixToARowAndGoWithTheRoom () {
		Play.Start ();
		Play.Login ();
		Play.Server.Send ("objs", "4&铁背苍熊&xiong&xiong|3&木箱&box&box|5&熊王&king&king|1&段誉&duanyu&男1|1&虚竹&xuzhu&男2");
		Play.Until (() => Scene.Find (Objs + "xuzhu") != null);
		string[] ids = { "jianhun", "yunzhonghe", "xiong", "box", "king", "duanyu" };
		for (int i = 0; i < 6; i++) {
			Assert.Equal ((100 + 172 * i) + " -60", At (Objs + ids [i]));
		}
		Assert.Equal ("100 -220", At (Objs + "xuzhu"));
		Assert.Equal (317, Play.Get<UIWidget> (ObjArray).height);
		Assert.Equal ("铁背苍熊", Play.Text (Objs + "xiong/jy"));
		Assert.Equal ("xiong", Sprite (Objs + "xiong/Pic"));
		Play.Server.Send ("objdel", "yunzhonghe");
		Play.Until (() => Scene.Find (Objs + "yunzhonghe") == null);
		Assert.Equal ("272 -60", At (Objs + "xiong"));
		Assert.Equal ("960 -60", At (Objs + "xuzhu"));
		Assert.Equal (261, Play.Get<UIWidget> (ObjArray).height);
		Play.Do ("click " + Objs + "box");
		Assert.Equal ("look box", Play.Sent ());
		ToCity ();
		Assert.Equal (2, Scene.Find (ObjArray).transform.childCount);
		Assert.Equal ("272 -60", At (Objs + "yunzhonghe"));
	}

	// The dialogue window and its options.
	[Fact]
	public void DialogueOptionsSendTheirCommands () {
		Play.Start ();
		Play.Login ();
		Play.Do ("click " + Objs + "jianhun");
		Assert.Equal ("look jianhun", Play.Sent ());
		Play.Until (() => At ("Game/Talkd") == "0 409");
		Assert.False (Active (Info + "Objd"));
		Assert.Equal ("神秘剑客 剑魂", Play.Text ("Game/Talkd/Title"));
		Assert.Equal ("[00ffff]剑魂[-]打量了你一番：“你身上还有残存的灵根。”", Play.Text ("Game/Talkd/Info"));
		Assert.Equal ("jianhun", Sprite ("Game/Talkd/Pic"));
		Play.Until (() => Active ("Game/Talkd/Btns/close"));
		Assert.Equal ("仓库", Play.Text ("Game/Talkd/Btns/store/Label"));
		Play.Do ("click Game/Talkd/Btns/store");
		Assert.Equal ("store", Play.Sent ());
		Assert.Equal ("5000 0", At ("Game/Talkd"));
		Assert.True (Active (Info + "Objd"));

		// A dialogue of fewer options hides the others; the close option sends nothing.
		Play.Do ("click " + Objs + "yunzhonghe");
		Play.Sent ();
		Play.Until (() => Play.Text ("Game/Talkd/Title") == "散修 云中鹤");
		Play.Until (() => Active ("Game/Talkd/Btns/close"));
		Assert.Equal (3, Array.FindAll (Play.Get<Talkd> ("Game/Talkd").BtnObjs, b => b.activeSelf).Length);
		Play.Do ("click Game/Talkd/Btns/close");
		Assert.Null (Play.Sent (300));
		Assert.Equal ("5000 0", At ("Game/Talkd"));
	}

	// Story and chat lines, the channels and the input checks.
	[Fact]
	public void TextAndChatShowColoursAndChatGoesByChannel () {
		Play.Start ();
		Play.Login ();
		Assert.Equal ("[ffff00]欢迎来到正阳城！[-]你站在正阳城的[00ff00]广场[-]上。", Play.Text (Info + "JHText"));
		Play.Do ("click " + Info + "ChatBtn");
		Assert.Equal ("0 4", At ("Game/Chatd"));
		Assert.Equal ("5000 0", At ("Game/Page1"));
		Play.Do ("type Game/Chatd/Input 各位道友好！");
		Play.Do ("click Game/Chatd/Send");
		Assert.Equal ("chat 各位道友好！", Play.Sent ());
		Assert.Equal ("", Input ("Game/Chatd/Input"));
		Play.Do ("pick Game/Chatd/PinDao 本地");
		Play.Do ("type Game/Chatd/Input 这里有人吗？");
		Play.Do ("click Game/Chatd/Send");
		Assert.Equal ("say 这里有人吗？", Play.Sent ());
		Play.Until (() => Play.Text ("Game/Chatd/ChatText").Contains ("\n"));
		Assert.Equal ("[00ffff]【仙界】逍遥子：[-]各位道友好！\n[00ff00]【本地】逍遥子：[-]这里有人吗？", Play.Text ("Game/Chatd/ChatText"));

		// Nothing goes out empty or too long.
		Play.Do ("click Game/Chatd/Send");
		Play.Do ("type Game/Chatd/Input " + new string ('啊', 1001));
		Play.Do ("click Game/Chatd/Send");
		Assert.True (Play.Warned ("你的输入太长了！"));
		Assert.Null (Play.Sent (300));
	}

	// Init ends auto fight, clears map and bag, and shows the login screen; in again, the map's music plays.
	[Fact]
	public void InitEndsAutoFightAndShowsTheLogin () {
		Play.Start ();
		Play.Login ();
		Play.Do ("click Game/Tabs/Bag");
		Play.Until (() => Active ("Game/Page3/Bag/BagArray/#dan1"));
		ToMap8 ();
		Play.Server.Send ("guaji");
		Play.Until (() => At ("Game/Auto_fight") == "0 510");
		Play.Do ("click Game/Auto_fight/Start");
		Play.Until (() => Play.Get<Auto_fight> ("Game/Auto_fight").Get_is_StartFight ());
		Assert.Equal ("0 0", At ("Game/Locking"));
		Play.Server.Send ("init");
		Play.Until (() => Active ("Login"));
		Play.Do ("wait 0.05");
		Assert.False (Active ("Game"));
		Assert.Equal ("开始打怪", Play.Text ("Game/Auto_fight/Start/Label"));
		Assert.Equal ("-9493 0", At ("Game/Locking"));
		Assert.Equal (0, Scene.Find (Info + "Map").transform.childCount);
		foreach (Transform slot in Scene.Find ("Game/Page3/Bag/BagArray").transform) {
			Assert.False (slot.gameObject.activeSelf);
		}
		Assert.Equal ("login2", Play.Get<AudioSource> ("Back/Music").clip.name);

		// Logged in again, the auto fight is off: in the city its start is refused.
		Drain ();
		Play.Do ("click Login/Logind/OK");
		Play.Until (() => Active ("Game") && MyGlobal.MapId == "city");
		Play.Do ("click Game/Auto_fight/Start");
		Assert.True (Play.Warned ("这里不能自动打怪。"));
		Assert.Equal ("login hero 123456", Play.Sent ());
		Assert.Null (Play.Sent (300));

		// Back to start from the city and in again: the city's music plays once more.
		Play.Server.Send ("init");
		Play.Until (() => Active ("Login"));
		Play.Do ("click Login/Logind/OK");
		Play.Until (() => Active ("Game") && Play.Get<AudioSource> ("Back/Music").clip.name == "city");
	}

	// The music of a map, the fight sound and a talk on the dialogue's source, stopped as it closes.
	[Fact]
	public void SoundsPlayMusicFightAndTalk () {
		Play.Start ();
		AudioSource music = Play.Get<AudioSource> ("Back/Music");
		Assert.Equal ("login2", music.clip.name);
		Play.Login ();
		Assert.Equal ("city", music.clip.name);
		Play.Do ("click " + Objs + "jianhun");
		Play.Until (() => Active ("Game/Talkd/Btns/talk jianhun"));
		Play.Do ("click Game/Talkd/Btns/talk jianhun");
		Play.Until (() => OneShot ("Game/Talkd") == "jianhun");
		Play.Do ("click " + Objs + "jianhun");
		Play.Until (() => At ("Game/Talkd") == "0 409");
		Play.Do ("click Game/Talkd/Btns/music");
		Play.Until (() => music.clip.name == "login2");
		Assert.Null (OneShot ("Game/Talkd"));
		// Another room of the same map keeps the tune; a new map plays its own.
		Drain ();
		ToCity ();
		Assert.Equal ("login2", music.clip.name);
		ToMap8 ();
		Assert.Equal ("map8", music.clip.name);
		Assert.True (music.isPlaying);
		Play.Server.Send ("sound", "fight");
		Play.Until (() => OneShot ("Back/Sound") == "fight");
	}
}
