/*
 * Builds the list of learnt skills from a server string, with one prefab line per skill showing
 * its level and a rank text. Each line's two buttons are wired to send a command naming that
 * skill. The method also hands the skill names and the saved slot string to the SetSkill component
 * on its first child, so that window opens with current data.
 */
using UnityEngine;
public class Skills : MonoBehaviour {

	public GameObject SkillContainer;

	public GameObject BackObj;

	public GameObject NoSkillObj;

	/// <summary>
	/// These are rank texts carrying NGUI color codes. A level maps to entry level / 3 with integer
	/// division, so the 51 entries cover levels 0 to 152.
	/// </summary>
	string[] LevelDesc = {
		"[00ff00]初学乍练",
		"[008080]不甚了了",
		"[0000ff]不知所以",
		"[008080]粗通皮毛",
		"[008000]渐有所悟",
		"[00ff00]半生不熟",
		"[008080]马马虎虎",
		"[0000ff]平淡无奇",
		"[008000]初窥门径",
		"[ff00ff]略知一二",
		"[008000]略识之无",
		"[ff00ff]滚瓜烂熟",
		"[008000]轻车熟路",
		"[008000]茅塞顿开",
		"[008080]运用自如",
		"[008000]触类旁通",
		"[008080]心领神会",
		"[ff0000]挥洒自如",
		"[008000]驾轻就熟",
		"[ffff00]出类拔萃",
		"[008000]初入佳境",
		"[008080]了然於胸",
		"[008000]已有小成",
		"[00ff00]心领神会",
		"[008000]无所不通",
		"[0000ff]卓尔不群",
		"[008080]神乎其技",
		"[ffff00]超群绝伦",
		"[008000]威不可当",
		"[ff0000]出神入化",
		"[00ff00]豁然贯通",
		"[008000]博古通今",
		"[008080]超群绝伦",
		"[ffff00]登峰造极",
		"[ff00ff]博大精深",
		"[008000]一代宗师",
		"[ff0000]举世无双",
		"[008000]独步天下",
		"[00ffff]震古铄今",
		"[008000]空前绝后",
		"[ffff00]旷古绝伦",
		"[ff0000]登堂入室",
		"[008000]超凡入圣",
		"[ff0000]深不可测",
		"[ff0000]反璞归真",
		"[ffff00]前无古人",
		"[0000ff]后无来者",
		"[00ff00]惊天动地",
		"[00ffff]鬼哭狼嚎",
		"[ffff00]天惊地变",
		"[ff0000]仙界无敌"
	};

	/// <summary>
	/// Destroy takes effect at the end of the frame, so childCount doesn't shrink during the loop
	/// and every child is reached.
	/// </summary>
	void DeleteSkillLine ()
	{
		if (SkillContainer.transform.childCount < 1) {
			return;
		}
		for (int i = 0; i < SkillContainer.transform.childCount; i++) {
			Destroy (SkillContainer.transform.GetChild (i).gameObject);
		}
		NoSkillObj.SetActive (true);
	}

	public void OpenSkillsWindow (string data,string SetSkillData)
	{
		DeleteSkillLine ();

		SetSkill ss = gameObject.transform.GetChild(0).GetComponent<SetSkill>();
		ss.SkillNameList.Clear ();
		ss.SetSkillStr = SetSkillData;

		// data is "name:level|name:level...". For example, "X:10" gives the label "X (10级)" and
		// rank entry 10 / 3 = 3.
		if (data != string.Empty || !data.Equals(string.Empty)) {
			int index = 0;
			GameObject LineObj;
			string[] AllSkillArray;
			string[] SkillArray = data.Split ('|');
			for (int i = 0; i < SkillArray.Length; i++) {
				AllSkillArray = SkillArray [i].Split (':');

				LineObj = NGUITools.AddChild (SkillContainer,Resources.Load<GameObject> ("Obj/SkillLine"));
				LineObj.name = AllSkillArray [0];
				LineObj.transform.GetChild (0).gameObject.GetComponent<UILabel> ().text = AllSkillArray [0] + " (" + AllSkillArray [1] + "级)";
				int lNum = 0;
				// A level that doesn't parse leaves lNum at 0, which gives the first rank.
				int.TryParse (AllSkillArray [1],out lNum);
				lNum = lNum / 3;
				LineObj.transform.GetChild (1).gameObject.GetComponent<UILabel> ().text = LevelDesc [lNum];
				// Lines stack downward 110 units apart (y 0, -110, -220...). The container height
				// is set to 110 per line so the scroll area fits them.
				LineObj.transform.localPosition = new Vector3 (27f,index,0f);
				index -= 110;
				SkillContainer.GetComponent<UIWidget> ().height = 110 * (i + 1);
				// Each button's parent is the line, which is named after the skill, so the click
				// handlers read the skill name from it.
				UIEventListener.Get (LineObj.transform.GetChild (2).gameObject).onClick = LianBtnClick;
				UIEventListener.Get (LineObj.transform.GetChild (3).gameObject).onClick = FqBtnClick;
				ss.SkillNameList.Add (AllSkillArray [0]);
			}
			NoSkillObj.SetActive (false);
		}

		BackObj.GetComponent<MainButtonCol> ().ShowPage (2);
	}

	void LianBtnClick (GameObject btn)
	{
		MyNetWork.GetInstance ().Send ("learn " + btn.transform.parent.name);
	}

	void FqBtnClick (GameObject btn)
	{
		MyNetWork.GetInstance ().Send ("cha " + btn.transform.parent.name);
	}
}
