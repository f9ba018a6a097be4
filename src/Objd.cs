/*
 * Builds a grid of clickable buttons inside ObjArray from server text, choosing one of five button
 * prefabs by a type code. AddObj appends buttons, ClearObj removes them all, and DelObj removes
 * one and lays the rest out again. All three share MyCount, MyLine and ObjPosY as a layout cursor,
 * so ClearObj and DelObj reset it before any positions are computed. Clicking a button sends
 * "look" with that button's name.
 */
using UnityEngine;

public class Objd : MonoBehaviour {

	public GameObject ObjArray;
	public GameObject PlayerButtonObj;
	public GameObject NpcButtonObj;
	public GameObject ObjButtonObj;
	public GameObject JingYingBtnObj;
	public GameObject BossBtnObj;

	private int MyCount;
	private Vector3 PanelPos;

	private float ObjPosX = 30f;
	private float ObjPosY = -60f;
	private int MyLine = 1;//行筭

	void Start () {
		// Stores the scroll view's starting position so that ClearObj can return the view to the
		// top.
		PanelPos = this.gameObject.transform.GetChild(0).position;
	}

	public void ClearObj ()
	{
		if (ObjArray.transform.childCount < 1) {
			return;
		}
		// Destroy takes effect at the end of the frame, so childCount does not shrink during this
		// loop and every child is visited.
		for (int i = 0; i < ObjArray.transform.childCount; i++) {
			Object.Destroy(ObjArray.transform.GetChild(i).gameObject);
		}
		// The old buttons leave the list at once, so the cap of 80 in AddObj counts only new ones.
		ObjArray.transform.DetachChildren ();
		ObjPosX = 30f;
		ObjPosY = -60f;
		MyCount = 0;
		MyLine = 1;//行筭
		ObjArray.GetComponent<UIWidget> ().height = 261;
		this.gameObject.transform.GetChild(0).position = PanelPos;
		this.gameObject.transform.GetChild(0).gameObject.GetComponent<UIScrollView> ().panel.clipOffset = Vector2.zero;

	}

	public void DelObj (string id)
	{
		GameObject ChildObj = null;
		// FindChild matches the first child whose name equals id, which is the name AddObj gave
		// the button from its payload.
		Transform tChild = ObjArray.transform.FindChild (id);
		if (tChild) {
			ChildObj = tChild.gameObject;
		}
		if (!ChildObj) {
			return;
		}
		Object.Destroy(ChildObj);
		ObjPosX = 30f;
		ObjPosY = -60f;
		MyCount = 0;
		MyLine = 1;//行筭
		ObjArray.GetComponent<UIWidget> ().height = 261;
		// The destroyed child stays listed until the end of the frame, so it is skipped by name
		// while the other buttons are packed again from the first slot.
		for (int i = 0; i < ObjArray.transform.childCount; i++) {
			ChildObj = ObjArray.transform.GetChild(i).gameObject;
			if ( ChildObj.name == id ) {
				continue;
			}
			// This is the same step as in AddObj: x = 100 + 172 * MyCount. The seventh item in a
			// row wraps, so MyCount 6 becomes 7, x goes to 100, y to -(60 + 160 * 1) = -220,
			// MyLine to 2 and the height to 261 + 56 = 317.
			ObjPosX = 100 + 172 * MyCount;
			MyCount++;
			if (MyCount > 6) {
				ObjPosX = 100f;
				ObjPosY = -(60 + 160 * MyLine);
				MyCount = 1;
				MyLine++;
				ObjArray.GetComponent<UIWidget> ().height = 261 + 56 * (MyLine - 1);
			}
			ChildObj.transform.localPosition = new Vector3(ObjPosX,ObjPosY,0);
		}
		
	}

	public void AddObj (string data)
	{
		string type = string.Empty;
		GameObject obj = null;
		string[] Datas;
		// Records are split by '|' and their fields by '&', in the order: type code, label text,
		// object name (sent on click), sprite name.
		string[] Datastr = data.Split ('|');
		for (int k = 0; k < Datastr.Length; k++) 
		{
		// The 80-child cap ends the whole call, which drops this record and every record after it.
		if (ObjArray.transform.childCount >= 80) {
			return;
		}
		obj = null;
		Datas = Datastr [k].Split ('&');
		// A record with fewer than four fields stops the batch, and the buttons already added
		// stay.
		if (Datas.Length < 4) {
			return;
		}
		type = Datas [0];
		if (type == "1") {
			obj = Object.Instantiate(PlayerButtonObj,ObjArray.transform);
			if (obj) {
				obj.transform.GetChild(0).gameObject.name = "player";
			}
		} else if (type == "2") {
			obj = Object.Instantiate(NpcButtonObj,ObjArray.transform);
			if (obj) {
				obj.transform.GetChild(0).gameObject.name = "npc";
			}
		} else if (type == "3") {
			obj = Object.Instantiate(ObjButtonObj,ObjArray.transform);
			if (obj) {
				obj.transform.GetChild(0).gameObject.name = "obj";
			}
		} else if (type == "4") {
			obj = Object.Instantiate(JingYingBtnObj,ObjArray.transform);
			if (obj) {
				obj.transform.GetChild(0).gameObject.name = "jy";
			}
		} else if (type == "5") {
			obj = Object.Instantiate(BossBtnObj,ObjArray.transform);
			if (obj) {
				obj.transform.GetChild(0).gameObject.name = "boss";
			}
		}
		
		// An unknown type leaves obj null and the batch stops.
		if (!obj) {
			return;
		}
		UILabel ObjLabel = obj.transform.GetChild(0).gameObject.GetComponent<UILabel>();
		ObjLabel.text = Datas [1];
		obj.name = Datas [2];
		obj.transform.GetChild(1).GetComponent<UISprite> ().spriteName = Datas [3];
		// Six buttons fit in a row, at x 100, 272, up to 960. The starting ObjPosX of 30 is always
		// overwritten here.
		ObjPosX = 100 + 172 * MyCount;
		MyCount++;
		if (MyCount > 6) {
			ObjPosX = 100f;
			ObjPosY = -(60 + 160 * MyLine);
			MyCount = 1;
			MyLine++;
			ObjArray.GetComponent<UIWidget> ().height = 261 + 56 * (MyLine - 1);
		}
		obj.transform.localPosition = new Vector3(ObjPosX,ObjPosY,0);
		// The listener is attached to the root object, which is named Datas[2], so DoClick sends
		// "look" with that name.
		UIEventListener.Get (obj).onClick = DoClick;
		}
	}

	private void DoClick(GameObject btn)
	{
		MyNetWork.GetInstance ().Send ("look " + btn.name);
	}
}
