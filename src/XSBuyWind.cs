/*
 * Builds a shop list from server data and sends buy commands. OpenBuyWind clears old lines, adds
 * one prefab line per '&'-separated entry with three '|' fields, shows the money and moves the
 * window into view. Each line's two buttons send "buy2 id" or "buy2 id 10", reading the id from
 * the line's first label.
 */
using UnityEngine;

public class XSBuyWind : MonoBehaviour {

	public GameObject CloseBtn;
	public GameObject ArrayObj;
	public UILabel MoneyObj;

	private MyNetWork Net;
	// Use this for initialization
	void Start () {
		UIEventListener.Get(CloseBtn).onClick = OneBtnClick;
		Net = MyNetWork.GetInstance ();
	}

	void DeleteItemLine ()
	{
		for (int i = 0; i < ArrayObj.transform.childCount; i++) {
			Destroy (ArrayObj.transform.GetChild (i).gameObject);
		}
		// Resetting the scroll panel's clip offset and position makes a new list start at the top.
		ArrayObj.transform.parent.gameObject.GetComponent<UIPanel> ().clipOffset = Vector2.zero;
		ArrayObj.transform.parent.localPosition = new Vector3 (0f,-428f,0f);
	}

	public void OpenBuyWind (int money,string data)
	{
		this.DeleteItemLine ();
		string[] iData = data.Split ('&');
		string[] LineData;
		float movY = -85f;
		GameObject LineObj;
		for (int i = 0; i < iData.Length; i++) {
			LineData = iData [i].Split ('|');
			LineObj = NGUITools.AddChild (ArrayObj,Resources.Load<GameObject> ("Obj/ItemLine"));
			LineObj.transform.GetChild (0).gameObject.GetComponent<UILabel> ().text = LineData [0];
			LineObj.transform.GetChild (1).gameObject.GetComponent<UILabel> ().text = LineData [1];
			LineObj.transform.GetChild (2).gameObject.GetComponent<UILabel> ().text = LineData [2];

			// Lines sit 141 units apart starting from y -85 (-85, -226, -367...), and the widget
			// height grows by 141 per line.
			LineObj.transform.localPosition = new Vector3 (0f,movY,0f);
			movY -= 141f;
			ArrayObj.GetComponent<UIWidget> ().height = 141 * (i+1);
			UIEventListener.Get (LineObj.transform.GetChild (3).gameObject).onClick = OneBtnClick;
			UIEventListener.Get (LineObj.transform.GetChild (4).gameObject).onClick = TenBtnClick;
		}

		MoneyObj.text = "仙石：" + money.ToString ();
		gameObject.transform.localPosition = new Vector3 (0, 147, 0);
	}

	void OneBtnClick (GameObject btn)
	{
		if (btn != CloseBtn) {
			// The id is the first label's text, which holds LineData[0] of that line.
			string id = btn.transform.parent.GetChild (0).gameObject.GetComponent<UILabel> ().text;
			Net.Send ("buy2 " + id);
		}

		if (CloseBtn == btn) {
			gameObject.transform.localPosition = new Vector3 (5000, 0, 0);
		}
	}

	/// <summary>
	/// Lets other code close the window through the same path as the close button.
	/// </summary>
	public void CloseWind ()
	{
		OneBtnClick (CloseBtn);
	}

	void TenBtnClick(GameObject btn)
	{
		string id = btn.transform.parent.GetChild (0).gameObject.GetComponent<UILabel> ().text;
		Net.Send ("buy2 " + id + " 10");

		if (CloseBtn == btn) {
			gameObject.transform.localPosition = new Vector3 (5000, 0, 0);
		}
	}
}
