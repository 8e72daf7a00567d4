/*
 * Pauses the game behind a confirmation window when the object is clicked. The click freezes time
 * and stops the shared music, and the window then offers to quit the application or to resume. On
 * start it restarts the music, takes the GUI scale from CGameMain and reloads the banner.
 */
using UnityEngine;
using System.Collections;

public class CGameExit : MonoBehaviour {
	public Texture[] guipic;
	float sc;
	bool clicked;
	/// <summary>
	/// Screen size is read once, when the component is created, and the window is centred from
	/// these values.
	/// </summary>
	int pos = Screen.width;
	int posy = Screen.height;
	
	// Use this for initialization
	void Start () {
		CGameMain.Instance.playsound ();
		sc = CGameMain.Instance.InitGUI ();
		StartCoroutine (Loaded());
	}
	
	IEnumerator Loaded(){
		
		CMads.closeBan ();
		CMads.loadBan ();
		
		yield return new WaitForSeconds (0.5f);
		
	}
	
	void OnGUI(){
		if (clicked){
			// Example at scale 1 on an 800x480 screen: the 384x256 window is placed at (208, 112).
			GUI.Window(0, new Rect((pos - 384*sc)*0.5f, (posy - 256*sc)*0.5f, 
								   384*sc, 256*sc), MyWindow, guipic[0]);
		}
	}
	
	//处理窗口内的gui
	void MyWindow(int windowID) {
		//退出按钮
		if(GUI.Button(new Rect(32*sc,120*sc,128*sc, 64*sc),string.Empty)){
			CMads.deleteAct();
			Application.Quit();
		}
		//继续按钮
		if (GUI.Button (new Rect(224*sc, 120*sc, 128*sc, 64*sc), string.Empty)){
			// Setting timeScale back to 1 undoes the freeze from OnMouseDown, and clearing clicked
			// hides the window on the next OnGUI.
			Time.timeScale = 1.0f;
			clicked = false;
			CGameMain.Instance.playsound ();
		}
		GUI.DrawTexture (new Rect(72*sc, 128*sc, 48*sc, 48*sc), guipic[1]);
		GUI.DrawTexture (new Rect(264*sc, 128*sc, 48*sc, 48*sc), guipic[2]);
	}
	
	void OnMouseDown(){
		if (!clicked){
			Time.timeScale = 0.0f;
			clicked = true;
			CGameMain.Instance.soundstop ();
		}
	}
}
