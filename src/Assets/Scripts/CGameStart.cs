/*
 * After a 1.5 second pause, reads a stored, URL-escaped player name. It loads the menu scene if a
 * name exists or the UI scene if not, and copies the name into CGameMain.
 */
using UnityEngine;
using System.Collections;

public class CGameStart : MonoBehaviour {
	
	string username = string.Empty;
	
	void Start(){
		StartCoroutine(Loaded ());
	}
	
	IEnumerator Loaded(){
		yield return new WaitForSeconds (1.5f);
		username = PlayerPrefs.GetString("UGISPOTNAME01");		
		username = WWW.UnEscapeURL(username);
		string tscene = "MenuScene";
		if (username == string.Empty){
			tscene = "UIScene";
		}else
			CGameMain.Instance.PlayerName = username;
		Application.LoadLevel (tscene);
	}
}
