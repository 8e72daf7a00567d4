/*
 * A click resets the game data and loads the named scene, and clicked blocks repeat clicks.
 */
using UnityEngine;

public class CReturnBtnEvt : MonoBehaviour {
	
	public string Scenename;
	bool clicked;
	
	// Use this for initialization
	void Start () {
	}
	
	void OnMouseDown() {
		if (!clicked){
			CGameMain.Instance.ReData ();
			clicked = true;
			Application.LoadLevel (Scenename);
		}
	}
}
