/*
 * Shows a team window built from a server string and turns member button clicks into server
 * commands. Open hides and renumbers every member row, then fills and shows one row per member in
 * order. BtnClick sends the clicked button's name as the command and moves the window off screen.
 */
using UnityEngine;

public class TeamWind : MonoBehaviour {

	public UILabel TitleObj;

	public Transform MemberObj;

	public GameObject CloseBtnObj;
	// Use this for initialization
	void Start () {
		UIEventListener.Get (CloseBtnObj).onClick = BtnClick;
	}

	void InitWind ()
	{
		Transform iMemObj = null;
		for (int i = 0; i < MemberObj.childCount; i++) {
			iMemObj = MemberObj.GetChild (i);
			UIEventListener.Get (iMemObj.GetChild (2).gameObject).onClick = BtnClick;
			iMemObj.name = i.ToString ();
			iMemObj.gameObject.SetActive (false);
		}
	}

	private int index = 0;
	public void Open (string data)
	{
		index = 0;
		InitWind ();
		// data is "title?member|member...", with each member as "head,name,id,state". For example,
		// "T?h1,A,7,1" shows one row for A whose button is named "team - 7".
		string[] MyData = data.Split ('?');
		TitleObj.text = MyData [0];
		data = MyData [1];

		string[] MemberArray = data.Split ('|');
		string[] MemberDataArray = null;
		string MemberHeadKey = string.Empty;
		string MemberName = string.Empty;
		string MemberId = string.Empty;
		string MemberXianZiSate = string.Empty;

		Transform iMemObj = null;
		UISprite CharHeadSprite = null;
		UILabel MemberNameLab = null;
		UIButton CancelBtn = null;
		for (int i = 0; i < MemberArray.Length; i++) {
			MemberDataArray = MemberArray [i].Split (',');
			MemberHeadKey = MemberDataArray [0];
			MemberName = MemberDataArray [1];
			MemberId = MemberDataArray [2];
			MemberXianZiSate = MemberDataArray [3];

			// Rows are taken by position from the first, so the scene needs at least as many rows
			// as there are members.
			iMemObj = MemberObj.GetChild (index);
			CharHeadSprite = iMemObj.GetChild (0).GetChild (0).GetComponent<UISprite> ();
			MemberNameLab = iMemObj.GetChild (1).GetComponent<UILabel> ();
			CancelBtn = iMemObj.GetChild (2).GetComponent<UIButton> ();
			CharHeadSprite.spriteName = MemberHeadKey;
			MemberNameLab.text = MemberName;
			// State "0" hides the member's button. Any other value shows it and names it after the
			// command that goes out when it is clicked.
			if (MemberXianZiSate == "0") {
				CancelBtn.gameObject.SetActive (false);
			} else {
				CancelBtn.gameObject.SetActive (true);
				CancelBtn.gameObject.name = "team - " + MemberId;
			}
			
			iMemObj.name = MemberId;
			iMemObj.gameObject.SetActive (true);
			index++;
		}
		gameObject.transform.localPosition = new Vector3 (0,0,0);
	}

	void BtnClick (GameObject btn)
	{
		if (btn != CloseBtnObj) {
			MyNetWork.GetInstance ().Send (btn.name);
		}
		
		gameObject.transform.localPosition = new Vector3 (-5967,0,0);
	}
}
