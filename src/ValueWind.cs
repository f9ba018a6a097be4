/*
 * A value-entry prompt: Open stores the command in the OK button's name and shows the window. OK
 * sends that command with the typed value, clears the input and closes the exchange window.
 */
using UnityEngine;

public class ValueWind : MonoBehaviour {

	public UILabel TitleObj;
	public GameObject OKBtn;
	public GameObject CancelBtn;
	public GameObject CloseBtn;
	public UIInput InputObj;
	public Exchange ExchangeWindObj; 

	void Start () {
		UIEventListener.Get (OKBtn).onClick = BtnClick;
		UIEventListener.Get (CancelBtn).onClick = BtnClick;
		UIEventListener.Get (CloseBtn).onClick = BtnClick;
	}

	public void Open (string TitleName,string cmd)
	{
		TitleObj.text = TitleName;
		OKBtn.name = cmd;

		this.gameObject.transform.localPosition = new Vector3 (0, 0, 0);
	}

	public void Close ()
	{
		this.gameObject.transform.localPosition = new Vector3 (-4763,0,0);
	}

	private void BtnClick (GameObject btn)
	{
		if (btn == OKBtn) {
			MyNetWork.GetInstance().Send(btn.name+" "+InputObj.value);
			InputObj.value = string.Empty;
			ExchangeWindObj.CloseWind();
		}
		// Every button, OK included, hides this prompt.
		Close ();
	}
}
