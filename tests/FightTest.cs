using System;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The fight jobs, the progress bar, level-up, the Android status bar and the effect in front of a widget.
public class FightTest {
	// Login and auto fight answered, nothing else.
	const string World = "@list\t一区|$addr|1\nlogin\tenter\nlogin\troom\tcity\t正阳城\tcity\tcity\tguangchang\t广场\n" +
		"autofight 1\tautofight\t1\nautofight 0\tautofight\t0\n";

	static bool Hud (Transform fighter, string text) {
		return fighter.GetChild (2).GetComponent<HUDText> ().shown.Exists (e => e.text == text);
	}

	static float Bar (Transform fighter) {
		return fighter.GetChild (3).GetComponent<UISlider> ().value;
	}

	static void Hit (string hp, string damage, string killer, string victim, string type = "0") {
		Play.Server.Send ("hit", hp, "1000", damage, killer, killer, "", victim, victim, "", type);
	}

	static void Room (string id, string name, params string[] then) {
		Play.Server.Send ("room", "map8", "逍遥林", "map8", "map8", id, name);
		Play.Until (() => MyGlobal.NowRoom == name);
		for (int i = 0; i < then.Length; i += 2) {
			Play.Server.Send (then [i], then [i + 1]);
		}
	}

	// Fight: fight opens the window, hit moves the attacker and shows the damage (暴击, 闪避)
	// and HP bar, die frees the slot after a second, fightend closes it.
	[Fact]
	public void FightOpensHitsShowDamageDieFreesTheSlotAndFightendCloses () {
		Play.Start ();
		Play.Login ();
		AttackWind attack = Play.Get<AttackWind> ("Game/AttackWind");
		Transform me = attack.MeObj.transform, xiong = attack.EnemyObj.transform.GetChild (0), zai = attack.EnemyObj.transform.GetChild (1);
		Play.Server.Send ("fight", "2000", "2000", "逍遥林南", "铁背苍熊", "xiong", "xiong");
		Play.Server.Send ("foe", "500", "1000", "熊崽", "xiongzai", "xiong");
		Play.Until (() => zai.gameObject.activeSelf);
		Assert.Equal (0, attack.transform.localPosition.x);
		Assert.Equal ("练气期 [剑痴] 逍遥子", me.GetChild (1).GetComponent<UILabel> ().text);
		Assert.Equal ("铁背苍熊", xiong.GetChild (1).GetComponent<UILabel> ().text);
		Assert.Equal (1, Bar (xiong));
		Assert.Equal (0.5f, Bar (zai));

		// The bear runs at the hero, the damage shows on him, the bear runs back.
		Vector3 home = xiong.localPosition;
		Hit ("1000", "120", "xiong", "hero");
		Play.Until (() => xiong.localPosition.x < home.x - 50);
		Play.Until (() => Hud (me, "120"));
		Assert.Equal (0.88f, Bar (me), 3);
		// A hit while the bear is still on its way back only moves the bar.
		Hit ("880", "80", "xiong", "hero");
		Play.Until (() => Math.Abs (Bar (me) - 0.8f) < 1e-4);
		Assert.False (Hud (me, "80"));
		Play.Until (() => xiong.GetComponent<iTween> () == null && me.GetComponent<iTween> () == null);
		Assert.Equal (home, xiong.localPosition);

		// A critical hit of the hero's, then the bear's dodged one.
		Hit ("500", "300", "hero", "xiongzai", "1");
		Play.Until (() => Hud (zai, "暴击 300"));
		Assert.Equal (0.2f, Bar (zai), 3);
		Play.Until (() => me.GetComponent<iTween> () == null && zai.GetComponent<iTween> () == null);
		Hit ("800", "0", "xiong", "hero");
		Play.Until (() => Hud (me, "闪避"));
		Assert.Equal (0.8f, Bar (me), 3);

		// die empties the bar at once and frees the slot a second later.
		Play.Server.Send ("die", "xiongzai");
		Play.Until (() => Bar (zai) == 0);
		Play.Do ("wait 0.8");
		Assert.True (zai.gameObject.activeSelf);
		Play.Until (() => !zai.gameObject.activeSelf);
		Assert.Equal ("空位", zai.name);

		Play.Server.Send ("fightend");
		Play.Until (() => attack.transform.localPosition.x == 3000);
		Assert.False (xiong.gameObject.activeSelf);
		Assert.Equal ("空位", xiong.name);
	}

	// Fight skills: pfms shows the buttons, a click sends "perform X", pfm starts the cool-down (no
	// click then), pfmhit and blood change bars and texts, an effect goes after its lifetime.
	[Fact]
	public void SkillsPerformCoolDownHitAndTheirEffectsGo () {
		Play.Start ();
		Play.Login ();
		AttackWind attack = Play.Get<AttackWind> ("Game/AttackWind");
		Transform me = attack.MeObj.transform, xiong = attack.EnemyObj.transform.GetChild (0);
		const string Skills = "Game/AttackWind/Skills/";
		Play.Server.Send ("fight", "2000", "2000", "逍遥林南", "铁背苍熊", "xiong", "xiong");
		Play.Server.Send ("pfms", "1:逍遥剑法|2:凌波微步|3:结续丹");
		Play.Until (() => Scene.Find (Skills + "结续丹") != null);
		Assert.Equal ("凌波微步", Play.Get<UILabel> (Skills + "凌波微步/Label").text);
		Assert.False (Scene.Find (Skills + "Skill4").activeSelf);

		// The world answers pfm (cool-down 5 s), pfmhit of 300 on the bear and blood of -50 MP, the HP bar kept.
		Hit ("1000", "120", "xiong", "hero");
		Play.Until (() => Hud (me, "120"));
		Play.Do ("click " + Skills + "逍遥剑法");
		Assert.Equal ("perform 逍遥剑法", Play.Sent ());
		Play.Until (() => Hud (me, "法力：-50"));
		Assert.True (Hud (me, "逍遥剑法"));
		Assert.True (Hud (xiong, "300"));
		Assert.Equal (0.85f, Bar (xiong), 3);
		Assert.Equal (0.88f, Bar (me), 3);
		Assert.InRange (Play.Get<UISprite> (Skills + "逍遥剑法/CD").fillAmount, 0.9f, 1f);
		Play.Do ("click " + Skills + "逍遥剑法");
		Assert.Null (Play.Sent (300));

		// A 1 s cool-down ends and the skill goes out again; its 2 s effect on the hero outlives it, then goes.
		UISprite cd = Play.Get<UISprite> (Skills + "凌波微步/CD");
		Play.Server.Send ("pfm", "1", "2", "1", "hero", "凌波微步");
		Play.Until (() => cd.fillAmount > 0.9f);
		Transform effect = me.GetChild (me.childCount - 1);
		Play.Until (() => cd.fillAmount == 0);
		Play.Do ("click " + Skills + "凌波微步");
		Assert.Equal ("perform 凌波微步", Play.Sent ());
		Play.Do ("wait 0.4");
		Assert.True (effect != null);
		Play.Until (() => effect == null);
	}

	// Auto fight: guaji opens it; refused in the city; elsewhere "autofight 1", then the timers follow
	// a map8 route, kill a monster, roam, take a potion below the HP threshold; "autofight 0" stops them.
	[Fact]
	public void AutoFightRoutesKillsRoamsTakesPotionsAndStops () {
		Play.Start (World);
		Play.Login ();
		Transform wind = Scene.Find ("Game/Auto_fight").transform, locking = Scene.Find ("Game/Locking").transform;
		UILabel label = Play.Get<UILabel> ("Game/Auto_fight/Start/Label");
		Play.Server.Send ("guaji");
		Play.Until (() => wind.localPosition.x == 0);
		Play.Do ("click Game/Auto_fight/Start");
		Assert.Contains (Play.Get<HUDText> ("Back/Warning").shown, e => e.text == "这里不能自动打怪。");
		Assert.Equal ("开始打怪", label.text);
		Assert.Equal (1403, wind.localPosition.x);
		Assert.Null (Play.Sent (300));

		// In map8's north room the route leads south twice.
		Room ("xylb", "逍遥林北");
		Play.Server.Send ("guaji");
		Play.Until (() => wind.localPosition.x == 0);
		Play.Do ("click Game/Auto_fight/Start");
		Assert.Equal ("autofight 1", Play.Sent ());
		Assert.Equal ("结束打怪", label.text);
		Play.Until (() => locking.localPosition.x == 0);
		Assert.Equal ("go south", Play.Next ());
		Assert.Equal ("go south", Play.Next ());

		// The server's restart; in the south room the monster is attacked, the player not.
		Room ("xyln", "逍遥林南", "objs", "1&云中鹤&yunzhonghe&女2|4&铁背苍熊&xiong&xiong", "autofight", "0", "autofight", "1");
		Assert.Equal ("kill xiong", Play.Next ());

		// With no monster it roams a random way, and the map learns the direction.
		Room ("xyln", "逍遥林南", "objdel", "xiong", "autofight", "0", "autofight", "1");
		string way = Play.Next ();
		int dir = Array.IndexOf (new string[] { "go east", "go west", "go north", "go south" }, way) + 1;
		Assert.InRange (dir, 1, 4);
		Assert.Equal (dir, Play.Get<LoadMap> ("Game/Page1/Info/Map").Dir);

		// In a fight HP below 30% takes a potion, MP above 20% none.
		Play.Server.Send ("hp", "200", "1000", "500", "500");
		Play.Server.Send ("fight", "2000", "2000", "逍遥林南", "铁背苍熊", "xiong", "xiong");
		Assert.Equal ("perform 结续丹", Play.Next ());

		// A fresh start, then the stop: nothing goes out when the first search was due.
		Play.Server.Send ("fightend");
		Play.Server.Send ("autofight", "0");
		Play.Until (() => locking.localPosition.x == -9493);
		Play.Server.Send ("autofight", "1");
		Play.Until (() => locking.localPosition.x == 0);
		Play.Until (() => Play.Get<Auto_fight> ("Game/Auto_fight").Get_is_StartFight ());
		Play.Do ("click Game/Auto_fight/Start");
		Assert.Equal ("autofight 0", Play.Sent ());
		Play.Until (() => locking.localPosition.x == -9493);
		Assert.Equal ("开始打怪", label.text);
		Play.Do ("wait 0.6");
		Assert.Null (Play.Sent (0));
	}

	// Progress bar: bar fills over its seconds; barend hides it and stops it.
	[Fact]
	public void ProgressBarFillsOverItsSecondsAndBarendHidesIt () {
		Play.Start ();
		Play.Login ();
		Transform jdt = Scene.Find ("Game/JinDuTiao").transform;
		UISlider bar = jdt.GetComponent<UISlider> ();
		Play.Server.Send ("bar", "1", "炼丹中……");
		Play.Until (() => jdt.localPosition.x == 0);
		Assert.Equal (-500, jdt.localPosition.y);
		Assert.Equal ("炼丹中……", Play.Get<UILabel> ("Game/JinDuTiao/Title").text);
		Play.Do ("wait 0.5");
		Assert.InRange (bar.value, 0.5f, 0.6f);
		Play.Do ("wait 0.5");
		Assert.Equal (1, bar.value);
		Play.Server.Send ("barend");
		Play.Until (() => jdt.localPosition.x == -4774);

		// A new bar starts empty; barend on the way stops the filling.
		Play.Server.Send ("bar", "2", "打坐中");
		Play.Until (() => jdt.localPosition.x == 0);
		Assert.InRange (bar.value, 0, 0.05f);
		Play.Do ("wait 0.3");
		Play.Server.Send ("barend");
		Play.Until (() => jdt.localPosition.x == -4774);
		float at = bar.value;
		Play.Do ("wait 0.3");
		Assert.Equal (at, bar.value);
	}

	// Level-up: the animation shows and is gone after 0.8 s; a second one starts afresh.
	[Fact]
	public void LevelUpShowsTheAnimationForEightTenthsOfASecond () {
		Play.Start ();
		Play.Login ();
		Transform holder = Scene.Find ("Game/LevelUp").transform;
		Play.Server.Send ("lvup");
		Play.Until (() => holder.childCount == 1);
		Transform shown = holder.GetChild (0);
		Assert.Equal ("ShowLevelUP", shown.name);
		Assert.Equal ("levelUp", shown.GetComponent<UISprite> ().atlas.name);
		Assert.False (shown.GetComponent<UISpriteAnimation> ().loop);
		Play.Do ("wait 0.6");
		Assert.True (shown != null);
		Play.Do ("wait 0.3");
		Assert.True (shown == null);

		// The first one's removal, due 0.8 s after it, does not take the second.
		Play.Server.Send ("lvup");
		Play.Until (() => holder.childCount == 1);
		shown = holder.GetChild (0);
		Play.Do ("wait 0.5");
		Play.Server.Send ("lvup");
		Play.Until (() => shown == null && holder.childCount == 1);
		Play.Do ("wait 0.6");
		Assert.Equal (1, holder.childCount);
		Play.Until (() => holder.childCount == 0);
	}

	// Android status bar: on Android AppStatusBar sets the status bar as configured; elsewhere nothing.
	[Fact]
	public void AppStatusBarSetsTheBarOnlyOnAndroid () {
		try {
			// The stand-in's own platform is no phone.
			AppStatusBar bar = new GameObject ("Bar").AddComponent<AppStatusBar> ();
			Assert.True (Screen.fullScreen);
			Assert.Equal (AndroidStatusBar.States.Unknown, AndroidStatusBar.statusBarState);

			Application.platform = RuntimePlatform.Android;
			new GameObject ("Bar").AddComponent<AppStatusBar> ();
			Assert.False (Screen.fullScreen);
			Assert.True (AndroidStatusBar.dimmed);
			Assert.Equal (AndroidStatusBar.States.Visible, AndroidStatusBar.statusBarState);
			bar.statusBar = true;
			bar.states = AndroidStatusBar.States.Hidden;
			Object.Instantiate (bar.gameObject);
			Assert.False (AndroidStatusBar.dimmed);
			Assert.Equal (AndroidStatusBar.States.Hidden, AndroidStatusBar.statusBarState);
		} finally {
			Application.platform = RuntimePlatform.LinuxPlayer;
			Screen.fullScreen = true;
			AndroidStatusBar.dimmed = false;
			AndroidStatusBar.statusBarState = AndroidStatusBar.States.Unknown;
		}
	}

	// Effect in front of a widget (test.cs): an effect's renderers take the fight back's render
	// queue + 1 at LateUpdate.
	[Fact]
	public void AnEffectDrawsJustInFrontOfTheFightBack () {
		Play.Start ();
		Play.Login ();
		Transform me = Play.Get<AttackWind> ("Game/AttackWind").MeObj.transform;
		Play.Server.Send ("pfm", "3", "2", "5", "hero", "逍遥剑法");
		Play.Until (() => me.childCount == 5);
		Transform effect = me.GetChild (4);
		Material material = effect.gameObject.GetComponentsInChildren<Renderer> () [0].materials [0];
		Assert.Equal (3001, material.renderQueue);
		Play.Get<UITexture> ("Game/AttackWind/Back").drawCall.renderQueue = 3100;
		Play.Do ("wait 0.05");
		Assert.Equal (3101, material.renderQueue);
	}
}
