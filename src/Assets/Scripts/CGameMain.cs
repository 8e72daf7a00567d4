/*
 * Holds game-wide state as one persistent object. Awake publishes it through the static Instance,
 * keeps it across scene loads and initialises the ad bridge, so other scripts that read Instance
 * rely on Awake having run. It stores mode, score, level and helper counts, supplies the GUI scale
 * and the screen corner points, and drives the attached audio source.
 */
using UnityEngine;

public class CGameMain : MonoBehaviour {
	
	public static CGameMain	Instance;//商业类 ，大部份方法和变量需要通过这个静态全局变量获得
	
	public int GameMode, Score, Level;
	
	public int PlayerLife = 5;
	public int HelpGlass  = 3;
	public int HelpTime = 2;
	public string PlayerName = string.Empty;

	float  m_fScaleWidth;
	float  m_fScreenWidth = 800;

	void Awake(){//加载商业管理器
		Instance   = this;
		DontDestroyOnLoad(this);
		CMads.init ();
	}

	// Use this for initialization
	void Start () {
		Screen.sleepTimeout = 	SleepTimeout.NeverSleep;
		Screen.orientation  = ScreenOrientation.LandscapeLeft;
		// Scale is screen width over an 800-pixel reference, so a 1280-wide screen gives 1.6. GUI
		// rects elsewhere multiply their design sizes by it, and it stays 0 until Start runs.
		m_fScaleWidth = Screen.width / m_fScreenWidth;
	}

	//这是可以确保界面能适配到各种距离下
	public float InitGUI(){
		return m_fScaleWidth;
	}
	
	//获取屏幕左下点
	public Vector3 GetScreenLpt(){
		// The camera's local y is used as the depth, so the world point lies that far in front of
		// the camera.
		return Camera.main.ScreenToWorldPoint(new Vector3(0,0,Camera.main.transform.localPosition.y));
	}
	
	//获取屏幕右上点
	public Vector3 GetScreenRpt(){
		return Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,Screen.height,Camera.main.transform.localPosition.y));
	}
	
	//清空游戏数据
	public void ReData(){
		// Restores the same starting values as the field initialisers, and PlayerName is kept.
		GameMode = 0;
		PlayerLife = 5;
		HelpGlass  = 3;
		HelpTime   = 2;
		Score      = 0;
		Level      = 0;
	}
	
	public void playsound(){
		audio.Play();
		audio.loop = true;
	}
	
	public void soundstop(){
		audio.Stop();
	}
}
