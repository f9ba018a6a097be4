/*
 * Fills numbered child rows from newline-separated data and shows the window; the close button
 * moves it off screen.
 */
using UnityEngine;

public class TopWind : MonoBehaviour {

	public GameObject CloseBtn;
	// Use this for initialization
	void Start () {
		UIEventListener.Get (CloseBtn).onClick = BtnClick;
	}

	void BtnClick (GameObject btn)
	{
		if (CloseBtn == btn) {
			Close ();
		}
	}

	public void Open (string data)
	{
		if (data == string.Empty) {
			gameObject.transform.localPosition = new Vector3 (0,0,0);
			return;
		}
		// Line i fills the child named i+1 with its first and third '|' fields. Empty lines are
		// skipped but still use up a number, and a row with no matching child is ignored.
		string[] str = data.Split ('\n');
		for (int i = 0; i < str.Length; i++) {
			if (str [i] == string.Empty) {
				continue;
			}
			string[] dataStr = str [i].Split ('|');
			Transform tf = gameObject.transform.FindChild ((i + 1).ToString());
			if (tf != null) {
				tf.GetChild (0).GetComponent<UILabel> ().text = dataStr [0];
				tf.GetChild (1).GetComponent<UILabel> ().text = dataStr [2];
			}
		}
		gameObject.transform.localPosition = new Vector3 (0,0,0);
	}

	public void Close ()
	{
		gameObject.transform.localPosition = new Vector3 (11666f,-411f,0f);
	}
}
