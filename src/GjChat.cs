/*
 * Each click on this object flips IsOpen and moves GjChatWind between local position (0,4,0) and x
 * -4725; the first click opens it.
 */
using UnityEngine;

public class GjChat : MonoBehaviour {
	
	public GameObject GjChatWind;
	private bool IsOpen;

	// Use this for initialization
	void Start () {
		
		UIEventListener.Get(gameObject).onClick=BtnOnClick;
	}
	
	void BtnOnClick(GameObject btn)  {
		IsOpen=!IsOpen;
		if(IsOpen)
		{
			GjChatWind.transform.localPosition=new Vector3(0,4,0);
		}else{
			GjChatWind.transform.localPosition=new Vector3(-4725,4,0);
		}
	}
}
