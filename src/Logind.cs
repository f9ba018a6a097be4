/*
 * Drives the login screen. Start wires the OK, register and exit buttons to one handler and
 * prefills the name and password from the config file when ShowName is "1". OK strips spaces from
 * the inputs into MyGlobal.ID and Passwd, then calls Create on MyNetWork with the server address
 * chosen in SelServer. The other two buttons swap this panel for the registration or server-select
 * panel. SaveUserName writes the current credentials back to the config file.
 */
using UnityEngine;
using System.IO;

using System;
using System.Xml;

public class Logind : MonoBehaviour {
	public GameObject OKButtonObj;

	public GameObject ZCButtonObj;

    public GameObject ExitButtinObj;

    public GameObject SelServerObj;

    public UIInput InputName;

    public UIInput InputPassword;

	public GameObject RegWindObj;

	private MyNetWork Net;

	// Use this for initialization
	void Start () {

		UIEventListener.Get(OKButtonObj).onClick=BntOnClick;
		UIEventListener.Get(ZCButtonObj).onClick=BntOnClick;
        UIEventListener.Get(ExitButtinObj).onClick = BntOnClick;

		Net=MyNetWork.GetInstance();
		// The bool result is ignored. The inputs are simply left as they were when ShowName is not
		// "1".
		IfShowUserName();   //读取配置文件，是否显示用户名和密码
		
	}

	//-------------------------------------------------------------------
	bool IfShowUserName()
	{
		//读取配置文件
		XmlDocument xDoc = new XmlDocument();
		// Relies on Init.Start having set ConfigPath and created the file.
		xDoc.Load(MyGlobal.ConfigPath);
		XmlNodeList nodeList = xDoc.SelectSingleNode("GameApp").ChildNodes;  //返回子节点列表
		foreach(XmlElement xe in nodeList)
		{
			if(xe.Name=="UserInfo")
			{
				if(xe.GetAttribute("ShowName")=="1")
				{
					InputName.value=xe.GetAttribute("UserName");
					InputPassword.value=xe.GetAttribute("Password");
					return true;
					
				}
			}
		}
		
		return false;
		
		
        
	}
	//保存用户名和密码
	public void SaveUserName()
	{
		XmlDocument xDoc = new XmlDocument();
		xDoc.Load(MyGlobal.ConfigPath);
		XmlNodeList nodeList = xDoc.SelectSingleNode("GameApp").ChildNodes;  //返回子节点列表
		foreach(XmlElement xe in nodeList)
		{
			if(xe.Name=="UserInfo")
			{
				// The ID is stored in every case. The password is blanked unless ShowName is "1",
				// so an unticked option also wipes a previously saved password.
				xe.SetAttribute("UserName",MyGlobal.ID);
				xe.SetAttribute("Password",xe.GetAttribute("ShowName")=="1"?MyGlobal.Passwd:string.Empty);   //记住账号时才保存密码
			}
		}
		xDoc.Save(MyGlobal.ConfigPath);
	}
	void BntOnClick(GameObject btn)  {
		
        if (btn == OKButtonObj) 
		{
			// All spaces are removed, not just trailing ones, so "a b" logs in as "ab".
			MyGlobal.ID=InputName.value.Replace(" ",string.Empty);
			MyGlobal.Passwd=InputPassword.value.Replace(" ",string.Empty);
			// MyGlobal.addr holds the name of the server button clicked in SelServer.DoClick.
			Net.Create(MyGlobal.addr);
			
		}else if(btn==ZCButtonObj)
		{
			RegWindObj.SetActive(true);
			gameObject.SetActive(false);
		}else if(btn==ExitButtinObj)
        {
            SelServerObj.SetActive(true);
            gameObject.SetActive(false);
        }
	}
}
