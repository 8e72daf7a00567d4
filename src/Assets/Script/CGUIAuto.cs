/*
 * Sets this GUIText's font size to 30 times CGameMain's InitGUI factor, truncated.
 */
using UnityEngine;

public class CGUIAuto : MonoBehaviour 
{
	void Start() 
	{
		gameObject.guiText.fontSize = (int)(CGameMain.Instance.InitGUI()*30f);
	}
}
