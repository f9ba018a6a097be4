/*
 * Runs the window where the player assigns skills to numbered slots. Skills fills SkillNameList
 * and SetSkillStr before this window opens. OpenWind first calls InitWind, which pulls items back
 * from the slots into the grid and blanks them, so the same item objects are reused rather than
 * created. It then names one grid item per listed skill and moves the items named in SetSkillStr
 * into their slots. On save, BtnOnclick reads the slots back into a string of the same
 * "slot:name|" form, stores it and sends it to the server.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SetSkill : MonoBehaviour {

	public GameObject CloseBtn;

	public GameObject CancelBtn;

	public GameObject SaveBtn;

	public GameObject[] SetSkillInvs;

	public GameObject SkillContainer;

	public GameObject SetSkillWind;

	public List<string> SkillNameList = new List<string>();
	private MyNetWork Net;


	public string SetSkillStr = String.Empty;
	void Start () {
		Net = MyNetWork.GetInstance ();
		UIEventListener.Get (CloseBtn).onClick = BtnOnclick;
		UIEventListener.Get (CancelBtn).onClick = BtnOnclick;
		UIEventListener.Get (SaveBtn).onClick = BtnOnclick;
	}

	/// <summary>
	/// A cell that still holds its item gets it renamed "Item", tinted to alpha 1 of 255 and its
	/// label hidden. An empty cell takes the first item found in any slot, so items placed in slots
	/// on the last open return to the grid.
	/// </summary>
	public void InitWind ()
	{
		for (int i = 0; i < SetSkillWind.transform.childCount; i++) {
			if (SetSkillWind.transform.GetChild (i).childCount > 0) {
				Transform childTf = SetSkillWind.transform.GetChild (i).GetChild (0);
				childTf.name = "Item";
				childTf.gameObject.GetComponent<UISprite> ().color = new Color32 (255,255,255,1);
				childTf.transform.GetChild (0).gameObject.SetActive(false);
			} else {
				for (int j = 0; j < SetSkillInvs.Length; j++) {
					if (SetSkillInvs [j].transform.childCount > 0) {
						Transform childTf = SetSkillInvs [j].transform.GetChild (0);
						childTf.parent = SetSkillWind.transform.GetChild (i);
						childTf.localPosition = Vector3.zero;
						childTf.gameObject.GetComponent<UISprite> ().color = new Color32 (255,255,255,1);
						childTf.transform.GetChild (0).gameObject.SetActive (false);
						childTf.name = "Item";
						break;
					}
				}
			}
		}
	}

	public void OpenWind ()
	{
		// These three names are added when missing, so they show in the grid even when no skill
		// was learnt.
		if (!SkillNameList.Exists (x => x == "结续丹")) {
			SkillNameList.Add ("结续丹");
		}

		if (!SkillNameList.Exists (x => x == "培元丹")) {
			SkillNameList.Add ("培元丹");
		}

		if (!SkillNameList.Exists (x => x == "符咒")) {
			SkillNameList.Add ("符咒");
		}

		InitWind ();
		if (SkillNameList.Count > 0) {
			int index = 0;
			for (int i = 0; i < SkillNameList.Count; i++) {
				// Names in this list are skipped and get no grid cell. Since slot assignment looks
				// up grid cells by name, they can't be placed in a slot.
				if (SkillNameList [i] == "悟金" || SkillNameList [i] == "金丝腾蛇灵书" || SkillNameList [i] == "金刚经"
					|| SkillNameList [i] == "红莲霸术" || SkillNameList [i] == "紫檀灵犀法" || SkillNameList [i] == "悟水" || SkillNameList [i] == "潭龙术"
					|| SkillNameList [i] == "赤龙图" || SkillNameList [i] == "悟火" || SkillNameList [i] == "厚土诀" || SkillNameList [i] == "悟土") {
					continue;
				}
				// At most 37 names are shown, so the grid needs at least 37 cells; any further
				// names are dropped.
				if (index >= 37) {
					break;
				}
				SetSkillWind.transform.GetChild (index).GetChild (0).name = SkillNameList [i];

				SetSkillWind.transform.GetChild (index).GetChild (0).GetChild (0).GetComponent<UILabel> ().text = SkillNameList [i];
				SetSkillWind.transform.GetChild (index).GetChild (0).GetChild (0).gameObject.SetActive (true);
				SetSkillWind.transform.GetChild (index).GetChild (0).GetComponent<UISprite> ().color = new Color32 (255,255,255,255);
				index++;
			}
		}

		if (SetSkillStr != string.Empty) {
			// Each entry is "slot:name" with slots counted from 1. For example, "2:X" moves the
			// grid item named X into SetSkillInvs[1]. Entries without a colon are skipped.
			string[] str = SetSkillStr.Split ('|');
			for (int i = 0; i < str.Length; i++) {
				string[] tempstr = str [i].Split (':');
				if (tempstr.Length < 2) {
					continue;
				}

				Transform tf = null;
				// If several cells carry the name, the last one wins. A name with no cell leaves
				// the entry unapplied.
				for (int j = 0; j < SetSkillWind.transform.childCount; j++) {
					Transform childTf = SetSkillWind.transform.GetChild (j);
					if (childTf.childCount > 0) {
						if (childTf.GetChild (0).name == tempstr [1]) {
							tf = childTf.GetChild (0);
						}
					}
				}

				if (tf != null) {
					int num = 0;
					int.TryParse (tempstr [0], out num);
					tf.parent = SetSkillInvs [num - 1].transform;
					tf.localPosition = Vector3.zero;
				}
			}
		}

		// The window is shown and hidden by moving it: 0 brings it into view, and x 5000 in
		// BtnOnclick pushes it off screen.
		gameObject.transform.localPosition = new Vector3 (0, 0, 0);
	}

	void BtnOnclick (GameObject btn)
	{
		if (btn == SaveBtn) {
			string saveSetSkillStr = string.Empty;
			for (int i = 0; i < SetSkillInvs.Length; i++) {
				// Empty slots, and slots whose item is still the blank "Item", are left out of the
				// saved string.
				if (SetSkillInvs [i].transform.childCount < 1 || SetSkillInvs [i].transform.GetChild (0).name == "Item") {
					continue;
				}

				GameObject iGameObj = SetSkillInvs [i].transform.GetChild (0).gameObject;
				// For example, slots 1 and 3 holding A and B give "1:A|3:B|", and the trailing bar
				// is trimmed next.
				saveSetSkillStr += (i + 1).ToString () + ":" + iGameObj.name + "|";
			}

			saveSetSkillStr = saveSetSkillStr.TrimEnd ('|');
			SetSkillStr = saveSetSkillStr;
			Net.Send ("setskill " + saveSetSkillStr);
		}

		// All three buttons close the window; only Save sends anything.
		gameObject.transform.localPosition = new Vector3 (5000,gameObject.transform.localPosition.y,gameObject.transform.localPosition.z);
	}

}
