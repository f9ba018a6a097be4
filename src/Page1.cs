/*
 * Switches between the world map and the game info panels by moving one to the origin and the
 * other 2000 units aside. It also lets the player travel by clicking a map spot. Only the spots
 * whitelisted in CloseAllMapPos stay active and clickable, and the current map's spot is
 * highlighted or shown when the map opens.
 */
using UnityEngine;

public class Page1 : MonoBehaviour {

	public GameObject WorldMapClass;
	public GameObject GameInfoClass;
	public GameObject OpenWorldMapBtn;
	public GameObject CloseWorldMapBtn;
	//所有地図位置;
	public GameObject WordMap;

	void Start () {
		UIEventListener.Get (OpenWorldMapBtn).onClick = BtnClick;
		UIEventListener.Get (CloseWorldMapBtn).onClick = BtnClick;
		CloseAllMapPos ();
	}

	private void CloseAllMapPos ()
	{
		for (int i=0; i<WordMap.transform.childCount; i++) {
			Transform mapPos = WordMap.transform.GetChild(i);
			// Whitelisted spots get a dark default color and a travel handler, and every other
			// spot is hidden.
			if (mapPos.name == "city" || mapPos.name == "map8" || mapPos.name == "map13" || mapPos.name == "map17" || mapPos.name == "map23" || mapPos.name == "temp") {
				mapPos.GetComponent<UIButton> ().defaultColor = new Color32 (15, 20, 23, 255);
				UIEventListener.Get(mapPos.gameObject).onClick = MapBtnClick;
			}
			else {
				mapPos.gameObject.SetActive(false);
			}
		}
	}

	private void BtnClick (GameObject btn)
	{
		if (btn == OpenWorldMapBtn) {
			CloseAllMapPos();
			Transform mapPos = WordMap.transform.FindChild (MyGlobal.MapId);
			if (!mapPos) {
				return;
			}
			// An active spot is one of the whitelisted ones, so it is recolored; a hidden spot is
			// only shown.
			if (mapPos.gameObject.activeSelf) {
				mapPos.GetComponent<UIButton> ().defaultColor = new Color32 (70, 2, 3, 255);
			}
			else {
				mapPos.gameObject.SetActive (true);
			}
			WorldMapClass.transform.localPosition = new Vector3 (0, 0, 0);
			GameInfoClass.transform.localPosition = new Vector3 (2000, 0, 0);
		} else {
			WorldMapClass.transform.localPosition = new Vector3 (2000, 0, 0);
			GameInfoClass.transform.localPosition = new Vector3 (0, 0, 0);
		}
	}

	private void MapBtnClick (GameObject btn)
	{
		// Sends "trans 1" with the spot's name, then closes the map as if the close button had
		// been pressed.
		MyNetWork.GetInstance ().Send ("trans 1 " + btn.name);
		BtnClick (CloseWorldMapBtn);
	}
}
