/*
 * Menu button: a click while time is running plays a sound and starts the press animation, then
 * after 0.7 seconds loads the configured scene and sets the game mode.
 */
using UnityEngine;
using System.Collections;

public class CMenuBtnEvt : MonoBehaviour {
	
	public string t_Scene;
	public int t_Mode;
	public AudioClip m_audio;
	
	Animator m_Anim;
	bool clicked;

	// Use this for initialization
	void Start () {
		m_Anim = GetComponent<Animator> ();
	}

	void OnMouseDown() {
		// clicked blocks repeat clicks during the delay, and a timeScale of zero blocks clicks
		// while paused.
		if ((Time.timeScale > 0) && !clicked){
			AudioSource.PlayClipAtPoint (m_audio, Vector3.zero);
			m_Anim.SetBool ("Clicked", true);
			StartCoroutine (LoadScene());
			clicked = true;
		}
	}
	
	IEnumerator LoadScene(){
		
		yield return new WaitForSeconds (0.7f);
		AsyncOperation op = Application.LoadLevelAsync (t_Scene);
		CGameMain.Instance.GameMode = t_Mode;
		yield return op;
	}
}
