/*
 * Shows the room map. NewMap swaps in a map prefab, updates the background textures and centres
 * the view on the player's room, and later room changes go through UpdateSelfRoom. Clicking a
 * neighbouring room sends "go" and records the direction in Dir, which Auto_fight also sets;
 * MoveMapBack uses it to shift the background 10 units whenever the highlighted room changes.
 */
using UnityEngine;

public class LoadMap : MonoBehaviour {
	public HUDText Warning;
	public GameObject MapBackObj;
	public GameObject AttackBackObj;
	private GameObject Prefabs;
	//地图上现在的方块
	private GameObject NowBtn;
	private MyNetWork Net;
	/// <summary>
	/// Codes are 1 east, 2 west, 3 north, 4 south; any other value gives no shift, only clamping.
	/// </summary>
	public int Dir = 0;
	
	// Use this for initialization
	void Start () {
		Net = MyNetWork.GetInstance();
	}
	
	//删除已存在的地图
	public void DeleteMap(){
		if(this.gameObject.transform.childCount > 0 ){
			Destroy(this.gameObject.transform.GetChild(0).gameObject);
		}
		
		System.GC.Collect();
	}
	
	//加载地图
	public void NewMap(string name,string RoomShort){
		DeleteMap();
		//判断背景图是否有更新
		if(MyGlobal.NowMapBackPic != MyGlobal.MapBackPic){
			Texture loadtxt = Resources.Load("Textrue/MapBack/"+MyGlobal.MapBackPic) as Texture;
			if(loadtxt != null){
				MapBackObj.GetComponent<UITexture>().mainTexture = loadtxt;
			}
			
			loadtxt = Resources.Load("Textrue/AttackBack/"+MyGlobal.MapBackPic) as Texture;
			if(loadtxt != null){
				AttackBackObj.GetComponent<UITexture>().mainTexture = loadtxt;
			}
		
			MyGlobal.NowMapBackPic = MyGlobal.MapBackPic;
		}
		
		//清除预存资源
		Resources.UnloadUnusedAssets();

		//让地图归位
		MapBackObj.transform.localPosition = new Vector3(0,0,0);


		
		
		Prefabs = NGUITools.AddChild( this.gameObject , Resources.Load<GameObject>("Prefabs/"+name) );
		Prefabs.name = name;
		//设置地图放大倍数
		Prefabs.transform.localScale = new Vector3(1.3f,1.3f,1);
		
		// The prefab's first child holds the room buttons, whose names are matched against
		// RoomShort here and against the name given to UpdateSelfRoom.
		GameObject obj = Prefabs.transform.GetChild(0).gameObject;
		for(int i = 0 ; i < obj.transform.childCount;i++){
			UIEventListener.Get(obj.transform.GetChild(i).gameObject).onClick = DoClick;
			
			if(RoomShort == obj.transform.GetChild(i).gameObject.name){
				MoveTransfrom(obj.transform.GetChild(i).gameObject);
			}
		}
		
		//清除预存资源
		Resources.UnloadUnusedAssets();
	}
	
	
	private void MoveTransfrom(GameObject btn){
		//如果调正方向和现在一致就什么都不做
		if(btn == NowBtn){
			return;
		}
		
		//获取按钮的位置
		Vector3 btnPos = btn.transform.localPosition;
		//调正地图的位置
		Prefabs.transform.localPosition = -btnPos * 1.3f;
		
		//修改按钮显示图片
		btn.GetComponent<UISprite>().spriteName = "room_self";
		btn.GetComponent<UIButton>().normalSprite = "room_self";
		
		//还原原来按钮图片
		if(NowBtn){
			NowBtn.GetComponent<UISprite>().spriteName = "room_dir";
			NowBtn.GetComponent<UIButton>().normalSprite = "room_dir";
		}
		
		//保存按钮
		NowBtn = btn;
		
		MoveMapBack(btn.transform.localPosition.x,btn.transform.localPosition.y);
	}
	
	public void InitMapBack(){
		MapBackObj.transform.localPosition = new Vector3(0,0,0);
	}	
	
	//移动地图背景
	private void MoveMapBack(float x,float y){
		// The background moves opposite to the walk and is clamped to ±180 on x and ±255 on y; for
		// example, Dir 1 at x -175 gives -185, which is clamped to -180.
		float x_ = MapBackObj.transform.localPosition.x;
		float y_ = MapBackObj.transform.localPosition.y;
		
		if(Dir == 1 ){
			x_ = MapBackObj.transform.localPosition.x - 10;
		}else if(Dir == 2){
			x_ = MapBackObj.transform.localPosition.x + 10;
		}else if(Dir == 3){
			y_ = MapBackObj.transform.localPosition.y - 10;
		}else if(Dir == 4){
			y_ = MapBackObj.transform.localPosition.y + 10;
		}
	
		if(x_ > 180){
			x_ = 180;
		}else if(x_ < -180){
			x_ = -180;
		}
		if(y_ > 255){
			y_ = 255;
		}else if(y_ < -255){
			y_ = -255;
		}
		
		MapBackObj.transform.localPosition = new Vector3(x_,y_,1);
	}
	
	//按钮点击事件
	private void DoClick(GameObject btn){
		//判断按钮的位置和中显示方块的位置
		if(btn == NowBtn){
			Net.Send("look");
			return;
		}
		//没有标记的方块就不能判断方向
		if(!NowBtn){
			return;
		}
		
		Vector3 Now = NowBtn.transform.localPosition;
		Vector3 Next = btn.transform.localPosition;
		
		// x is tested before y, so a diagonal neighbour counts as east or west, and a gap within
		// 100 on x and 90 on y sends nothing. Example: going from (0,0) to (150,120) sends "go
		// east".
		float x = Next.x - Now.x;
		float y = Next.y - Now.y;
		if( x > 100){
			Net.Send("go east");
			Dir = 1;
		}else if( x < -100){
			Net.Send("go west");
			Dir = 2;
		}else if( y > 90){
			Net.Send("go north");
			Dir = 3;
		}else if( y < -90){
			Net.Send("go south");
			Dir = 4;
		}
	}
	
	//移动玩家自身
	public void UpdateSelfRoom(string name){
		//找到地图名称
		GameObject mapObj = Prefabs.transform.GetChild(0).gameObject;
		Transform btn = mapObj.transform.FindChild(name);
		if(btn){
			MoveTransfrom(btn.gameObject);
		}
		
	}
}
