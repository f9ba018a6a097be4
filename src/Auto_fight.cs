/*
 * Runs an auto-battle loop on timers. StartFight schedules a room and target search every 3
 * seconds, a potion check every half second, and one repeating skill press for each guide field
 * with a positive interval; EndFight cancels them and resets the button label. The search acts
 * only while DoFight is false, and the potion check and skill presses act only while it is true;
 * SetDoFight sets that flag. Moves also set LoadMapObj.Dir, which LoadMap reads to shift the map
 * background, while AutoFight only sends "autofight 1" or "autofight 0" and flips the label.
 */
using UnityEngine;

public class Auto_fight : MonoBehaviour {
	
	public GameObject CloseBtnObj;
	public GameObject StartFightBtnObj;
	public AttackWind AttackWindOBj;
	public GameObject SkillButtonsObj;
	public GameObject NpcArrayObj;
	/// <summary>
	/// HuiXue and HuiLan hold percentage thresholds as text; Check_HP_MP converts them with
	/// Convert.ToSingle, and a value of 0 turns that potion off.
	/// </summary>
	public UIInput HuiXue;
	public UIInput HuiLan;
	/// <summary>
	/// Each Guide_n holds a repeat interval in seconds for skill button n-1, and StartFight
	/// schedules Call_Guide_n only when that value is above 0.
	/// </summary>
	public UIInput Guide_1;
	public UIInput Guide_2;
	public UIInput Guide_3;
	public UIInput Guide_4;
	public UIInput Guide_5;
	public UIInput Guide_6;
	public UIInput Guide_7;
	public UIInput Guide_8;
	public HUDText WarningObj;
	public LoadMap LoadMapObj; 
	/// <summary>
	/// StartFight shows Locking by moving it to the origin, and EndFight moves it far to the left
	/// again.
	/// </summary>
	public GameObject Locking;
	/// <summary>
	/// When this toggle is on, Find_Path sends no move, so the search stays in the current room
	/// waiting for a target.
	/// </summary>
	public UIToggle FixedFightsObj;

	//是否已经开了挂
	private bool is_StartFight;
	//是否正在战斗
	private bool DoFight;
	//是否可以服药
	private bool H_YaoCD;
	//是否可以吃蓝药
	private bool L_YaoCD;
	
	//给工具栏提供是否开始战斗的标志
	public bool Get_is_StartFight(){
		// is_StartFight becomes true half a second after StartFight, through Save_StartFight, and
		// false in EndFight; AutoFight reads it to choose between the on and off commands.
		return is_StartFight;
	}
	//设置战斗标志
	public void SetDoFight(bool flag){
		DoFight = flag;
	}
	
	
	
	/// <summary>
	/// Both buttons share OnBtnClick, which hides the window for either one and also toggles
	/// auto-fight for the start button.
	/// </summary>
	void Start () {
		UIEventListener.Get(CloseBtnObj).onClick = OnBtnClick;
		UIEventListener.Get(StartFightBtnObj).onClick = OnBtnClick;
	}
	
	//获取可战斗的目标
	private GameObject Get_enemy(){
		// Returns the first child whose own first child is named "npc", "jy" or "boss"; the caller
		// uses that child's name as the target of "kill", and null makes it wander instead.
		if(NpcArrayObj.transform.childCount > 0 ){
			for(int i = 0 ; i < NpcArrayObj.transform.childCount ; i++){
				if(NpcArrayObj.transform.GetChild(i).transform.GetChild(0).name == "npc" ||
				   NpcArrayObj.transform.GetChild(i).transform.GetChild(0).name == "jy" ||
				   NpcArrayObj.transform.GetChild(i).transform.GetChild(0).name == "boss"){
					return NpcArrayObj.transform.GetChild(i).gameObject;
				}
			}
		}
		return null;
	}
	
	//查找定点战斗路线
	private void Find_Path(){
		if(FixedFightsObj.value){
			return;
		}
		
		string way = string.Empty;
		
		// The integer Random.Range excludes its upper bound, so one of the four cases is always
		// taken; Dir codes are 1 east, 2 west, 3 north, 4 south, the same as in LoadMap.DoClick.
		switch(Random.Range(0,4)){
			case 0 : 
				way = "east";
				LoadMapObj.Dir = 1;
				break;
			case 1 : 
				way = "west";
				LoadMapObj.Dir = 2;
				break;
			case 2 :
				way = "north";
				LoadMapObj.Dir = 3;
				break;
			case 3 :
				way = "south";
				LoadMapObj.Dir = 4;
				break;
		}
		
		MyNetWork.GetInstance().Send("go " + way);
	}
	
	//查找需要打怪的地图
	private void Find_gobling(){
		//只要是正在战斗中，就不执行以下的查找动作
		if(DoFight){
			return;
		}
		
		// The listed rooms on these maps are left by fixed command sequences, and the method
		// returns without looking for a target; an unlisted room falls through to the target
		// search. Routes of several steps reset the background with InitMapBack instead of setting
		// one Dir.
		if(MyGlobal.MapId == "map8"){
			if(MyGlobal.NowRoom == "逍遥林"){
				MyNetWork.GetInstance().Send("go south");
				LoadMapObj.Dir = 4;
				return;
			}
			
			if(MyGlobal.NowRoom == "逍遥林西"){
				MyNetWork.GetInstance().Send("go east");
				MyNetWork.GetInstance().Send("go south");
				LoadMapObj.InitMapBack();
				return;
			}
			
			if(MyGlobal.NowRoom == "逍遥林东"){
				MyNetWork.GetInstance().Send("go west");
				MyNetWork.GetInstance().Send("go south");
				LoadMapObj.InitMapBack();
				return;
			}
			
			if(MyGlobal.NowRoom == "逍遥林北"){
				MyNetWork.GetInstance().Send("go south");
				MyNetWork.GetInstance().Send("go south");
				LoadMapObj.InitMapBack();
				return;
			}
		}else if(MyGlobal.MapId == "map13"){
			if(MyGlobal.NowRoom == "圣天城"){
				// In this room one of the four two-step exits is chosen at random.
				switch(Random.Range(0,4)){
				case 0 : 
					MyNetWork.GetInstance().Send("go east");
					MyNetWork.GetInstance().Send("go east");
					LoadMapObj.InitMapBack();
					break;
				case 1 : 
					MyNetWork.GetInstance().Send("go west");
					MyNetWork.GetInstance().Send("go west");
					LoadMapObj.InitMapBack();
					break;
				case 2 :
					MyNetWork.GetInstance().Send("go north");
					MyNetWork.GetInstance().Send("go north");
					LoadMapObj.InitMapBack();
					break;
				case 3 :
					MyNetWork.GetInstance().Send("go south");
					MyNetWork.GetInstance().Send("go south");
					LoadMapObj.InitMapBack();
					break;
				}
				return;
			}
			
			if(MyGlobal.NowRoom == "西大街"){
				MyNetWork.GetInstance().Send("go west");
				LoadMapObj.Dir = 2;
				return;
			}
			
			if(MyGlobal.NowRoom == "东大街"){
				MyNetWork.GetInstance().Send("go east");
				LoadMapObj.Dir = 1;
				return;
			}

			if(MyGlobal.NowRoom == "南大街"){
				MyNetWork.GetInstance().Send("go south");
				LoadMapObj.Dir = 4;
				return;
			}
			
			if(MyGlobal.NowRoom == "北大街"){
				MyNetWork.GetInstance().Send("go north");
				LoadMapObj.Dir = 3;
				return;
			}
		}else if(MyGlobal.MapId == "map17"){
			if(MyGlobal.NowRoom == "亡魂孤城"){
				MyNetWork.GetInstance().Send("go south");
				LoadMapObj.Dir = 4;
				return;
			}
			
			if(MyGlobal.NowRoom == "烧毁的街"){
				MyNetWork.GetInstance().Send("go east");
				MyNetWork.GetInstance().Send("go south");
				LoadMapObj.InitMapBack();
				return;
			}
			
			if(MyGlobal.NowRoom == "东大街"){
				MyNetWork.GetInstance().Send("go east");
				LoadMapObj.Dir = 1;
				return;
			}
			
			if(MyGlobal.NowRoom == "北大街"){
				MyNetWork.GetInstance().Send("go south");
				MyNetWork.GetInstance().Send("go east");
				MyNetWork.GetInstance().Send("go east");
				LoadMapObj.InitMapBack();
				return;
			}
		}else if(MyGlobal.MapId == "map23"){
			if(MyGlobal.NowRoom == "阿修罗庙"){
				MyNetWork.GetInstance().Send("go west");
				MyNetWork.GetInstance().Send("go west");
				LoadMapObj.InitMapBack();
				return;
			}
			
			if(MyGlobal.NowRoom == "庙门"){
				MyNetWork.GetInstance().Send("go west");
				LoadMapObj.Dir = 2;
				return;
			}

			if(MyGlobal.NowRoom == "修罗残像"){
				MyNetWork.GetInstance().Send("go south");
				MyNetWork.GetInstance().Send("go west");
				MyNetWork.GetInstance().Send("go west");
				LoadMapObj.InitMapBack();
				return;
			}
		
			if(MyGlobal.NowRoom == "后院"){
				MyNetWork.GetInstance().Send("go west");
				MyNetWork.GetInstance().Send("go west");
				MyNetWork.GetInstance().Send("go west");
				LoadMapObj.InitMapBack();
				return;
			}
		}
		
		// This is reached only when no route above matched: attack the first listed target, or
		// take one random step when there is none.
		GameObject obj = Get_enemy();
		if(obj != null){
			MyNetWork.GetInstance().Send("kill " + obj.name);
		}else{
			Find_Path();
		}
	}
	
	//可再服药
	void call_h_cd(){
		H_YaoCD = false;
	}
	
	//可再服蓝药
	void call_l_cd(){
		L_YaoCD = false;
	}
	
	//检测血蓝量
	private void Check_HP_MP(){
		//只有当正在战斗时才检测血蓝
		if(!DoFight){
			return;
		}
		float set_value;
		float my_value;
	
		// The cooldown flag is set whether or not a potion was used, and call_h_cd clears it 2
		// seconds later, so the ratio is checked about every 2 seconds even though this runs every
		// 0.5. Example: HP 300 of 1000 gives 0.3, a field of "40" gives 0.4, and since 0.3 < 0.4
		// the heal command is sent.
		if(!H_YaoCD){
			// The float cast keeps this from being integer division, which would give 0 for any HP
			// below the maximum.
			my_value = (float)MyGlobal.HP / MyGlobal.MAX_HP;
			set_value = System.Convert.ToSingle(HuiXue.value) / 100.0f;
			if(set_value > 0){
				if(my_value < set_value){
					MyNetWork.GetInstance().Send("perform 结续丹");
				}
			}
			H_YaoCD = true;
			Invoke("call_h_cd",2);
		}
		
		// MP follows the same flow as the HP block, using the HuiLan threshold and its own
		// 2-second cooldown.
		if(!L_YaoCD){
			my_value = (float)MyGlobal.MP / MyGlobal.MAX_MP;
			set_value = System.Convert.ToSingle(HuiLan.value) / 100.0f;
			if(set_value > 0){
				if(my_value < set_value){
					MyNetWork.GetInstance().Send("perform 培元丹");
				}
			}
			L_YaoCD = true;
			Invoke("call_l_cd",2);
		}
	}
	
	//点击技能按钮
	void ClickPerform(int index){
		// Indexes 0 to 7 correspond to Call_Guide_1 to Call_Guide_8; a hidden skill button is
		// skipped rather than clicked.
		GameObject obj = SkillButtonsObj.transform.GetChild(index).gameObject;
		if(obj != null){
			if(obj.activeSelf){
				AttackWindOBj.PfmBtnOnClick(obj);
			}
		}
	}
	
	//定时打技能
	void Call_Guide_1(){
		//只有当正在战斗时才自动打技能
		if(!DoFight){
			return;
		}
		// Call_Guide_2 to Call_Guide_8 repeat this pattern with indexes 1 to 7.
		ClickPerform(0);
	}
	//定时打技能
	void Call_Guide_2(){
		//只有当正在战斗时才自动打技能
		if(!DoFight){
			return;
		}
		ClickPerform(1);
	}
	//定时打技能
	void Call_Guide_3(){
		//只有当正在战斗时才自动打技能
		if(!DoFight){
			return;
		}
		ClickPerform(2);
	}
	//定时打技能
	void Call_Guide_4(){
		//只有当正在战斗时才自动打技能
		if(!DoFight){
			return;
		}
		ClickPerform(3);
	}
	//定时打技能
	void Call_Guide_5(){
		//只有当正在战斗时才自动打技能
		if(!DoFight){
			return;
		}
		ClickPerform(4);
	}
	//定时打技能
	void Call_Guide_6(){
		//只有当正在战斗时才自动打技能
		if(!DoFight){
			return;
		}
		ClickPerform(5);
	}
	//定时打技能
	void Call_Guide_7(){
		//只有当正在战斗时才自动打技能
		if(!DoFight){
			return;
		}
		ClickPerform(6);
	}
	//定时打技能
	void Call_Guide_8(){
		//只有当正在战斗时才自动打技能
		if(!DoFight){
			return;
		}
		ClickPerform(7);
	}
	
	//结束战斗
	public void EndFight(){
		// Cancels each repeating call that StartFight schedules, matched by the same method name.
		CancelInvoke("Find_gobling");
		CancelInvoke("Check_HP_MP");
		CancelInvoke("Call_Guide_1");
		CancelInvoke("Call_Guide_2");
		CancelInvoke("Call_Guide_3");
		CancelInvoke("Call_Guide_4");
		CancelInvoke("Call_Guide_5");
		CancelInvoke("Call_Guide_6");
		CancelInvoke("Call_Guide_7");
		CancelInvoke("Call_Guide_8");
		is_StartFight = false;
		//在这里让按钮变成打怪启动
		StartFightBtnObj.transform.GetChild(0).GetComponent<UILabel>().text = "开始打怪";
		Locking.transform.localPosition = new Vector3(-9493,0,0);
		// Clearing DoFight returns to the not-in-battle state, which is the only state in which
		// Find_gobling searches.
		DoFight = false;
	}
	
	//保存启动状态
	private void Save_StartFight(){
		is_StartFight = true;
	}
	
	//启动战斗
	public void StartFight(){
		// Find_gobling first runs after 1 second and then every 3 seconds; Check_HP_MP runs every
		// 0.5 seconds starting at 0.5 seconds.
		Locking.transform.localPosition = new Vector3(0,0,0);
		//启动自动查找怪的函数
		InvokeRepeating("Find_gobling",1f,3f);
		//启动检测血蓝量的函数
		InvokeRepeating("Check_HP_MP",0.5f,0.5f);
		
		// A guide value of 2.5 presses its skill at 2.5 s, 5 s, 7.5 s and so on, while 0 or less
		// leaves that skill unscheduled.
		float value = System.Convert.ToSingle(Guide_1.value);
		//启动技能
		if(value > 0){
			InvokeRepeating("Call_Guide_1",value,value);
		}
		//启动技能		
		value = System.Convert.ToSingle(Guide_2.value);
		if(value > 0){
			InvokeRepeating("Call_Guide_2",value,value);
		}
		//启动技能		
		value = System.Convert.ToSingle(Guide_3.value);
		if(value > 0){
			InvokeRepeating("Call_Guide_3",value,value);
		}
		//启动技能		
		value = System.Convert.ToSingle(Guide_4.value);
		if(value > 0){
			InvokeRepeating("Call_Guide_4",value,value);
		}
		//启动技能		
		value = System.Convert.ToSingle(Guide_5.value);
		if(value > 0){
			InvokeRepeating("Call_Guide_5",value,value);
		}
		//启动技能		
		value = System.Convert.ToSingle(Guide_6.value);
		if(value > 0){
			InvokeRepeating("Call_Guide_6",value,value);
		}
		//启动技能		
		value = System.Convert.ToSingle(Guide_7.value);
		if(value > 0){
			InvokeRepeating("Call_Guide_7",value,value);
		}
		//启动技能		
		value = System.Convert.ToSingle(Guide_8.value);
		if(value > 0){
			InvokeRepeating("Call_Guide_8",value,value);
		}
		
		//保存启动状态
		Invoke("Save_StartFight",0.5f);
	}
	
	//自动战斗按钮事件
	public void AutoFight(){
		// Only sends the server toggle and updates the button label; is_StartFight is not changed
		// here.
		string back = string.Empty;
		//获取按钮上的值
		if(is_StartFight){
			back = "开始打怪" ;
			MyNetWork.GetInstance().Send("autofight 0");
		}else{
			// On the "city" and "dujie" maps, starting is refused with a warning and the label
			// stays as it was.
			if( MyGlobal.MapId == "city" || MyGlobal.MapId == "dujie"){
				WarningObj.Add("这里不能自动打怪。",Color.white,1f);
				return;
			}
			back = "结束打怪";
			MyNetWork.GetInstance().Send("autofight 1");
		}
		StartFightBtnObj.transform.GetChild(0).GetComponent<UILabel>().text = back;
	}
	
	//按钮事件注册
	void OnBtnClick(GameObject btn){
		if(StartFightBtnObj == btn){
			AutoFight();
		}
		
		// This runs for both buttons, so pressing start also moves the window out to x 1403;
		// OpenWind puts it back at x 0.
		this.gameObject.transform.localPosition = new Vector3(1403,510,0);
	}
	
	//打开窗口
	public void OpenWind(){
		this.gameObject.transform.localPosition = new Vector3(0,510,0);
	}
}
