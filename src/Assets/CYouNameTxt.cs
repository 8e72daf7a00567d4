/*
 * Shows the player name at a size scaled by InitGUI, then destroys its parent after one second.
 */
using UnityEngine;

public class CYouNameTxt : MonoBehaviour {

	// Use this for initialization
	void Start () {
        gameObject.guiText.fontSize = (int)(CGameMain.Instance.InitGUI() * 40);
        gameObject.guiText.text     = CGameMain.Instance.PlayerName;
        Destroy(transform.parent.gameObject, 1.0f);
	}
}
