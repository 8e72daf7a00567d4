/*
 * Shows a name entry field and, on the first click on this object, saves the name and loads the
 * menu scene.
 */
using UnityEngine;

public class CUIOKEvt : MonoBehaviour {

    public GUISkin myfont;
    private bool clicked;

    private string youname = string.Empty;
    private int    pos    = Screen.width;
    private float  sc;

	// Use this for initialization
	void Start () {
        pos = Screen.width;
        // Layout scales from an 800 pixel wide reference: at a width of 1600, sc is 2, giving a
        // 512 wide field at x = 544 with 64 point text.
        sc  = Screen.width / 800f;
	}

    void OnGUI()
    {
        GUI.skin               = myfont;
        GUI.skin.textField.fontSize = (int)(32 * sc);
        youname = GUI.TextField(new Rect((pos - 256f * sc)*0.5f, 90f * sc, 256f * sc, 50f * sc), youname, 10);
    }

    void OnMouseDown()
    {
        if (!clicked)
        {
            if (youname == string.Empty)
            {
                // An empty entry gets a fixed prefix plus a number from 0 to 9999.
                youname = "玩家" + Random.Range(0, 10000);
            }
            CGameMain.Instance.PlayerName = youname;
            // CGameMain keeps the raw name; only the saved preference is URL-escaped.
            youname = WWW.EscapeURL(youname);
            PlayerPrefs.SetString("UGISPOTNAME01", youname);
            clicked = true;
            Application.LoadLevel("MenuScene");
        }
    }
}
