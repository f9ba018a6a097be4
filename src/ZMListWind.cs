/*
 * Lists organizations to join. Open clears the rows and resets the layout counters, then
 * AddListItem is called once per organization to add a row below the last. Clicking a row
 * highlights it and stores its name, and Join sends that name to the server.
 */
using UnityEngine;

public class ZMListWind : MonoBehaviour {

	public GameObject JoinBtn;
	public GameObject CloseBtn;
	public GameObject LineObj;
	public GameObject ObjArray;

	/// <summary>
	/// These are layout counters for the next row: its y, the list height and the row count. Open
	/// resets them.
	/// </summary>
	private int IndexY = -33;
	private int IndexH = 54;
	private int Index = 1;

	private string SelOrgName = string.Empty;
	// Use this for initialization
	void Start () {
		UIEventListener.Get (CloseBtn).onClick = BtnOnClick;
		UIEventListener.Get (JoinBtn).onClick = BtnOnClick;
	}

	void BtnOnClick (GameObject btn)
	{
		if (JoinBtn == btn) {
			// Nothing is sent until a row has been clicked.
			if (SelOrgName != string.Empty) {
				MyNetWork.GetInstance ().Send ("org + " + SelOrgName);
			}
		} else {
			Close ();
		}
	}
	
	public void Open ()
	{
		IndexH = 54;
		IndexY = -33;
		Index = 1;
		SelOrgName = string.Empty;

		for (int i = 0; i < ObjArray.transform.childCount; i++) {
			Destroy (ObjArray.transform.GetChild (i).gameObject);
		}
		gameObject.transform.localPosition = new Vector3 (0,147,0);
	}

	public void AddListItem (string OrgName, string MasterName, string MemberSize)
	{
		// The row is named after the organization so the click handler can read the choice from
		// btn.name.
		GameObject ItemObj = GameObject.Instantiate (LineObj, ObjArray.transform);
		ItemObj.transform.localPosition = new Vector3 (0f,IndexY,0f);
		ItemObj.transform.GetChild (0).GetComponent<UILabel> ().text = OrgName;
		ItemObj.transform.GetChild (1).GetComponent<UILabel> ().text = MasterName;
		ItemObj.transform.GetChild (2).GetComponent<UILabel> ().text = MemberSize;
		ItemObj.name = OrgName;
		UIEventListener.Get (ItemObj).onClick = SelBtnOnClick;

		IndexY -= 64;
		// The height grows 64 a row: 74, 138, 202 for the first three rows.
		IndexH = 64 * Index + 10;
		ObjArray.GetComponent<UIWidget> ().height = IndexH;
		Index++;
	}

	public void Close ()
	{
		// Moving the window far up takes it out of view; Open moves it back.
		gameObject.transform.localPosition = new Vector3 (0, 2005, 0);
	}

	void SelBtnOnClick (GameObject  btn)
	{
		for (int i = 0; i < ObjArray.transform.childCount; i++) {
			// All rows go back to white before the clicked one is tinted, so only one row looks
			// selected.
			ObjArray.transform.GetChild (i).GetComponent<UIButton> ().defaultColor = new Color32(255,255,255,255);
		}
		SelOrgName = btn.name;
		btn.GetComponent<UIButton> ().defaultColor = new Color32 (216,178,97,255);
	}
}
