/*
 * Runs the registration panel. OK strips spaces from four inputs and rejects the form if any is
 * then empty. It joins the values with gender and picture name into MyGlobal.reg_data and calls
 * Create on MyNetWork. It also copies the ID and password into MyGlobal and into the login panel's
 * inputs. Any other button returns to the login panel. The head buttons cycle an index from 1 to
 * 5, and ShowPic turns it into a sprite name.
 */
using UnityEngine;

public class Regd : MonoBehaviour {

	public GameObject OkBntObj;										//确定注册的按钮
	public GameObject RetBntObj;									//返回登陆界面按钮

	public GameObject IDInputObj;									//登陆输入框
	public GameObject NameInputObj;								//昵称输入框
	public GameObject MobileInputObj;								//手机号输入框							
	public GameObject PasswordInputObj;							//密码输入框

	public GameObject MainCheckObj;								//选择男性
	public GameObject WomainCheckObj;							//选择女性

	public HUDText WarningWind;										//警告窗口
	public GameObject LoginWind;										//登陆界面窗口

	public GameObject HeadLeftObj;			//切换头像按钮左
	public GameObject HeadReightObj;			//切换头像按钮右
	public UISprite HeadPicObj;				//头像图片

	private MyNetWork Net;

	/// <summary>
	/// Reset again in Start so that reopening the panel begins from the same picture.
	/// </summary>
	private int HeadIndex=3;
	private string NowPicName="女3";

	// Use this for initialization
	void Start () {
		UIEventListener.Get(OkBntObj).onClick=BntOnClick;
		UIEventListener.Get(RetBntObj).onClick=BntOnClick;
		UIEventListener.Get(HeadLeftObj).onClick=HeadBntClick;
		UIEventListener.Get(HeadReightObj).onClick=HeadBntClick;

		Net=MyNetWork.GetInstance();

		HeadIndex=3;
		NowPicName="女3";
	}
	
	//---------------------------------------------------------------------
	void BntOnClick(GameObject btn) {
		
        if (btn == OkBntObj) 
		{
			string ID=IDInputObj.GetComponent<UIInput>().value.Replace(" ",string.Empty);
			string Name=NameInputObj.GetComponent<UIInput>().value.Replace(" ",string.Empty);
			string Mobile=MobileInputObj.GetComponent<UIInput>().value.Replace(" ",string.Empty);
			string Password=PasswordInputObj.GetComponent<UIInput>().value.Replace(" ",string.Empty);
			
			// Stripping spaces first means input made only of spaces also counts as empty.
			if(ID.Equals(string.Empty) || Name.Equals(string.Empty) || Mobile.Equals(string.Empty) || Password.Equals(string.Empty))
            {
				WarningWind.Add("表格内容不能为空！",Color.red,0.5f);
				return;
            }
			
			string Gender="女性";
			// Only MainCheckObj decides the gender sent here. ShowPic reads WomainCheckObj
			// instead.
			if(MainCheckObj.GetComponent<UIToggle>().value)
			{
				Gender="男性";
			}
            
			// The fields go in a fixed order separated by '|': ID, name, gender, mobile, password,
			// picture name.
			MyGlobal.reg_data=ID+"|"+Name+"|"+Gender+"|"+Mobile+"|"+Password+"|"+NowPicName;
			Net.Create(MyGlobal.addr);
			MyGlobal.ID=ID;
			MyGlobal.Passwd=Password;
			
			// Prefills the login panel so the user can log in with the new account after
			// returning.
			LoginWind.GetComponent<Logind>().InputName.value=ID;
			LoginWind.GetComponent<Logind>().InputPassword.value=Password;
			
		}else
		{			
			LoginWind.SetActive(true);
			gameObject.SetActive(false);
		}
		
		
	}
	//显示头像
	public void ShowPic()
	{
		string PicName="男";
		if(WomainCheckObj.GetComponent<UIToggle>().value)
		{
			PicName="女";
		}
		// For example, with WomainCheckObj ticked and index 4, the sprite becomes "女4". Otherwise
		// the prefix is "男".
		NowPicName=PicName+HeadIndex;

		HeadPicObj.spriteName=NowPicName;
	}
	void HeadBntClick(GameObject btn)  {
		
        if (btn == HeadLeftObj) 
		{
			// The index wraps within 1 to 5: going up from 5 gives 1, and going down from 1 gives
			// 5.
			HeadIndex++;
			if(HeadIndex>5)
			{
				HeadIndex=1;
			}

		}else
		{			
			HeadIndex--;
			if(HeadIndex<1)
			{
				HeadIndex=5;
			}
		}
		
		ShowPic();
	}
}
