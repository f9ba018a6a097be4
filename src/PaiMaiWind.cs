/*
 * Runs an auction window with three listing tabs, each a separate child list filled row by row
 * from server text. ClearList has to run first for each new listing: it empties the lists, resets
 * each tab's row counter and Y cursor, selects the first tab and moves the window on screen.
 * AddItem then appends one row to the tab chosen by its type code. Row buttons send pmget, pmdesc
 * or pmbuy commands, built from the seller id stored in a child's name and the item id stored in
 * the row's name.
 */
using UnityEngine;

public class PaiMaiWind : MonoBehaviour {

	public GameObject CloseBtn;
	public GameObject ArrayObj_1;
	public GameObject ArrayObj_2;
	public GameObject ArrayObj_3;

	public GameObject EquipBtnObj;
	public GameObject CaiLiaoBtnObj;
	public GameObject OtherBtnObj;

	public UILabel LingShiObj;

	/// <summary>
	/// Counts the rows in each tab; the count is used only to size that tab's list widget.
	/// </summary>
	private int index_1;
	private int index_2;
	private int index_3;

	private string WindId = string.Empty;

	/// <summary>
	/// Holds the Y position for the next row in each tab. The first row sits at -85 and each later
	/// row 141 lower.
	/// </summary>
	private float YIndex_1 = -85;
	private float YIndex_2 = -85;
	private float YIndex_3 = -85;

	void Start () {
		UIEventListener.Get (CloseBtn).onClick = OneBtnClick;
		UIEventListener.Get (EquipBtnObj).onClick = ChegeListClick;
		UIEventListener.Get (CaiLiaoBtnObj).onClick = ChegeListClick;
		UIEventListener.Get (OtherBtnObj).onClick = ChegeListClick;
	}

	public void ClearList (int money,string id)
	{
		WindId = id;
		index_1 = 0;
		index_2 = 0;
		index_3 = 0;

		YIndex_1 = -85;
		YIndex_2 = -85;
		YIndex_3 = -85;
		// Destroy runs at the end of the frame, so the child counts do not shrink while these
		// loops run.
		for (int i = 0; i < ArrayObj_1.transform.childCount; i++) {
			Object.Destroy(ArrayObj_1.transform.GetChild(i).gameObject);
		}
		for (int i = 0; i < ArrayObj_2.transform.childCount; i++) {
			Object.Destroy(ArrayObj_2.transform.GetChild(i).gameObject);
		}
		for (int i = 0; i < ArrayObj_3.transform.childCount; i++) {
			Object.Destroy(ArrayObj_3.transform.GetChild(i).gameObject);
		}
		// Resets the scroll offset and position of the shared parent panel so the list starts at
		// the top.
		ArrayObj_1.transform.parent.gameObject.GetComponent<UIPanel>().clipOffset = Vector2.zero;
		ArrayObj_1.transform.parent.localPosition = new Vector3 (0, -555, 0);
		ChegeListClick (EquipBtnObj);
		LingShiObj.text = money.ToString ();
		this.gameObject.transform.localPosition = new Vector3 (0, 147, 0);
	}

	public void AddItem (string data)
	{
		GameObject tObj = null;
		// Fields are split by '|' in the order: type, count, seller id, price, name, a further
		// label, item id. At least seven fields are needed, or the indexing below throws.
		string[] DataArr = data.Split('|');
		string tType = DataArr [0];//类型
		// Types 1 and 2 pick their own lists, and any other value, including an empty one, goes to
		// the third list.
		if (tType == "1") {
						tObj = ArrayObj_1;
				} else if (tType == "2") {
						tObj = ArrayObj_2;
				} else {
						tObj = ArrayObj_3;
				}
		GameObject temp = NGUITools.AddChild(tObj,Resources.Load<GameObject>("Obj/PmItemLine"));
		temp.name = DataArr [6];//g_oid
		temp.transform.GetChild (0).gameObject.GetComponent<UILabel> ().text = DataArr [4];//data[4] 物品名
		temp.transform.GetChild (1).gameObject.GetComponent<UILabel> ().text = DataArr [3];//price
		temp.transform.GetChild (2).gameObject.GetComponent<UILabel> ().text = DataArr [5];
		// A count of 0 is displayed as 1.
		if(DataArr[1] == "0") {
			DataArr[1] = "1";
		}

		temp.transform.GetChild (3).gameObject.GetComponent<UILabel> ().text = DataArr [1]+"件";
		temp.transform.GetChild(4).name = DataArr[2];//卖家user_idx
		if (tType == "1") {
			temp.transform.localPosition = new Vector3(0,YIndex_1,0);
			YIndex_1 -= 141;
			// The list height grows by 141 per row. The first row gives 141 and sits at -85; the
			// second gives 282 and sits at -226.
			tObj.GetComponent<UIWidget>().height = 141 * (index_1 + 1);
		} else if (tType == "2") {
			temp.transform.localPosition = new Vector3(0,YIndex_2,0);
			YIndex_2 -= 141;
			tObj.GetComponent<UIWidget>().height = 141 * (index_2 + 1);
		} else {
			temp.transform.localPosition = new Vector3(0,YIndex_3,0);
			YIndex_3 -= 141;
			tObj.GetComponent<UIWidget>().height = 141 * (index_3 + 1);
		}
		// Only the seller sees the collect button at child 4, which sends pmget with the seller id
		// and the item id.
		if (DataArr [2] != MyGlobal.ID) {
			temp.transform.GetChild(4).gameObject.SetActive(false);
		} else {
			UIEventListener.Get(temp.transform.GetChild(4).gameObject).onClick = GetBtnClick;
		}

		UIEventListener.Get(temp.transform.GetChild(5).gameObject).onClick = OneBtnClick;
		// The seller's own rows hide the buy button at child 6, while child 5 always gets
		// OneBtnClick.
		if (DataArr [2] == MyGlobal.ID) {
			temp.transform.GetChild(6).gameObject.SetActive(false);
		} else {
			UIEventListener.Get(temp.transform.GetChild(6).gameObject).onClick = OneBtnClick;
		}
		if (tType == "1") {
			index_1 ++;
		} else if (tType == "2") {
			index_2 ++;
		} else {
			index_3 ++;
		}
	}

	private void GetBtnClick (GameObject btn)
	{
		GameObject tparent = btn.transform.parent.gameObject;//g_oid
		MyNetWork.GetInstance ().Send ("pmget "+btn.name+" "+tparent.name);
	}

	private void OneBtnClick (GameObject btn)
	{
		if (btn != CloseBtn) {
			GameObject tparent = btn.transform.parent.gameObject;
			// Routing depends on the button's name, so row buttons must be named InfoButton or
			// BuyButton; any other name does nothing.
			if (btn.name == "InfoButton") {
				MyNetWork.GetInstance ().Send ("pmdesc "+tparent.transform.GetChild(4).name+" "+tparent.name);
			} else if (btn.name == "BuyButton") {//user_idx
				MyNetWork.GetInstance ().Send ("pmbuy "+tparent.transform.GetChild(4).name+" "+tparent.name);
			}
		} else {
			Close();
		}
	}

	public void Close ()
	{
		this.gameObject.transform.localPosition = new Vector3 (5000, 0, 0);
	}

	private void ChegeListClick (GameObject btn)
	{
		EquipBtnObj.GetComponent<UIButton> ().defaultColor = new Color32 (255, 255, 255, 255);
		EquipBtnObj.GetComponent<UISprite>().color = new Color32 (255, 255, 255, 255);
		
		CaiLiaoBtnObj.GetComponent<UIButton> ().defaultColor = new Color32 (255, 255, 255, 255);
		CaiLiaoBtnObj.GetComponent<UISprite>().color = new Color32 (255, 255, 255, 255);
		
		OtherBtnObj.GetComponent<UIButton> ().defaultColor = new Color32 (255, 255, 255, 255);
		OtherBtnObj.GetComponent<UISprite>().color = new Color32 (255, 255, 255, 255);
		
		// Every list is first moved out of view, then only the chosen one is moved back to x 0 and
		// its tab is tinted. A button that matches no tab leaves every list hidden.
		ArrayObj_1.transform.localPosition = new Vector3 (-1094, 386, 0);
		ArrayObj_2.transform.localPosition = new Vector3 (-1094, 386, 0);
		ArrayObj_3.transform.localPosition = new Vector3 (-1094, 386, 0);
		
		if (btn == EquipBtnObj) {
			ArrayObj_1.transform.localPosition = new Vector3 (0, 386, 0);
			EquipBtnObj.GetComponent<UIButton> ().defaultColor = new Color32 (255, 254, 241, 189);
			EquipBtnObj.GetComponent<UISprite>().color = new Color32 (255, 254, 241, 189);
		} else if (btn == CaiLiaoBtnObj) {
			ArrayObj_2.transform.localPosition = new Vector3 (0, 386, 0);
			CaiLiaoBtnObj.GetComponent<UIButton> ().defaultColor = new Color32 (255, 254, 241, 189);
			CaiLiaoBtnObj.GetComponent<UISprite>().color = new Color32 (255, 254, 241, 189);
		} else if (btn == OtherBtnObj) {
			ArrayObj_3.transform.localPosition = new Vector3 (0, 386, 0);
			OtherBtnObj.GetComponent<UIButton> ().defaultColor = new Color32 (255, 254, 241, 189);
			OtherBtnObj.GetComponent<UISprite>().color = new Color32 (255, 254, 241, 189);
		}
	}
}
