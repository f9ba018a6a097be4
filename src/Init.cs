/*
 * Sets up the app at launch. Start fixes screen and background behaviour and ensures an XML
 * settings file exists under persistentDataPath. It then applies that file's volume, font-size and
 * toggle values to the audio sources, labels and toggles, and shows the login object while hiding
 * the game object. The remaining public methods play clips loaded from Resources, set volumes and
 * font sizes, and rebuild the config file. OpenInit resets the game and calls Start again, so
 * Start must tolerate running more than once.
 */
using UnityEngine;
using System;

using System.IO;
using System.Xml;

public class Init : MonoBehaviour {

	public GameObject LogindObj;
	public GameObject GameAppObj;
	
	public AudioSource MusicSource;   //音乐
	public AudioSource SoundSource;   //音效
	public AudioSource TalkSource;   //对白
	public UIScrollBar MusicBar;     //音乐
	public UIScrollBar SoundBar;    //音效
	public UIScrollBar TalkBar;     //对白
	
	public UILabel JHTextLabel;
	public UILabel ChatTextLabel;
	public UIScrollBar JHBar;
	public UIScrollBar ChatBar;
	
	public UIToggle ShowUserNameToggle;
	
	public UIToggle GiftToggle;  //显示所有物品--------------XML
	public UIToggle OtherFightToggle;  //显示其他玩家战斗信息------------XML
	public UIToggle FixedFightsToggle;  //自动战斗时不会移动位置
	
	public Auto_fight AutoFightObj;
	
	public GameObject Locking;  //地图未探索时锁定
	
	

	// Use this for initialization
	void Start() {

        PlayMusic("login2");
        Screen.SetResolution(1080, 1920, true);//设置游戏分辨率为1080X1920
		Application.runInBackground = true;  //游戏进入后台也能继续运行
		Screen.sleepTimeout = -1;    //游戏不会自动锁屏
		// Logind reads and writes this same path, so Start must run before any login screen
		// touches the config.
		MyGlobal.ConfigPath=Application.persistentDataPath+"/GameApp.xml";
		if(!File.Exists(MyGlobal.ConfigPath))						//如果没有配置文件则创建
		{
			CreateConfigFile();
		}
	
		// Stays false unless a Version element's unityVersion equals Application.version. A
		// missing Version element therefore also forces the file to be rebuilt.
		bool versinChecking = false;
		XmlDocument xDoc = new XmlDocument();
		xDoc.Load(MyGlobal.ConfigPath);
		XmlNodeList nodeList = xDoc.SelectSingleNode("GameApp").ChildNodes;  //返回子节点列表
		// Values are applied while the file is read, so an outdated file still drives this launch.
		// Its defaults are only written afterwards.
		foreach(XmlElement xe in nodeList)
		{
			if(xe.Name=="Version")
			{
				if(xe.GetAttribute("unityVersion")==Application.version)		//如果客户端是最新版本
				{
					versinChecking = true;					//则为真

				}
			}
			else if(xe.Name=="Volume")
			{
				float vol=0;
				// A missing attribute reads as an empty string, so TryParse fails and sets vol to
				// 0, which mutes that source.
				float.TryParse(xe.GetAttribute("MusicVol"),out vol);   //把字符串转换为float
				SetMusicVol(vol);   
				float.TryParse(xe.GetAttribute("SoundVol"),out vol);
				SetSoundVol(vol);
				float.TryParse(xe.GetAttribute("TalkVol"),out vol);
				SetTalkVol(vol);
			}
			else if(xe.Name=="FontSize")
			{
				float size=0;		
				// For example, "0.5" becomes font size 25+(int)5 = 30.
				float.TryParse(xe.GetAttribute("JHSize"),out size);   
				 SetJHTextSize(size);
				float.TryParse(xe.GetAttribute("ChatSize"),out size);   
				SetChatTextSize(size);
			}
			else if(xe.Name=="UserInfo")
			{
				// Any value other than exactly "1", including a missing attribute, turns the
				// toggle off.
				if(xe.GetAttribute("ShowName")=="1"){
					ShowUserNameToggle.value=true;
				}else{
					ShowUserNameToggle.value=false;
				}
				
				if(xe.GetAttribute("Gifts")=="1"){
					GiftToggle.value=true;
				}else{
					GiftToggle.value=false;
				}
				if(xe.GetAttribute("OtherFights")=="1"){
					OtherFightToggle.value=true;
				}else{
					OtherFightToggle.value=false;
				}
				
				if(xe.GetAttribute("FixedFights")=="1"){
					FixedFightsToggle.value=true;
				}else{
					FixedFightsToggle.value=false;
				}
			}
			
		}
		// Rebuilding discards any saved UserName and Password along with the other settings.
		if(versinChecking!=true)		//如果不是最新版本，则重新创建
		{
			CreateConfigFile();
		}
		LogindObj.SetActive(true);
		GameAppObj.SetActive(false);
		
		// The sliders are synced from the values just applied, not read from the file directly.
		MusicBar.value=MusicSource.volume;
		SoundBar.value=SoundSource.volume;
		TalkBar.value=TalkSource.volume;

		// Inverts the size formula: font 30 gives (30-25)/10 = 0.5. Because the int is subtracted
		// first and then divided by a float, the slider keeps fractions.
		JHBar.value=(JHTextLabel.fontSize-25)/10.0f;
		ChatBar.value=(ChatTextLabel.fontSize-25)/10.0f;
		
		Debug.Log("Object = Back : Init.cs Is Start");
	}
	
	void HandleLog (string logString, string stackTrace, LogType type) {
		NGUIDebug.Log(logString);
	}

	/// <summary>
	/// Writes the default settings, replacing any existing file. File.Delete does not throw when
	/// the file is absent, so first-run creation works.
	/// </summary>
	public void CreateConfigFile()
	{
		File.Delete(MyGlobal.ConfigPath);
		XmlDocument xDoc = new XmlDocument();

		XmlElement GameApp = xDoc.CreateElement("GameApp");

		XmlElement Version = xDoc.CreateElement("Version");
		Version.SetAttribute("unityVersion",Application.version);   //客户端版本(从unity获得)
		GameApp.AppendChild(Version);

		XmlElement Volume= xDoc.CreateElement("Volume");
		Volume.SetAttribute("MusicVol","0.3");     //音乐声音大小
		Volume.SetAttribute("SoundVol","1");     //音效声音大小
		Volume.SetAttribute("TalkVol","1");       //对白声音区域
		GameApp.AppendChild(Volume);
		XmlElement FontSize= xDoc.CreateElement("FontSize");
		FontSize.SetAttribute("JHSize","0.5");      //剧情框文字大小
		FontSize.SetAttribute("ChatSize","0.5");    //聊天框文字大小
		GameApp.AppendChild(FontSize);
		
		XmlElement UserInfo= xDoc.CreateElement("UserInfo");        //用户信息
		UserInfo.SetAttribute("ShowName","1");            //登录界面是否显示用户名和密码
		
		UserInfo.SetAttribute("Gifts","1");              //是否显示掉落信息
		UserInfo.SetAttribute("OtherFights","1");      //是否显示其它玩家的战斗信息
		UserInfo.SetAttribute("FixedFights","0");		//是否固定住战斗时不移动
		// Left empty here. Logind.SaveUserName fills these later.
		UserInfo.SetAttribute("UserName",string.Empty);
		UserInfo.SetAttribute("Password",string.Empty);
		GameApp.AppendChild(UserInfo);

		xDoc.AppendChild(GameApp);
		xDoc.Save(MyGlobal.ConfigPath);
	}
	
	//----------------------------------------------------------------------------------------------
	//打开初始界面（在转生窗口中使用）
	public void OpenInit()
	{
		// Auto-fight is ended before the reset so it does not keep acting on the map and bag that
		// are cleared next.
		if(AutoFightObj.Get_is_StartFight()){ AutoFightObj.AutoFight(); AutoFightObj.EndFight();}   //自动战斗中就取消自动战斗
		gameObject.GetComponent<MainButtonCol>().ShowPage(1);
		gameObject.GetComponent<Analyse>().MapPanel.DeleteMap();  //删除地图并还原透明度
		gameObject.GetComponent<Analyse>().BagWindObj.GetComponent<Bag>().ClearItems();  //清空物品
		
		Locking.transform.localPosition=new Vector3(-9493,0,0);  //到地图上的锁的位置
	
		// Re-running Start replays the login music, rereads the config and returns to the login
		// screen with GameAppObj hidden.
		Start();//开始从新自动加载
		
		GC.Collect();	
		
	}
	
	
	//-------------------------------------------------------------
	//播放背景音乐
	public void PlayMusic(string MusicName)
	{
		// A clip missing under Resources/Music leaves the current music playing unchanged. Unity's
		// bool operator on the loaded object detects this.
		AudioClip music=(AudioClip)Resources.Load("Music/"+MusicName,typeof(AudioClip));
		if(!music){return;}
		MusicSource.clip=music;
		MusicSource.Play();
		
	}
	
	//播放对话
	public void PlayTalk(string TalkName)
	{
		AudioClip music=(AudioClip)Resources.Load("Sound/npc/"+TalkName,typeof(AudioClip));
        if (music == null) { return; }
		// PlayOneShot lets talk and sound clips overlap on one source without replacing its clip.
		TalkSource.PlayOneShot(music);
		
	}
	
	//播放音效
	public void PlaySound(string SoundName)
	{
		AudioClip music=(AudioClip)Resources.Load("Sound/"+SoundName,typeof(AudioClip));
		
        if (music == null) { return; }
		SoundSource.PlayOneShot(music);
		
	}

	
	//---------------------------------------设置音量---------------------------------------------
	public void SetMusicVol(float vol)
	{
		MusicSource.volume=vol;
	}
	public void SetSoundVol(float vol)
	{
		SoundSource.volume=vol;
	}
	
	public void SetTalkVol(float vol)
	{
		TalkSource.volume=vol;
	}
	
	/// <summary>
	/// The size is scaled by 10 and truncated before being added to 25. For example, 0.37 gives
	/// 25+3 = 28.
	/// </summary>
	public void SetJHTextSize(float size)
	{
		int Normal=25;   //默认值
		Normal=Normal+(int)(size*10);   //最多变化5
		JHTextLabel.fontSize=Normal;
	}
	
	public void SetChatTextSize(float size)
	{
		int Normal=25;   //默认值
		Normal=Normal+(int)(size*10);   //最多变化5
		ChatTextLabel.fontSize=Normal;
	}
}
