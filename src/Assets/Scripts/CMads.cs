/*
 * Wraps calls into the current Android activity through the Java bridge. Each call runs only on
 * Android and does nothing elsewhere. init must run first, which CGameMain.Awake does, because
 * every other method uses the activity it stores.
 */
using UnityEngine;

public class CMads {
	
	static AndroidJavaObject activity;
	// Use this for initialization

	public static void init () {
		if (Application.platform == RuntimePlatform.Android){
			AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			// The activity is stored statically and shared by every call.
			activity = player.GetStatic<AndroidJavaObject>("currentActivity");
		}

	}
	
	public static void loadBan(){
		if (Application.platform == RuntimePlatform.Android){
			activity.Call("initBanner");
		}
	}
	
	public static void closeBan(){
		if (Application.platform == RuntimePlatform.Android){
			activity.Call("closeBanner");
		}
	}
	
	public static void loadAds(){
		if (Application.platform == RuntimePlatform.Android){
			activity.Call("initads");
		}
	}
	
	public static void closeAds(){
		if (Application.platform == RuntimePlatform.Android){
			activity.Call("closeads");
		}
	}
	
	public static void deleteAct(){
		if (Application.platform == RuntimePlatform.Android){
			activity.Call("ddss");
		}
	}
}
