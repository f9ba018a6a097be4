using UnityEngine;
using Xunit;

// The bag and the trade windows: shop and value prompt, item mall, storage, give, auction and split.
public class TradeTest {
	const string Jianhun = "Game/Page1/Info/Objd/Scroll/ObjArray/jianhun";
	const string B = "Game/Page3/Bag/";

	// Clicks an object (a room's npc or a bag slot), which sends "look <name>", then the dialog's option cmd.
	static void Talk (string path, string cmd) {
		Play.Until (() => Scene.Find (path) != null);
		Play.Do ("click " + path);
		Assert.Equal ("look " + path.Substring (path.LastIndexOf ('/') + 1), Play.Sent ());
		Play.Until (() => Pos ("Game/Talkd").x == 0 && Scene.Find ("Game/Talkd/Btns/" + cmd)?.activeSelf == true);
		Play.Do ("click Game/Talkd/Btns/" + cmd);
		Assert.Equal (cmd, Play.Sent ());
	}

	static Vector3 Pos (string path) {
		return Scene.Find (path).transform.localPosition;
	}

	// Null when there is no such object, which fails Assert.True and Assert.False alike.
	static bool? Shown (string path) {
		return Scene.Find (path)?.activeSelf;
	}

	// The bag fills its slots, looks, wears and unwears, itemdel, itemnum, 整理 and the female bag.
	[Fact]
	public void BagFillsSlotsSwapsEquipmentAndTakesTheServersChanges () {
		Play.Start ();
		Play.Login ();
		Play.Do ("click Game/Tabs/Bag");
		Assert.Equal ("inv", Play.Sent ());
		Play.Until (() => Pos ("Game/Page3").x == 0);
		Assert.Equal ("储物背包", Play.Text ("Game/Title"));
		Assert.Equal ("1200", Play.Text (B + "Money"));
		Assert.Equal ("30", Play.Text (B + "Guide"));
		Assert.Equal ("逍遥剑", Play.Text (B + "EquipArray/#jian1/Label"));
		Assert.Equal ("jian", Play.Get<UISprite> (B + "EquipArray/#jian1").spriteName);
		Assert.False (Shown (B + "EquipArray/3"));
		Assert.Equal ("10", Play.Text (B + "BagArray/#dan1/Count"));
		Assert.True (Shown (B + "BagArray/#dan1/Count"));
		Assert.False (Shown (B + "BagArray/#jian2/Count"));
		Assert.False (Shown (B + "BagArray/4"));
		UITexture equip = Play.Get<UITexture> (B + "EquipArray");
		Assert.Equal ("zbl_1", equip.mainTexture.name);

		// Wearing swaps the bag slot and the weapon slot; unwearing puts the armour in the first free slot.
		Talk (B + "BagArray/#jian2", "wear #jian2");
		Play.Until (() => Shown (B + "EquipArray/#jian2") == true);
		Assert.Equal ("铁剑", Play.Text (B + "EquipArray/#jian2/Label"));
		Assert.Equal ("逍遥剑", Play.Text (B + "BagArray/#jian1/Label"));
		Talk (B + "EquipArray/#yi1", "remove #yi1");
		Play.Until (() => Shown (B + "BagArray/#yi1") == true);
		Assert.Equal ("布衣", Play.Text (B + "BagArray/#yi1/Label"));
		Assert.Equal (new Vector3 (75, 225, 0), Pos (B + "BagArray/#yi1"));
		Assert.False (Shown (B + "EquipArray/null"));
		// Wearing into an empty slot frees the bag slot.
		Play.Server.Send ("wear", "2", "#yi1");
		Play.Until (() => Shown (B + "EquipArray/#yi1") == true);
		Assert.False (Scene.Find (B + "BagArray").transform.GetChild (3).gameObject.activeSelf);

		// itemnum sets the count, 0 hides it; itemdel empties the slot.
		Play.Server.Send ("itemnum", "4", "#dan2");
		Play.Until (() => Play.Text (B + "BagArray/#dan2/Count") == "4");
		Play.Server.Send ("itemnum", "0", "#dan2");
		Play.Until (() => Shown (B + "BagArray/#dan2/Count") == false);
		Assert.True (Shown (B + "BagArray/#dan2"));
		Play.Server.Send ("itemdel", "#dan1");
		Play.Until (() => Scene.Find (B + "BagArray/#dan1") == null);

		// 整理 sends regular and the answer fills the bag again; a female character gets zbl_2.
		Play.Server.Send ("me 逍遥子 练气期 剑痴 女性 女2 15 12 14 13 1000 1000 500 500 50 80 30 45 20 25 10 15 3500 10000 1 10 2 5 3 2 4 1".Split (' '));
		Play.Do ("click " + B + "ZhengLi");
		Assert.Equal ("regular", Play.Sent ());
		Play.Until (() => Shown (B + "BagArray/#dan1") == true);
		Assert.Equal ("zbl_2", equip.mainTexture.name);
		Assert.Equal ("10", Play.Text (B + "BagArray/#dan1/Count"));
	}

	// The shop's rows, buy one, and buy many through the value prompt.
	[Fact]
	public void ShopBuysOneOrAnAmountFromThePrompt () {
		Play.Start ();
		Play.Login ();
		Talk (Jianhun, "list");
		Play.Until (() => Pos ("Game/BuyWind").x == 0);
		Assert.Equal (new Vector3 (0, 147, 0), Pos ("Game/BuyWind"));
		const string R = "Game/BuyWind/Scroll/Array/";
		Assert.Equal ("结续丹", Play.Text (R + "jiexudan/Name"));
		Assert.Equal ("20灵石", Play.Text (R + "jiexudan/Price"));
		Assert.Equal ("回复气血", Play.Text (R + "jiexudan/Info"));
		Assert.Equal (-367f, Pos (R + "jiexudan").y);
		Assert.Equal (423, Play.Get<UIWidget> ("Game/BuyWind/Scroll/Array").height);
		Play.Do ("click " + R + "peiyuandan/BuyOne");
		Assert.Equal ("buy peiyuandan 培元丹", Play.Sent ());

		// Buy many opens the prompt; its OK (named after the command) sends the amount, Cancel nothing.
		Play.Do ("click " + R + "tiejian/BuyMany");
		Assert.Equal (Vector3.zero, Pos ("Game/ValueWind"));
		Assert.Equal ("请输入购买数量", Play.Text ("Game/ValueWind/Title"));
		Play.Do ("type Game/ValueWind/Input 3");
		Play.Do ("click Game/ValueWind/buy tiejian 铁剑");
		Assert.Equal ("buy tiejian 铁剑 3", Play.Sent ());
		Assert.Equal (-4763f, Pos ("Game/ValueWind").x);
		Assert.Equal ("", Play.Get<UIInput> ("Game/ValueWind/Input").value);
		Play.Do ("click " + R + "jiexudan/BuyMany");
		Play.Do ("type Game/ValueWind/Input 2");
		Play.Do ("click Game/ValueWind/Cancel");
		Assert.Null (Play.Sent (300));
		Assert.Equal (-4763f, Pos ("Game/ValueWind").x);
		Play.Do ("click Game/BuyWind/Close");
		Assert.Equal (5000f, Pos ("Game/BuyWind").x);
	}

	// The item mall from the character page buys one or ten.
	[Fact]
	public void ItemMallBuysOneOrTen () {
		Play.Start ();
		Play.Login ();
		Play.Do ("click Game/Tabs/Cha");
		Assert.Equal ("cha", Play.Sent ());
		Play.Until (() => Pos ("Game/Page2").x == 0);
		Play.Do ("click Game/Page2/Score/XSListBtn");
		Assert.Equal ("list2", Play.Sent ());
		Play.Until (() => Pos ("Game/XSBuyWind").x == 0);
		Assert.Equal ("仙石：100", Play.Text ("Game/XSBuyWind/Money"));
		Transform rows = Scene.Find ("Game/XSBuyWind/Scroll/Array").transform;
		Assert.Equal (2, rows.childCount);
		Assert.Equal ("还魂丹", rows.GetChild (1).GetChild (0).GetComponent<UILabel> ().text);
		Assert.Equal ("原地复活", rows.GetChild (1).GetChild (2).GetComponent<UILabel> ().text);
		Assert.Equal (-226f, rows.GetChild (1).localPosition.y);
		Play.Do ("click Game/XSBuyWind/Scroll/Array/ItemLine(Clone)/BuyOne");
		Assert.Equal ("buy2 仙灵剑", Play.Sent ());
		Play.Do ("click Game/XSBuyWind/Scroll/Array/ItemLine(Clone)/BuyMany");
		Assert.Equal ("buy2 仙灵剑 10", Play.Sent ());
		Play.Do ("click Game/XSBuyWind/Close");
		Assert.Equal (5000f, Pos ("Game/XSBuyWind").x);
	}

	// Storage rows; take sends "q <i>", look "l <i>"; a new store clears the rows.
	[Fact]
	public void StorageListsRowsAndTakesOrLooksByIndex () {
		Play.Start ();
		Play.Login ();
		Talk (Jianhun, "store");
		Play.Until (() => Shown ("Game/CKWind/Array/1") == true);
		Assert.Equal (new Vector3 (0, -286, 0), Pos ("Game/CKWind"));
		Assert.Equal ("仓库 -容量(2/20)", Play.Text ("Game/CKWind/Title"));
		Assert.Equal ("玄铁", Play.Text ("Game/CKWind/Array/0/Look/Label"));
		Assert.Equal ("原地复活", Play.Text ("Game/CKWind/Array/1/Info"));
		Assert.Equal (-226f, Pos ("Game/CKWind/Array/1").y);
		Play.Do ("click Game/CKWind/Array/1/Take");
		Assert.Equal ("q 1", Play.Sent ());
		Play.Do ("click Game/CKWind/Array/0/Look");
		Assert.Equal ("l 0", Play.Sent ());
		Play.Server.Send ("store", "0", "20");
		Play.Until (() => Play.Text ("Game/CKWind/Title") == "仓库 -容量(0/20)");
		Play.Do ("wait 0.05");
		Assert.Equal (0, Scene.Find ("Game/CKWind/Array").transform.childCount);
		Play.Do ("click Game/CKWind/Close");
		Assert.Equal (9269f, Pos ("Game/CKWind").x);
	}

	// Give fills the slots and a click gives to the npc; nothing to give warns.
	[Fact]
	public void GiveFillsSlotsSendsTheGiftAndWarnsWhenEmpty () {
		Play.Start ();
		Play.Login ();
		Talk (Jianhun, "give");
		Play.Until (() => Shown ("Game/Exchange/#dan1") == true);
		Assert.Equal (new Vector3 (0, -286, 0), Pos ("Game/Exchange"));
		Assert.Equal ("铁剑", Play.Text ("Game/Exchange/#jian2/Label"));
		Assert.Equal ("jian", Play.Get<UISprite> ("Game/Exchange/#jian2").spriteName);
		Assert.False (Shown ("Game/Exchange/#jian2/Count"));
		Assert.Equal ("10", Play.Text ("Game/Exchange/#dan1/Count"));
		Assert.False (Shown ("Game/Exchange/4"));
		Play.Do ("click Game/Exchange/#dan1");
		Assert.Equal ("give desc jianhun #dan1", Play.Sent ());
		Play.Do ("click Game/Exchange/CloseBtn");
		Assert.Equal (4023f, Pos ("Game/Exchange").x);

		Play.Server.Send ("give", "&jianhun");
		HUDText warn = Play.Get<HUDText> ("Back/Warning");
		Play.Until (() => warn.shown.Exists (e => e.text == "你身上没有任何东西可赠送！"));
		Assert.False (Shown ("Game/Exchange/#dan1"));
		Assert.Equal (4023f, Pos ("Game/Exchange").x);
	}

	// Auction rows in three tabs; the seller takes back, others buy; info asks pmdesc.
	[Fact]
	public void AuctionSortsRowsIntoTabsAndSendsTakeBuyOrInfo () {
		Play.Start ();
		Play.Login ();
		Talk (Jianhun, "pm");
		const string S = "Game/PaiMaiWind/Scroll/";
		Play.Until (() => Shown (S + "Array3/pm3") == true);
		Assert.Equal (new Vector3 (0, 147, 0), Pos ("Game/PaiMaiWind"));
		Assert.Equal ("1200", Play.Text ("Game/PaiMaiWind/LingShi"));
		Assert.Equal ("青锋剑", Play.Text (S + "Array1/pm1/Name"));
		Assert.Equal ("500", Play.Text (S + "Array1/pm1/Price"));
		Assert.Equal ("1件", Play.Text (S + "Array1/pm1/Count"));
		Assert.Equal ("20件", Play.Text (S + "Array2/pm2/Count"));
		Assert.Equal (0f, Pos (S + "Array1").x);
		Assert.Equal (-1094f, Pos (S + "Array2").x);
		Assert.False (Shown (S + "Array1/pm1/yunzhonghe"));
		Play.Do ("click " + S + "Array1/pm1/BuyButton");
		Assert.Equal ("pmbuy yunzhonghe pm1", Play.Sent ());
		Play.Do ("click " + S + "Array1/pm1/InfoButton");
		Assert.Equal ("pmdesc yunzhonghe pm1", Play.Sent ());

		// The other tab shows the player's own row, with take-back and no buy.
		Play.Do ("click Game/PaiMaiWind/OtherBtn");
		Assert.Equal (0f, Pos (S + "Array3").x);
		Assert.Equal (-1094f, Pos (S + "Array1").x);
		Assert.False (Shown (S + "Array3/pm3/BuyButton"));
		Play.Do ("click " + S + "Array3/pm3/hero");
		Assert.Equal ("pmget hero pm3", Play.Sent ());
		Play.Do ("click Game/PaiMaiWind/Close");
		Assert.Equal (5000f, Pos ("Game/PaiMaiWind").x);
	}

	// The split slider picks 1 to count - 1 parts; OK sends "unpack <id> <n>".
	[Fact]
	public void SplitSliderKeepsThePartsInRangeAndSendsUnpack () {
		Play.Start ();
		Play.Login ();
		Talk (Jianhun, "split #dan1");
		Play.Until (() => Pos ("Game/UnPack").x == 0);
		Assert.Equal ("拆分培元丹", Play.Text ("Game/UnPack/Info"));
		Assert.Equal ("1份", Play.Text ("Game/UnPack/Con"));
		Play.Do ("slide Game/UnPack/Slider 1");
		Assert.Equal ("9份", Play.Text ("Game/UnPack/Con"));
		Play.Do ("slide Game/UnPack/Slider 0");
		Assert.Equal ("1份", Play.Text ("Game/UnPack/Con"));
		Play.Do ("slide Game/UnPack/Slider 0.35");
		Assert.Equal ("3份", Play.Text ("Game/UnPack/Con"));
		Play.Do ("click Game/UnPack/OK");
		Assert.Equal ("unpack #dan1 3", Play.Sent ());
		Assert.Equal (-4763f, Pos ("Game/UnPack").x);
	}
}
