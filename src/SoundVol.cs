/*
 * Runs the settings window. Sliders and toggles update private fields, slider changes are also
 * passed straight to Init so they take effect at once, and every change shows the OK button.
 * Saving writes all fields into the config XML at MyGlobal.ConfigPath, sends the gift and
 * other-fight flags to the server and hides OK again.
 */
using UnityEngine;
using System.Xml;

public class SoundVol : MonoBehaviour {

	public Init InitObj;

	public GameObject OK_Btn;

	public GameObject CZ_Btn;

	public HUDText WarningObj;

	public GameObject CloseBtnObj;

	/// <summary>
	/// These start at 0 and change only when their slider moves, so saving before a slider is
	/// touched writes 0 for it.
	/// </summary>
	private float MVol = 0;

	private float SVol = 0;

	private float TVol = 0;

	private float JHTxtSize = 0;

	private float ChatTxtSize = 0;

	/// <summary>
	/// Flags are kept as "1" or "0" strings because they go straight into XML attributes and into
	/// the server command.
	/// </summary>
	private string ShowUserName = "1";

	private string IfGift = "1";

	private string IfOtherFight = "1";

	private string FixedFight = "0";
	// Use this for initialization
	void Start () {
		UIEventListener.Get (OK_Btn).onClick = SaveClick;
		UIEventListener.Get (CZ_Btn).onClick = ChongZhiClick;
		UIEventListener.Get (CloseBtnObj).onClick = CloseWind;

		OK_Btn.SetActive (false);
	}

	public void OpenWind ()
	{
		gameObject.transform.localPosition = new Vector3 (0f,0f,0f);
	}

	public void SoundVolChange ()
	{
		// NGUI sets UIProgressBar.current only while a bar's change callback runs, so a call from
		// anywhere else returns here.
		if (UIProgressBar.current == null) {
			return;
		}
		// Bars are told apart by their object names, so a bar whose scene name differs has its
		// value ignored.
		if (UIProgressBar.current.name == "Music_Scroll_Bar") {
			MVol = UIProgressBar.current.value;
			InitObj.SetMusicVol (MVol);
		} else if (UIProgressBar.current.name == "Sound_Scroll_Bar") {
			SVol = UIProgressBar.current.value;
			InitObj.SetSoundVol (UIProgressBar.current.value);
		} else if (UIProgressBar.current.name == "Talk_Scroll_Bar") {
			TVol = UIProgressBar.current.value;
			InitObj.SetTalkVol (UIProgressBar.current.value);
		}

		OK_Btn.SetActive (true);
	}

	public void TextSizeChange ()
	{
		if (UIProgressBar.current == null) {
			return;
		}

		if (UIProgressBar.current.name == "JHTxt_Scroll_Bar") {
			JHTxtSize = UIProgressBar.current.value;
			InitObj.SetJHTextSize (JHTxtSize);
		} else if (UIProgressBar.current.name == "ChatTxt_Scroll_Bar") {
			ChatTxtSize = UIProgressBar.current.value;
			InitObj.SetChatTextSize (ChatTxtSize);
		}

		OK_Btn.SetActive (true);
	}

	public void IfSaveUserNameChange (bool vel) {
		if (vel) {
			ShowUserName = "1";
		} else {
			ShowUserName = "0";
		}
		OK_Btn.SetActive (true);
	}

	public void Gifts (bool vel) {
		if (vel) {
			IfGift = "1";
		} else {
			IfGift = "0";
		}

		OK_Btn.SetActive (true);
	}

	public void IfOtherFights (bool vel) {
		if (vel) {
			IfOtherFight = "1";
		} else {
			IfOtherFight = "0";
		}

		OK_Btn.SetActive (true);
	}

	public void FixedFights (bool vel) {
		if (vel) {
			FixedFight = "1";
		} else {
			FixedFight = "0";
		}
		OK_Btn.SetActive (true);
	}

	void SaveClick (GameObject btn)
	{
		XmlDocument xml = new XmlDocument ();
		// A null resolver stops XmlDocument from fetching external resources such as DTDs while
		// loading.
		xml.XmlResolver = null;
		xml.Load (MyGlobal.ConfigPath);

		// Only direct children of the root GameApp element named Volume, FontSize or UserInfo are
		// updated.
		XmlNodeList list = xml.SelectSingleNode ("GameApp").ChildNodes;
		foreach (XmlElement item in list) {
			if (item.Name == "Volume") {
				item.SetAttribute ("MusicVol",MVol.ToString ());
				item.SetAttribute ("SoundVol",SVol.ToString ());
				item.SetAttribute ("TalkVol",TVol.ToString ());
			} else if (item.Name == "FontSize") {
				item.SetAttribute ("JHSize",JHTxtSize.ToString ());
				item.SetAttribute ("ChatSize",ChatTxtSize.ToString ());
			} else if (item.Name == "UserInfo") {
				item.SetAttribute ("ShowName",ShowUserName);
				item.SetAttribute ("Gifts",IfGift);
				item.SetAttribute ("OtherFights",IfOtherFight);
				item.SetAttribute ("FixedFights",FixedFight);
			}
		}

		// Only the gift and other-fight flags go to the server, for example "set 1 0" for gifts on
		// and other fights off. The other settings stay in the local file.
		MyNetWork.GetInstance ().Send ("set " + IfGift + " " + IfOtherFight);

		OK_Btn.SetActive (false);
		WarningObj.Add ("设置已保存！",Color.yellow,1);
		xml.Save (MyGlobal.ConfigPath);
	}

	void ChongZhiClick (GameObject btn)
	{
		Application.OpenURL ("http://game.example/game/index/index/id/" + MyGlobal.ID);
	}

	void CloseWind (GameObject btn)
	{
		gameObject.transform.localPosition = new Vector3 (5000,gameObject.transform.localPosition.y,gameObject.transform.localPosition.z);
	}
}
