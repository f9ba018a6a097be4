/*
 * Shows the player's equipped items and bag contents as two grids of slot objects. Init fills them
 * from server strings, and later calls equip, unequip, remove or recount one item. A bag slot's
 * object name serves as its item id: clicking any slot sends "look " plus that name through
 * MyNetWork, and bag slots are found by name with FindChild. Equip slots are addressed by position
 * instead, so slot type 1 to 8 is child type-1. Start must run before any click, since it fetches
 * the network instance the handlers use.
 */
using UnityEngine;

public class Bag : MonoBehaviour {
	public GameObject BackObj;
	public GameObject EquipArray;
	public GameObject BagArray;

	public UILabel MoneyObj;
	public UILabel GuideObj;
	public UIAtlas BagIco;
	
	public GameObject ZhengLiBtn;
	
	private MyNetWork Net;
	
	void Start() {
		GameObject Obj;
		for (int i=0;i<EquipArray.transform.childCount;i++) {
			Obj = EquipArray.transform.GetChild(i).gameObject;
			UIEventListener.Get(Obj).onClick = DoClick;
		}
		for (int i=0;i<BagArray.transform.childCount;i++) {
			Obj = BagArray.transform.GetChild(i).gameObject;
			UIEventListener.Get(Obj).onClick = DoClick;
		}
		UIEventListener.Get(ZhengLiBtn).onClick = BtnClick;
		
		Net = MyNetWork.GetInstance();
	}
	
	void ClearEquip() {
		for (int i=0;i<EquipArray.transform.childCount;i++) {
			EquipArray.transform.GetChild(i).gameObject.SetActive(false);
		}
	}
	
	void ClearBag() {
		for (int i=0;i<BagArray.transform.childCount;i++) {
			BagArray.transform.GetChild(i).gameObject.SetActive(false);
		}
	}
	
	public void ClearItems() {
		ClearEquip();
		ClearBag();
	}
	
	/// <summary>
	/// Refills both grids from '|'-separated records of '#'-separated fields, then calls
	/// ShowPage(3) on BackObj's MainButtonCol. Field 0 is the slot label, and "0" marks an empty
	/// slot. Field 1 becomes the slot name after a "#", and field 2 is a sprite in BagIco. Bag
	/// records add field 3, the amount label on child 2, which is hidden when it is "0". Example:
	/// "Sword#12#ico#3" shows "Sword", names the slot "#12" and shows amount 3.
	/// </summary>
	public void Init(int money,int guide,string ZbInfo,string BagInfo) {
		// The backdrop is reloaded only when it is not already zbl_2, so repeated calls skip the
		// load.
		if (MyGlobal.Gender=="女性") {
			if (EquipArray.GetComponent<UITexture>().mainTexture.name!="zbl_2") {
				EquipArray.GetComponent<UITexture>().mainTexture = Resources.Load<Texture>("Textrue/zbl_2");
			}
		}
		MoneyObj.text = money.ToString();
		GuideObj.text = guide.ToString();
		string[] Info,items;
		// Records go to equip slots by position, so ZbInfo must not hold more records than
		// EquipArray has children, or GetChild throws.
		if (!ZbInfo.Equals(string.Empty)) {
			items = ZbInfo.Split('|');
			for (int i=0;i<items.Length;i++) {
				Info = items[i].Split('#');
				if (!Info[0].Equals("0")) {
					GameObject Obj = EquipArray.transform.GetChild(i).gameObject;
					Obj.transform.GetChild(0).gameObject.GetComponent<UILabel>().text = Info[0];
					Obj.name = "#"+Info[1];
					Obj.GetComponent<UISprite>().atlas = BagIco;
					Obj.GetComponent<UISprite>().spriteName = Info[2];
					Obj.GetComponent<UIButton>().normalSprite = Info[2];
					Obj.SetActive(true);
				} else {
					EquipArray.transform.GetChild(i).gameObject.SetActive(false);
				}
			}
		} else {
			ClearEquip();
		}
		if (!BagInfo.Equals(string.Empty)) {
			items = BagInfo.Split('|');
			// This loop runs over slots rather than records, so every slot past the last record is
			// hidden together with its amount label.
			for (int i=0;i<BagArray.transform.childCount;i++) {
				if (i>=items.Length) {
					BagArray.transform.GetChild(i).gameObject.SetActive(false);
					BagArray.transform.GetChild(i).transform.GetChild(2).gameObject.SetActive(false);
				} else {
					Info = items[i].Split('#');
					if (!Info[0].Equals("0")) {
						GameObject Obj = BagArray.transform.GetChild(i).gameObject;
						Obj.transform.GetChild(0).gameObject.GetComponent<UILabel>().text = Info[0];
						Obj.name = "#"+Info[1];
						Obj.GetComponent<UISprite>().atlas = BagIco;
						Obj.GetComponent<UISprite>().spriteName = Info[2];
						Obj.GetComponent<UIButton>().normalSprite = Info[2];
						if (!Info[3].Equals("0")) {
							Obj.transform.GetChild(2).gameObject.GetComponent<UILabel>().text = Info[3];
							Obj.transform.GetChild(2).gameObject.SetActive(true);
						} else {
							Obj.transform.GetChild(2).gameObject.SetActive(false);
						}
						Obj.SetActive(true);
					} else {
						BagArray.transform.GetChild(i).gameObject.SetActive(false);
						BagArray.transform.GetChild(i).transform.GetChild(2).gameObject.SetActive(false);
					}
				}
			}
		} else {
			ClearBag();
		}
		BackObj.GetComponent<MainButtonCol>().ShowPage(3);
	}
	
	void DoClick(GameObject btn) {
		Net.Send("look "+btn.name);
	}
	
	/// <summary>
	/// Fills the first hidden bag slot and stops. If every slot is showing, the item is dropped
	/// from view. The amount label on child 2 is left as it was.
	/// </summary>
	void AddObj(string name,string id,string pic) {
		for (int i=0;i<BagArray.transform.childCount;i++) {
			GameObject Obj = BagArray.transform.GetChild(i).gameObject;
			if (Obj.activeSelf) {
				continue;
			}
			Obj.GetComponent<UISprite>().atlas = BagIco;
			Obj.GetComponent<UISprite>().spriteName = pic;
			Obj.GetComponent<UIButton>().normalSprite = pic;
			Obj.transform.GetChild(0).gameObject.GetComponent<UILabel>().text = name;
			Obj.name = id;
			Obj.SetActive(true);
			break;
		}
	}
	
	/// <summary>
	/// Obj1 takes Obj2's item, or is cleared and hidden when Obj2's label is empty. Obj2 always
	/// takes Obj1's item and is shown. All six values are read first because Obj1 is overwritten
	/// before Obj2 is filled.
	/// </summary>
	void Exchange(GameObject Obj1,GameObject Obj2) {
		string name1 = Obj1.transform.GetChild(0).gameObject.GetComponent<UILabel>().text;
		string name2 = Obj2.transform.GetChild(0).gameObject.GetComponent<UILabel>().text;
		string id1 = Obj1.name;
		string id2 = Obj2.name;
		string pic1 = Obj1.GetComponent<UISprite>().spriteName;
		string pic2 = Obj2.GetComponent<UISprite>().spriteName;
		
		if ((name2==string.Empty)||name2.Equals(string.Empty)) {
			Obj1.transform.GetChild(0).gameObject.GetComponent<UILabel>().text = string.Empty;
			Obj1.name = string.Empty;
			Obj1.SetActive(false);
		} else {
			Obj1.GetComponent<UISprite>().atlas = BagIco;
			Obj1.GetComponent<UISprite>().spriteName = pic2;
			Obj1.GetComponent<UIButton>().normalSprite = pic2;
			Obj1.transform.GetChild(0).gameObject.GetComponent<UILabel>().text = name2;
			Obj1.name = id2;
		}
		Obj2.GetComponent<UISprite>().atlas = BagIco;
		Obj2.GetComponent<UISprite>().spriteName = pic1;
		Obj2.GetComponent<UIButton>().normalSprite = pic1;
		Obj2.transform.GetChild(0).gameObject.GetComponent<UILabel>().text = name1;
		Obj2.name = id1;
		Obj2.SetActive(true);
	}
	
	/// <summary>
	/// Puts the bag item named id into equip slot type-1, and puts what that slot held back into
	/// the bag slot or empties it. Example: UseArmor passes 2, so equip child 1 is used. Nothing
	/// happens when no bag slot has that name.
	/// </summary>
	void ExcEquip(int type,string id) {
		if (BagArray.transform.FindChild(id)==null) {
			return;
		}
		GameObject Item = BagArray.transform.FindChild(id).gameObject;
		GameObject Equip = EquipArray.transform.GetChild(type-1).gameObject;
		Exchange(Item,Equip);
	}
	
	public void UseWeapon(string id) {
		ExcEquip(1,id);
	}
	public void UseArmor(string id) {
		ExcEquip(2,id);
	}
	public void UseNeck(string id) {
		ExcEquip(3,id);
	}
	public void UseLeg(string id) {
		ExcEquip(4,id);
	}
	public void UseBoot(string id) {
		ExcEquip(5,id);
	}
	public void UseHelmet(string id) {
		ExcEquip(6,id);
	}
	public void UseRing(string id) {
		ExcEquip(7,id);
	}
	public void UseBracelet(string id) {
		ExcEquip(8,id);
	}
	
	/// <summary>
	/// Copies the equip slot's label, name and sprite into a free bag slot, then clears the slot
	/// and names it "null". The values must be read before that clearing.
	/// </summary>
	void UnEquip(int type) {
		GameObject Equip = EquipArray.transform.GetChild(type-1).gameObject;
		Equip.SetActive(false);
		AddObj(Equip.transform.GetChild(0).gameObject.GetComponent<UILabel>().text,
		Equip.name,
		Equip.GetComponent<UISprite>().spriteName);
		Equip.transform.GetChild(0).gameObject.GetComponent<UILabel>().text = string.Empty;
		Equip.name = "null";
	}
	public void UnWeapon() {
		UnEquip(1);
	}
	public void UnArmor() {
		UnEquip(2);
	}
	public void UnNeck() {
		UnEquip(3);
	}
	public void UnLeg() {
		UnEquip(4);
	}
	public void UnBoot() {
		UnEquip(5);
	}
	public void UnHelmet() {
		UnEquip(6);
	}
	public void UnRing() {
		UnEquip(7);
	}
	public void UnBracelet() {
		UnEquip(8);
	}
	
	/// <summary>
	/// Hides the named bag slot and clears its label, name and amount label. It returns at once
	/// when no bag slot has that name.
	/// </summary>
	public void DestroyObj(string id) {
		if (BagArray.transform.FindChild(id)==null) {
			return;
		}
		GameObject Goods = BagArray.transform.FindChild(id).gameObject;
		if (Goods==null) {
			Goods = EquipArray.transform.FindChild(id).gameObject;
		}
		if (Goods!=null) {
			Goods.SetActive(false);
			Goods.transform.GetChild(0).gameObject.GetComponent<UILabel>().text = string.Empty;
			Goods.name = "null";
			Goods.transform.GetChild(2).gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// A count of 0 hides the amount label instead of showing "0".
	/// </summary>
	public void UpdateAmount(int count,string id) {
		if (BagArray.transform.FindChild(id)==null) {
			return;
		}
		GameObject Goods = BagArray.transform.FindChild(id).gameObject;
		if (Goods==null) {
			Goods = EquipArray.transform.FindChild(id).gameObject;
		}
		if (Goods!=null) {
			if (count!=0) {
				Goods.transform.GetChild(2).gameObject.GetComponent<UILabel>().text = count.ToString();
				Goods.transform.GetChild(2).gameObject.SetActive(true);
			} else {
				Goods.transform.GetChild(2).gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Handler for ZhengLiBtn. It only sends "regular" and changes no slot itself.
	/// </summary>
	void BtnClick(GameObject btn) {
		Net.Send("regular");
	}
}
