/*
 * Shows one decimal digit of a counter from CGameMain on a sprite renderer. Id picks lives, help
 * time or help glass, and FirstNum selects the units digit instead of the tens digit.
 */
using UnityEngine;

public class CGameNumEvt : MonoBehaviour {

	public bool FirstNum;
	public string resourceName;
	public int Id;
	
	Sprite[] sprites;
	// Use this for initialization
	void Start () {
		switch (Id){
		case 0:
			UpdateNum(CGameMain.Instance.PlayerLife);
			break;
		case 1:
			UpdateNum(CGameMain.Instance.HelpTime);
			break;
		case 2:
			UpdateNum(CGameMain.Instance.HelpGlass);
			break;
		}
	}
	
	public void UpdateNum(int tNum){
		// Only the last two digits count: 123 becomes 23, which gives units 3 and tens 2, while -5
		// gives units -5 and the method returns early.
		tNum %= 100;
		int gw , sw;
		gw = tNum % 10;
		sw = tNum / 10;
		if (gw < 0){
			return ;
		}
		if (resourceName != string.Empty){
			sprites = Resources.LoadAll<Sprite> (resourceName);
			// The tens index is capped at the last sprite, and the sprite sheet is reloaded on
			// every call.
			if (sw >= sprites.Length){
				sw = sprites.Length - 1;
			}
			if (FirstNum){
				renderer.GetComponent<SpriteRenderer>().sprite = sprites [gw];
			}else{
				renderer.GetComponent<SpriteRenderer>().sprite = sprites [sw];
			}
		}
	}
}
