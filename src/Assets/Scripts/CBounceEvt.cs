/*
 * Fills the bonus panel texts with remaining lives, magnifiers and time helps, each worth 100
 * points. SetTimeText fills the fourth text.
 */
using UnityEngine;

public class CBounceEvt : MonoBehaviour 
{
	public Transform[] txtobj;

	// Use this for initialization
	void Start ()
	{
		txtobj[0].guiText.text = "" + CGameMain.Instance.PlayerLife*100;
		txtobj[1].guiText.text = "" + CGameMain.Instance.HelpGlass*100;
		txtobj[2].guiText.text = "" + CGameMain.Instance.HelpTime*100;
	}

	public void SetTimeText(int tt)
	{
		txtobj[3].guiText.text = "" + tt;
	}
}
