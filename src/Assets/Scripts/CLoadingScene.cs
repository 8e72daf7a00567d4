/*
 * Drives a loading bar by scaling its x while the mode's scene loads in the background, holding
 * back scene activation until the bar is nearly full.
 */
using UnityEngine;
using System.Collections;

public class CLoadingScene : MonoBehaviour {
	float t;
	int t_mode;
	AsyncOperation op;
	float sc = 0.08f, scmax = 0.08f;
	float sp = 0.002f;

	
	void Start () {
		CGameMain.Instance.soundstop ();
		sp = Random.Range (0.002f, 0.006f);
		t_mode = CGameMain.Instance.GameMode;
		StartCoroutine (Loaded());
	}
	
	IEnumerator Loaded(){
		
		CMads.closeAds ();
		CMads.loadAds ();
		
		op = Application.LoadLevelAsync ("ModeScene_" + t_mode);
		op.allowSceneActivation = false;
		// With activation held, the async progress stops at 0.9, so the 3.5 second wait sets a
		// minimum display time before the target is raised to 1.
		yield return new WaitForSeconds(3.5f);
		scmax = 1f;
		yield return op;
	}

	void Update () {
		// Progress feeds the target only while the target is at most 0.9, so once it is set to 1
		// it stays there.
		if (op != null && scmax <= 0.9f){
			scmax = op.progress;
		}
		t += Time.deltaTime;
		transform.localScale = new Vector3 (sc, 1f, 1f);
		// The lerp factor grows with elapsed t, so sc keeps closing on scmax, and at 0.98 the
		// scene is allowed to activate.
		sc = Mathf.Lerp(sc, scmax, t * sp);
		if (sc >= 0.98f){
			op.allowSceneActivation = true;
		}
	}
}
