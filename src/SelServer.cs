/*
 * Builds the server-selection grid. Start fetches a list over HTTP, and the callback adds one
 * button per line of the response, laid out three per row. Each line is split on '|' into display
 * name, address and status. The address becomes the button's name. When the status is "0" the
 * button is tinted red and gets no click handler. DoClick copies the clicked button's name to
 * MyGlobal.addr and switches to the login panel.
 */
using UnityEngine;
using System;

public class SelServer : MonoBehaviour {
    /// <summary>
    /// 选择服务器
    /// </summary>
    public GameObject LoginWindObj;
    public UILabel GameVersion;

    /// <summary>
    /// Column and row counters are fields and never reset, so they only lay out correctly for one
    /// response.
    /// </summary>
    private int Count = 0;
    private int MyLine = 1;//行

    //--------------------------
    void Start()
    {
        GameVersion.text += Application.version;
        
        StartCoroutine(MyGlobal.GetHttpData("get_server_list/token/" + MyGlobal.token, delegate (string data)
        {
            // On an empty or "0" response, the first child label is reused as a centred notice and
            // no buttons are added.
            if (data == "0"||data==string.Empty)
            {
                gameObject.transform.GetChild(0).GetComponent<UILabel>().text = "暂无服务器！";

                gameObject.transform.GetChild(0).transform.localPosition = new Vector3(0, 0, 0);
                return;
            }
            float MyX = -298;
            float MyY = 107;
            string[] oSplit = System.Text.RegularExpressions.Regex.Split(data, "\r\n", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            foreach (string line in oSplit)
            {
                string[] LoadArray = line.Split(new char[] { '|' });
                // Lines whose first field is this fixed name are skipped and take no grid slot.
                if (LoadArray[0] == "星月海")
                {
                    continue;
                }
                GameObject SelObj = NGUITools.AddChild(gameObject, Resources.Load<GameObject>("Obj/ServerBtn"));

                SelObj.transform.GetChild(0).GetComponent<UILabel>().text = LoadArray[0];
                SelObj.name = LoadArray[1];
                
                // Columns are 298 apart. Trace: the 1st to 3rd buttons get x -298, 0 and 298. The
                // 4th computes x 596, but Count 4 > 3 resets it to x -298, y 107-130 = -23, Count
                // 1. The 5th then gets x 0 on that row.
                MyX = -298 + 298 * Count;
                Count++;
                if (Count > 3)
                {
                    MyX = -298;
                    MyY = 107 - 130 * MyLine;
                    Count = 1;
                    MyLine++;
                }
                SelObj.transform.localPosition = new Vector3(MyX, MyY, 0);
                // Unavailable servers stay visible but cannot be clicked.
                if (LoadArray[2] == "0")
                {
                    SelObj.transform.GetChild(1).GetComponent<UISprite>().color = new Color32(255,0,0,255); 
                }else{
                    UIEventListener.Get(SelObj).onClick = DoClick;
                }
            }
        }));
    }

    void DoClick(GameObject btn)
    {
        MyGlobal.addr = btn.name;
        LoginWindObj.SetActive(true);
        gameObject.SetActive(false);
    }
}
