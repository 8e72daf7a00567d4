/*
 * Shows an in-game pause button whose press opens a window to leave for the menu with reset data,
 * or to resume. Resuming tells the mode's controller, found by name at start, to continue and then
 * destroys this object. Modes 0 and 1 share one controller.
 */
using UnityEngine;

public class CMainMenu : MonoBehaviour {
	
	public Texture[] guipic;
	int modeid;
	float sc;
	bool ShowWin;
	GameObject modectrl;
	int pos = Screen.width;
	int posy = Screen.height;
	
	// Use this for initialization
	void Start () {
		modeid = CGameMain.Instance.GameMode;
		switch (modeid){
		case 0:
		case 1:
			modectrl = GameObject.Find ("Mode0Ctrl");
			break;
		case 2:
			modectrl = GameObject.Find ("Mode2Ctrl");
			break;
		case 3:
			modectrl = GameObject.Find ("Mode3Ctrl");
			break;
		}
		sc = CGameMain.Instance.InitGUI ();
	}
	
	void OnGUI(){
		if (!ShowWin){
			// Centred at scale sc: at scale 1 on 800x480, the 256x128 button is placed at (272,
			// 176).
			if (GUI.Button(new Rect((pos - 256*sc)*0.5f, (posy - 128*sc)*0.5f, 256*sc,128*sc), guipic[0])){
				ShowWin = true;
			}
		}else{
			GUI.Window(0, new Rect((pos - 300*sc)*0.5f, (posy - 120*sc)*0.5f, 300*sc, 120*sc), MyWindow, guipic[1]);
		}
	}
	
	void MyWindow(int windowID) {
		//退出游戏按钮
		if (GUI.Button(new Rect(20*sc,60*sc,100*sc, 40*sc),guipic[2])){
			// Game data is reset and timeScale restored before the menu loads.
			CGameMain.Instance.ReData();
			Time.timeScale = 1;
			Application.LoadLevel("MenuScene");
		}
		//继续游戏按钮
		if(GUI.Button(new Rect(180*sc,60*sc,100*sc, 40*sc),guipic[3])){
			// A mode outside 0 to 3 skips the controller call but still closes the window.
			switch (modeid){
			case 0:
			case 1:
				modectrl.GetComponent<CContrllMode0>().SetState(2);
				break;
			case 2:
				modectrl.GetComponent<CContrllMode2>().SetOldstate();
				break;
			case 3:
				modectrl.GetComponent<CContrllMode3>().SetState(2);
				break;
			}
			ShowWin = false;
			Time.timeScale = 1;
			Destroy (this.gameObject);
		}
	}

}
