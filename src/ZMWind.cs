/*
 * Drives a window with two panels, one for an organisation's figures and announcement and one for
 * pending join requests, plus a paged member list. Buttons and row buttons send text commands
 * through MyNetWork; the replies are expected to come back as calls to Init, SetGongGao, AddMember
 * and AddJoinMember. Each Add method builds one row from a prefab and stacks it downward using its
 * own running offset, height and count. CleanList1 and CleanList2 clear a list and reset those
 * counters, so they should run before a fresh batch of rows is added.
 */
using UnityEngine;

public class ZMWind : MonoBehaviour
{
    public GameObject ZMInfoBtn;
    public GameObject JoinListBtn;
    public GameObject InfoWindObj;
    public GameObject JoinListWindObj;
    public GameObject JoinLineObj;
    public GameObject JoinObjArray;

    public UILabel NameLable;
    public UILabel ShiLiLable;
    public UILabel GuiMoLable;
    public UILabel YanJiuLable;
    public UILabel XiuLianLable;
    public UILabel RenQiLable;
    public UILabel WenDingLable;
    public UILabel ChuBeiLable;
    public UILabel ZiJinLable;
    public UILabel GongXianLable;
    public UILabel GongGaoLable;
    public GameObject EditBtn;

    public GameObject LineObj;
    public GameObject ObjArray;

    /// <summary>
    /// IndexY is the next row's local y, IndexH the container height, and Index the count of rows
    /// placed plus one; the Join fields do the same for the join list.
    /// </summary>
    private int IndexY = -33;
    private int IndexH = 58;
    private int Index = 1;
    private int JoinIndexY = -35;
    private int JoinIndexH = 58;
    private int JoinIndex = 1;

	// Use this for initialization
	void Start () {
        IndexH = 58;
        IndexY = -33;
        Index = 1;

        JoinIndexY = -35;
        JoinIndexH = 58;
        JoinIndex = 1;

        UIEventListener.Get(EditBtn).onClick = EditClick;
        UIEventListener.Get(ZMInfoBtn).onClick = BtnClick;
        UIEventListener.Get(JoinListBtn).onClick = BtnClick;

        UIEventListener.Get(PBtn).onClick = BtnClick;
        UIEventListener.Get(NBtn).onClick = BtnClick;

    }

    private int m_page = 0;

    public GameObject PBtn;
    public GameObject NBtn;

    /// <summary>
    /// Resets both row layouts, fills the labels, and clears only the join list. Member rows are
    /// requested only if none exist, and the info panel is then shown.
    /// </summary>
    public void Init(int grade,int science,int train,int power,int favour,int stable,int store,int gold,int contribute, int all_contribute, string name)
    {
        IndexH = 58;
        IndexY = -33;
        Index = 1;

        JoinIndexY = -35;
        JoinIndexH = 58;
        JoinIndex = 1;
        
        NameLable.text = name;
        GuiMoLable.text = grade.ToString();
        YanJiuLable.text = science.ToString();
        XiuLianLable.text = train.ToString();
        ShiLiLable.text = power.ToString();
        RenQiLable.text = favour.ToString();
        WenDingLable.text = stable.ToString();
        ChuBeiLable.text = store.ToString();
        ZiJinLable.text = gold.ToString();
        GongXianLable.text = contribute + "/" + all_contribute;
        CleanList2();
        if (ObjArray.transform.childCount < 1)
        {
            MyNetWork.GetInstance().Send("org mlist");
        }

        BtnClick(ZMInfoBtn);

    }

    public void SetGongGao(string info)
    {
        // An empty announcement is replaced by a placeholder message.
        if (info == string.Empty)
        {
            info = "暂无公告！";
        }
        GongGaoLable.text = info;
    }

    private void EditClick(GameObject btn)
    {
        MyNetWork.GetInstance().Send("org e");
    }

    public void AddMember(int online, int contribute, string level, string name, string id)
    {
        // The row is named with the member id so SetBtnClick can read it back from the button's
        // parent.
        GameObject line = Instantiate(LineObj, ObjArray.transform);
        line.transform.localPosition = new Vector3(0f, IndexY, 0f);
        line.name = id;
        line.transform.GetChild(0).GetComponent<UILabel>().text = name;
        line.transform.GetChild(1).GetComponent<UILabel>().text = level;
        line.transform.GetChild(2).GetComponent<UILabel>().text = "贡献度：" + contribute;
        // The status label is written only for offline members; otherwise it keeps the prefab's
        // text.
        if (online == 0)
        {
            line.transform.GetChild(3).GetComponent<UILabel>().text = "离线";
        }

        UIEventListener.Get(line.transform.GetChild(4).gameObject).onClick = SetBtnClick;

        // Rows step 64 units apart: -33, -97, -161. For the first row, Index is 1, so the height
        // is 58 * 3 + 10 = 184.
        IndexY -= 64;
        IndexH = (58 * (Index + 2)) + 10;
        ObjArray.GetComponent<UIWidget>().height = IndexH;
        Index++;

    }
    private void SetBtnClick(GameObject btn)
    {
        MyNetWork.GetInstance().Send("org s " + btn.transform.parent.name);
    }

    private void BtnClick(GameObject btn)
    {

        if (btn == PBtn)
        {
            // The page index is clamped to 0..19 and sent one-based, so the server sees pages 1 to
            // 20.
            m_page--;
            if (m_page < 0)
            {
                m_page = 0;
            }
            MyNetWork.GetInstance().Send("org mlist " + (m_page + 1));
            return;
        }
        if (btn == NBtn)
        {
            m_page++;
            if (m_page > 19)
            {
                m_page = 19;
            }
            MyNetWork.GetInstance().Send("org mlist " + (m_page + 1));
            return;
        }

        // Both panels are hidden by moving them off to x = 1234, then at most one is moved back to
        // the origin.
        InfoWindObj.transform.localPosition = new Vector3(1234f, 0f, 0f);
        JoinListWindObj.transform.localPosition = new Vector3(1234f, 0f, 0f);
        if (btn == ZMInfoBtn)
        {
            InfoWindObj.transform.localPosition = new Vector3(0f, 0f, 0f);
        }
        else
        {
            // With no join rows yet, only a request is sent and the panel stays hidden until
            // AddJoinMember shows it.
            if (JoinObjArray.transform.childCount < 1)
            {
                MyNetWork.GetInstance().Send("org joinlist");
            }
            else
            {
                JoinListWindObj.transform.localPosition = new Vector3(0f, 0f, 0f);
            }
        }

    }

    public void CleanList1()
    {
        IndexH = 58;
        IndexY = -33;
        Index = 1;

        // Destroy takes effect at the end of the frame, so childCount stays the same while this
        // loop runs.
        for (int i = 0; i < ObjArray.transform.childCount; i++)
        {
            Destroy(ObjArray.transform.GetChild(i).gameObject);
        }
    }

    public void CleanList2()
    {
        JoinIndexY = -35;
        JoinIndexH = 58;
        JoinIndex = 1;

        for (int i = 0; i < JoinObjArray.transform.childCount; i++)
        {
            Destroy(JoinObjArray.transform.GetChild(i).gameObject);
        }
    }

    public void AddJoinMember(string pic, string name, string level, string id)
    {
        GameObject line = Instantiate(JoinLineObj, JoinObjArray.transform);
        line.transform.localPosition = new Vector3(0f, JoinIndexY, 0f);
        line.name = id;
        line.transform.GetChild(0).GetComponent<UISprite>().spriteName = pic;
        line.transform.GetChild(1).GetComponent<UILabel>().text = name;
        line.transform.GetChild(2).GetComponent<UILabel>().text = level;

        UIEventListener.Get(line.transform.GetChild(3).gameObject).onClick = JoinBtnClick;
        UIEventListener.Get(line.transform.GetChild(4).gameObject).onClick = JoinBtnClick;

        JoinIndexY -= 64;
        JoinIndexH = (58 * (JoinIndex + 2)) + 10;
        JoinObjArray.GetComponent<UIWidget>().height = JoinIndexH;
        JoinIndex++;

        // Each added row also shows the join panel, which completes the request made in BtnClick.
        JoinListWindObj.transform.localPosition = new Vector3(0f, 0f, 0f);

    }

    private void JoinBtnClick(GameObject btn)
    {
        string p_id = btn.transform.parent.name;
        // Only a button named "OkButton" accepts the request; any other button sends the cjoin
        // command for the same applicant id.
        if (btn.name == "OkButton")
        {
            MyNetWork.GetInstance().Send("org ojoin " + p_id);
        }
        else
        {
            MyNetWork.GetInstance().Send("org cjoin " + p_id);
        }
    }
}
