/*
 * Builds three lists of quest rows, each a clone of JobLineObj: story quests from JuQingJob_data,
 * trial quests from LilianJob_data, and quests the server sends through AddJob and DeleteJob.
 * InitWind first shows up to six rows from the current quest of each table. On later calls it
 * drops the first row once the player has passed it and appends the next. After each change
 * SortArray lays the rows out and resets that list's scrollbar. Each row needs child 0 holding the
 * detail label, child 1 a give-up button, child 2 the title label and child 3 a UIPlayTween.
 */
using UnityEngine;

public class Job : MonoBehaviour {
	public GameObject BackObj;
	
	public UILabel testObj;
	public GameObject JobLineObj;
	public GameObject JuQingJobArrayObj;
	public GameObject LiLianJobArrayObj;
	public GameObject OtherJobArrayObj;
	public UIScrollBar JQJobBarObj;
	public UIScrollBar LLJobBarObj;
	public UIScrollBar OtherJobBarObj;
	
	public GameObject JQOverObj;
	public GameObject LLOverObj;
	
	/// <summary>
	/// Fields are quest number, title, aim, giver, completion and reward. The numbers skip values,
	/// so InitWind finds entries by field 0 rather than by position.
	/// </summary>
	private string[] JuQingJob_data = {
		"0|《重拾自信》老友|和正阳城掌柜对话得知，正阳城广场上有个不明来历叫剑魂的人，想要见你，你去看看吧。|掌柜的|剑魂|200灵石",	/*0*/
		"1|《重拾自信》灵根|自从你堕仙后，灵根全无，但剑魂发现你身上居然有残存的散乱灵根，并且可以帮你把灵根激发出来。|剑魂|剑魂|5灵气",	/*1*/
		"3|《重拾自信》属性|在属性面板里，点击四项属性前面的加号按钮。力量：影响攻击力。敏捷：影响防御力。智力：影响法力值。体力：影响血量值。|剑魂|加点自动完成|1灵气",	/*3*/
		"4|《重拾自信》试炼小鸡|你虽法力尽失，但切勿放弃我们重新来过，现在你去小道，杀只鸡看看是否还有缚鸡之力。|剑魂|杀死小鸡自动完成|50灵石",	/*4*/
		"6|《重拾自信》钓鱼|去池塘找太公钓鱼，并且获得一些鱼肉。鱼肉鲜美，自己享用可增加灵气，当然也可以卖给别人。|剑魂|太公处钓鱼完成|20灵气",	/*6*/
		"8|《重拾自信》卖鱼|尝试将鱼肉卖给杂货铺的杨永福。杨永福平生最喜好鱼肉，可能会花高价买呢。今后不管何种杂货，都可卖给他换取灵石。|剑魂|鱼肉卖给杨永福完成|25灵气",	/*8*/
		"10|《重拾自信》装备|你身上现在有了些灵石，现在去铁匠铺找铁柱购买一些装备，装备可提升战力。|剑魂|购买铁柱的东西完成|30灵气",	/*10*/
		"12|《重拾自信》试炼小蜘蛛|穿上铁柱那里买来的装备，去树林杀死一只小蜘蛛。|剑魂|杀死蜘蛛自动完成|40灵气",	/*12*/
		"14|《重拾自信》试炼小白兔|你堕仙后，虽然功法全失，但并没有忘记所有，通过战斗应该能顿悟出来，去草地杀死一只小白兔。|剑魂|杀死小白兔自动完成|自身功法",	/*14*/
		"16|《重拾自信》功法|去属性页面找到功法设置按钮，点击弹出设置功法窗口，将功法按住拖动到下方的格子里，战斗时就可以使用该功法了。|剑魂|保存功法设置自动完成|50灵气",	/*16*/
		"18|《重拾自信》进阶|进入练气期进行修炼，去属性页面点击人物升级按钮。|剑魂|人物升级后自动完成|40灵气",	/*18*/
		"20|《重拾自信》提升功法|在属性页面中找到功法条，点击功法条上的提升按钮，即可提升技能。注意提升功法时需要消耗一定的经验和灵石。|剑魂|功法提升后自动完成|50灵气"	/*20*/
	};
	
	/// <summary>
	/// MakeLilianJob reads field 0 (monster), 1 (quest number and row name), 2 (place), 4 (kill
	/// count), 5 (reward) and 6 (stage).
	/// </summary>
	private string[] LilianJob_data = {
		"柔骨兔,1,青龙门外,1,10,70,炼气期",	/*0*/
		"灵草兔,3,青龙门外,3,20,300,炼气期",	/*1*/
		"碧磷蝰蛇,5,朱雀门外,5,100,683,炼气期顶阶",	/*2*/
		"银月苍狼,7,朱雀门外,7,200,964,炼气期顶阶",	/*3*/
		"沼泽锯鳄,9,白虎门外,9,300,1271,筑基期",	/*4*/
		"赤焰天鹰,11,白虎门外,11,400,1577,筑基期",	/*5*/
		"荆棘鹿,13,玄武门外,13,500,1884,筑基期顶阶",	/*6*/
		"妖灵虫,15,玄武门外,15,600,2190,筑基期顶阶",	/*7*/
		"百变灵猿,17,幽暗森林,17,700,2497,开光期",	/*8*/
		"噬魂蟒,19,幽暗森林,19,800,2803,开光期",	/*9*/
		"鬼魅,21,幽赵村,21,900,3110,开光期顶阶",	/*10*/
		"啼魂兽,23,幽赵村,23,1000,3416,开光期顶阶",	/*11*/
		"鬼狼阴蝎,25,鬼狼沼泽,25,1100,3723,胎息期",	/*12*/
		"三足金蟾,27,鬼狼沼泽,27,1200,4029,胎息期",	/*13*/
		"玄冥蟹,29,天德湖,29,1300,4336,胎息期顶阶",	/*14*/
		"黄金雷鳗,31,天德湖,31,1400,4642,胎息期顶阶",	/*15*/
		"铁背苍熊,33,逍遥林,33,1500,4949,辟谷期",	/*16*/
		"血瞳魔猿,35,逍遥林,35,1600,5255,辟谷期",	/*17*/
		"双头豹,37,飘渺山,37,1700,5562,辟谷期顶阶",	/*18*/
		"九幽白虎,39,飘渺山,39,1800,5868,辟谷期顶阶",	/*19*/
		"啸海螺,41,若水湖,41,1900,6175,金丹期",	/*20*/
		"玄龟,43,若水湖,43,2000,6481,金丹期",	/*21*/
		"裂空海狼,45,繁星岛,45,2100,6788,金丹期顶阶",	/*22*/
		"巨岩兽,47,繁星岛,47,2200,7094,金丹期顶阶",	/*23*/
		"散修,49,冰封平原,49,2300,7401,元婴期",	/*24*/
		"雪妖,51,冰封平原,51,2400,7707,元婴期",	/*25*/
		"圣天修士,53,圣天城,53,2500,8014,元婴期顶阶",	/*26*/
		"刺客,55,圣天城,55,2600,8320,元婴期顶阶",	/*27*/
		"独眼巨人,57,天星山,57,2700,8627,出窍期",	/*28*/
		"冰雪狐妖,59,天星山,59,2800,8933,出窍期",	/*29*/
		"流放修士,61,寒霜镇,61,2900,9240,出窍期顶阶",	/*30*/
		"玄阴怪,63,寒霜镇,63,3000,9546,出窍期顶阶",	/*31*/
		"灵,65,火炎河,65,3100,9853,分神期",	/*32*/
		"食尸鬼,67,火炎河,67,3200,10159,分神期",	/*33*/
		"古修残魂,69,亡魂孤城,69,3300,10466,分神期顶阶",	/*34*/
		"恶灵,71,亡魂孤城,71,3400,10772,分神期顶阶",	/*35*/
		"灵火,73,熔岩海湾,73,3500,11079,合圆期",	/*36*/
		"鲲,75,熔岩海湾,75,3600,11385,合圆期",	/*37*/
		"剑魂,77,亡灵彼岸,77,3700,11692,合圆期顶阶",	/*38*/
		"剑灵,79,亡灵彼岸,79,3800,11998,合圆期顶阶",	/*39*/
		"狰妖,81,坠魔戈壁,81,3900,12305,大乘期",	/*40*/
		"西荒邪妖,83,坠魔戈壁,83,4000,12611,大乘期",	/*41*/
		"坠魔修士,85,坠魔山,85,4100,12918,大乘期顶阶",	/*42*/
		"百媚狐妖,87,坠魔山,87,4200,13224,大乘期顶阶",	/*43*/
		"凶灵,89,堕仙镇,89,4300,13531,渡劫期",	/*44*/
		"浑沌,91,堕仙镇,91,4400,13837,渡劫期",	/*45*/
		"修罗,93,坠魔谷,93,4500,14144,渡劫期顶阶",	/*46*/
		"邪神,95,坠魔谷,95,4600,14450,渡劫期顶阶"	/*47*/
	};
	
	/// <summary>
	/// Appends one story row named by its quest number, with the give-up button hidden. It returns
	/// false, adding nothing, past the table's end.
	/// </summary>
	bool MakeJuQingJob(int index) {
		if (index>=JuQingJob_data.Length) {
			return false;
		}
		GameObject CloneObj = Instantiate<GameObject>(JobLineObj,JuQingJobArrayObj.transform);

		string[] item = JuQingJob_data[index].Split('|');

		CloneObj.name = item[0];
		CloneObj.transform.GetChild(1).gameObject.SetActive(false);
		CloneObj.transform.GetChild(2).GetComponent<UILabel>().text = item[1];
		CloneObj.transform.GetChild(0).GetChild(0).GetComponent<UILabel>().text = ("任务目的：\n        "+item[2]+
							"\n任务接引："+item[3]+
							"\n任务完成："+item[4]+
							"\n任务奖励："+item[5]);
		return true;
	}
	
	/// <summary>
	/// Works like MakeJuQingJob; field 1 names the row so InitWind can compare it with the trial
	/// number.
	/// </summary>
	bool MakeLilianJob(int index) {
		if (index>=LilianJob_data.Length) {
			return false;
		}
		GameObject CloneObj = Instantiate<GameObject>(JobLineObj,LiLianJobArrayObj.transform);
		
		string[] item = LilianJob_data[index].Split(',');
		
		CloneObj.name = item[1];
		CloneObj.transform.GetChild(1).gameObject.SetActive(false);
		CloneObj.transform.GetChild(2).GetComponent<UILabel>().text = "杀死"+item[0];
		CloneObj.transform.GetChild(0).GetChild(0).GetComponent<UILabel>().text = ("任务目的：\n        最近妖魔比较猖獗，前去"+item[2]+"，杀死"+item[4]+"只"+item[0]+
							"以挫妖魔两道锐气，不过此任务适合"+item[6]+"以上的修士，若是不行也不必勉强。"+
							"\n任务接引：正阳城[莫修]\n任务完成：杀怪数满任务自动完成。\n任务奖励："+item[5]+"点灵气，同等阶蓝色装备。");
		return true;
	}
	
	/// <summary>
	/// Both halves work alike. At most one row is replaced per call, so a jump of several quests
	/// catches up one row per call.
	/// </summary>
	public void InitWind(int JobNumber,int LlJobNumber) {
		testObj.text = JobNumber.ToString();
		
		int JobIndex = 0;
		string[] JobData = null;
		// Example: JobNumber 3 matches index 2, giving rows 3, 4, 6, 8, 10 and 12. With no match
		// JobIndex keeps the last number, 20, which is past the table's end, so no rows are made.
		for (int i=0;i<JuQingJob_data.Length;i++) {
			JobData = JuQingJob_data[i].Split('|');
			JobIndex = int.Parse(JobData[0]);
			if (JobIndex==JobNumber) {
				JobIndex = i;
				break;
			}
		}
		
		int index = 0;
		Transform obj = null;
		if (JuQingJobArrayObj.transform.childCount==0) {
			for (int i=JobIndex;i<JuQingJob_data.Length;i++) {
				if (index>=6) {
					break;
				}
				MakeJuQingJob(i);
				index++;
			}
			SortArray(JuQingJobArrayObj);
		} else {
			// Child 0 is treated as the oldest row. When the player's number has passed it, that
			// row is removed and the sixth quest from the current one is appended.
			obj = JuQingJobArrayObj.transform.GetChild(0);
			index = int.Parse(obj.name);
			if (index<JobNumber) {
				// Destroy takes effect at the end of the frame: the row leaves the list first, so
				// that SortArray does not lay it out.
				obj.parent = null;
				Destroy(obj.gameObject);
				// Example: first row 3 and JobNumber 4, found at index 3, add index 8 (quest 14)
				// after row 12. Past the table's end nothing is added and the list shrinks.
				MakeJuQingJob(JobIndex+5);
				SortArray(JuQingJobArrayObj);
			}
		}
		
		// 历练任务
		int LlJobIndex = 0;
		// Matched on field 1, so LlJobNumber 5 gives index 2. With no match it ends as 95 and no
		// rows are made.
		for (int i=0;i<LilianJob_data.Length;i++) {
			JobData = LilianJob_data[i].Split(',');
			LlJobIndex = int.Parse(JobData[1]);
			if (LlJobIndex==LlJobNumber) {
				LlJobIndex = i;
				break;
			}
		}
		
		index = 0;
		if (LiLianJobArrayObj.transform.childCount==0) {
			for (int i=LlJobIndex;i<LilianJob_data.Length;i++) {
				if (index>=6) {
					break;
				}
				MakeLilianJob(i);
				index++;
			}
			SortArray(LiLianJobArrayObj);
		} else {
			obj = LiLianJobArrayObj.transform.GetChild(0);
			index = int.Parse(obj.name);
			if (index<LlJobNumber) {
				obj.parent = null;
				Destroy(obj.gameObject);
				MakeLilianJob(LlJobIndex+5);
				SortArray(LiLianJobArrayObj);
			}
		}
		
		BackObj.GetComponent<MainButtonCol>().ShowPage(4);
		
		// A list left empty once its table is used up shows its finished marker.
		if (LiLianJobArrayObj.transform.childCount==0) {
			LLOverObj.SetActive(true);
		} else {
			LLOverObj.SetActive(false);
		}
		if (JuQingJobArrayObj.transform.childCount==0) {
			JQOverObj.SetActive(true);
		} else {
			JQOverObj.SetActive(false);
		}
	}
	
	/// <summary>
	/// Places row i at (12, -(4 + 100 i)), so the third row sits at y -204. A row's tween plays
	/// forward when its child 0 is active. The three scrollbar checks are separate ifs.
	/// </summary>
	void SortArray(GameObject ObjArray) {
		float x = 12;
		float y = 4;
		
		UIPlayTween PT = null;
		for (int i=0;i<ObjArray.transform.childCount;i++) {
			PT = ObjArray.transform.GetChild(i).GetChild(3).GetComponent<UIPlayTween>();
			if (NGUITools.GetActive(ObjArray.transform.GetChild(i).GetChild(0).gameObject)) {
				PT.Play(true);
			}
			ObjArray.transform.GetChild(i).localPosition = new Vector3(x,-y,0);
			y += 100;
		}
		
		if (ObjArray==JuQingJobArrayObj) {
			JQJobBarObj.value = 0;
		} if (ObjArray==LiLianJobArrayObj) {
			LLJobBarObj.value = 0;
		} if (ObjArray==OtherJobArrayObj) {
			OtherJobBarObj.value = 0;
		}
	}
	
	/// <summary>
	/// Needs at least six '|' fields laid out like a story entry; shorter data is ignored. A row
	/// already named by field 0 is rewritten in place, and only a new row triggers a fresh layout.
	/// </summary>
	public void AddJob(string data) {
		string[] JobInfo = data.Split('|');
		if (JobInfo.Length<6) {
			return;
		}
		bool isNew = false;
		GameObject CloneObj = null;
		Transform t = OtherJobArrayObj.transform.FindChild(JobInfo[0]);
		if (t!=null) {
			CloneObj = t.gameObject;
			isNew = false;
		} else {
			CloneObj = Instantiate<GameObject>(JobLineObj,OtherJobArrayObj.transform);
			isNew = true;
		}

		CloneObj.name = JobInfo[0];
		CloneObj.transform.GetChild(2).GetComponent<UILabel>().text = JobInfo[1];
		CloneObj.transform.GetChild(0).GetChild(0).GetComponent<UILabel>().text = ("任务目的：\n        "+JobInfo[2]+
							"\n任务接引："+JobInfo[3]+
							"\n任务完成："+JobInfo[4]+
							"\n任务奖励："+JobInfo[5]);
		
		UILabel sl = CloneObj.transform.GetChild(0).GetChild(0).GetComponent<UILabel>();
		// The markers are searched in the whole detail text, so they may sit in any field. The
		// text between them names the button: "[url=xyz]【放弃】[/url]" gives a button named xyz.
		// Without both markers the button is hidden.
		int idx = sl.text.IndexOf("[url=");
		int idx2 = sl.text.IndexOf("]【放弃】[/url]");
		if (idx==-1||idx2==-1) {
			CloneObj.transform.GetChild(1).gameObject.SetActive(false);
		} else {
			idx += 5;
			CloneObj.transform.GetChild(1).gameObject.SetActive(true);
			CloneObj.transform.GetChild(1).gameObject.name = sl.text.Substring(idx,idx2-idx);
			UIEventListener.Get(CloneObj.transform.GetChild(1).gameObject).onClick = BtnClick;
		}
		if (isNew) {
			SortArray(OtherJobArrayObj);
		}
	}
	/// <summary>
	/// The row is detached before Destroy for the same reason as in InitWind, then the rest are
	/// laid out again to close the gap.
	/// </summary>
	public void DeleteJob(string JobName) {
		Transform JobObj = OtherJobArrayObj.transform.FindChild(JobName);
		if (JobObj==null) {
			return;
		}
		JobObj.parent = null;
		Destroy(JobObj.gameObject);
		SortArray(OtherJobArrayObj);
	}
	
	/// <summary>
	/// Sends the button's name, cut from the detail text in AddJob, as a command.
	/// </summary>
	void BtnClick(GameObject btn) {
		MyNetWork.GetInstance().Send(btn.name);
	}
}
