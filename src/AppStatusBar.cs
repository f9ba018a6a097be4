using UnityEngine;

public class AppStatusBar : MonoBehaviour
{
    [Tooltip("状态栏是否显示状态及通知")]
    public bool statusBar = false;

    [Tooltip("状态栏样式")]
    public AndroidStatusBar.States states = AndroidStatusBar.States.Visible;

    void Awake()
    {
#if !UNITY_EDITOR
		if (Application.platform == RuntimePlatform.Android && !IsEmulator())
		{
			Screen.fullScreen = false;
			AndroidStatusBar.dimmed = !statusBar;
		    AndroidStatusBar.statusBarState = states;
		}
#endif
    }

	//檢查是否為模擬器
	public bool IsEmulator()
	{
		AndroidJavaClass build = new AndroidJavaClass("android.os.Build");
		string fingerPrint = build.GetStatic<string>("FINGERPRINT");
		return fingerPrint.Contains("generic");
	}
}
