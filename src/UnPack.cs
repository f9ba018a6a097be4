/*
 * Lets the player split an item. InitUnPack sets the item's name, id and total count and shows the
 * window. The slider picks how many parts, and OK sends "unpack id count" before the window moves
 * away.
 */
using UnityEngine;


public class UnPack : MonoBehaviour {

	public GameObject CloseBtn;

	public GameObject OKBtn;

	public GameObject QxBtn;

	public UILabel InfoObj;

	public UISlider Slider;

	public UILabel ConText;

	private MyNetWork Net;

	private int MaxCon = 2;

	private int Con = 1;

	private string id = string.Empty;
	// Use this for initialization
	void Start () {
		Net = MyNetWork.GetInstance ();
		UIEventListener.Get (CloseBtn).onClick = ButtonOnclick;
		UIEventListener.Get (QxBtn).onClick = ButtonOnclick;
		UIEventListener.Get (OKBtn).onClick = ButtonOnclick;

		Slider.value = 0f;
	}

	public void SliderChange (float val)
	{
		// The slider's 0 to 1 value is scaled by MaxCon and then kept between 1 and MaxCon - 1.
		// For example, with MaxCon 5, a value of 0.5 gives 2, and 1.0 gives 5, which is then
		// clamped to 4.
		int num = (int)(val * MaxCon);
		if (num < 1) {
			num = 1;
		}
		Con = num;
		if (Con >= MaxCon) {
			Con = MaxCon - 1;
		}
		ConText.text = Con.ToString () + "份";
	}

	public void InitUnPack (string ItemName, string ItemId, int mCon)
	{
		InfoObj.text = "拆分" + ItemName;
		ConText.text = "1份";
		MaxCon = mCon;
		Con = 1;
		id = ItemId;
		Slider.value = 0f;
		gameObject.transform.localPosition = new Vector3 (0,0,gameObject.transform.localPosition.z);
	}

	void ButtonOnclick (GameObject btn)
	{
		if (btn == OKBtn) {
			Net.Send ("unpack " + id + " " + Con.ToString ());
		}
		gameObject.transform.localPosition = new Vector3 (-4763,0,gameObject.transform.localPosition.z);
	}
}
