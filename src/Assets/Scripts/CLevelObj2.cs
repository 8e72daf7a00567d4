/*
 * Displays a four-digit number with sprites, one child renderer per place, and starts at 1. Init
 * can be called again to show a new value.
 */
using UnityEngine;

public class CLevelObj2 : MonoBehaviour {
	public string resourceName;
	Sprite[] sprites;
	int gewei, shiwei, baiwei, qianwei;
	SpriteRenderer spgw, spsw, spbw, spqw;

	// Use this for initialization
	void Start () {
		spgw = transform.FindChild ("Num0").GetComponent<SpriteRenderer> ();
		spsw = transform.FindChild ("Num1").GetComponent<SpriteRenderer> ();
		spbw = transform.FindChild ("Num2").GetComponent<SpriteRenderer> ();
		spqw = transform.FindChild ("Num3").GetComponent<SpriteRenderer> ();
		sprites  = Resources.LoadAll<Sprite> (resourceName);
		Init (1);
	}
	
	public void Init(int temp){
		// For 4072 this gives units 2, tens 7, hundreds 0 and thousands 4. Init needs Start to
		// have found the renderers and loaded the sprites first.
		gewei  = temp%10;
		shiwei = (temp%100)/10;
		baiwei = (temp%1000)/100;
		qianwei = temp/1000;
		spgw.sprite = sprites [gewei];
		spsw.sprite = sprites [shiwei];
		spbw.sprite = sprites [baiwei];
		spqw.sprite = sprites [qianwei];
	}
}
