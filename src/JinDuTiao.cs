/*
 * Fills a UISlider from 0 to 1 over a given number of seconds using a coroutine, stopping when it
 * completes or when Close is called.
 */
using UnityEngine;
using System.Collections;

public class JinDuTiao : MonoBehaviour {
	public UILabel TitleObj;
	private int RunTime = 0;
	private float RunValue = 0;
	private bool Closed = false;
	
	public void Open(int time ,string title){
		RunTime = time;
		// This is the fill per second: time 4 gives 0.25, so the slider reaches 1 after about 4
		// seconds.
		RunValue = 1.0f / RunTime;
		this.gameObject.GetComponent<UISlider>().value = 0;
		TitleObj.text = title;
		this.gameObject.transform.localPosition = new Vector3(0,-500,0);
		Closed = false;
		// Stops any earlier fill so that only one coroutine advances the slider.
		StopAllCoroutines();
		StartCoroutine(ProgressStart());
	}
	
	IEnumerator ProgressStart(){
		while(true){
			yield return new WaitForEndOfFrame();
			if(Closed){
				break;
			}
			this.gameObject.GetComponent<UISlider>().value += Time.deltaTime * RunValue;
			
			if(this.gameObject.GetComponent<UISlider>().value >= 1){
				break;
			}
		}
	}
	
	public void Close(){
		Closed = true;
		this.gameObject.transform.localPosition = new Vector3(-4774,-500,0);
	}
}
