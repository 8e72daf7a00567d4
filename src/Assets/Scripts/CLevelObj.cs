/*
 * Shows the current level as three digit sprites, where the sprite index equals the digit value.
 * The display drops to the origin, holds for one second, then rises and destroys itself once above
 * y 10.
 */
using UnityEngine;

public class CLevelObj : MonoBehaviour {
	public string resourceName;
	int thisstate;
	float Interval;
	Sprite[] sprites;
	int gewei, shiwei, baiwei;
	SpriteRenderer spgw, spsw, spbw;

	// Use this for initialization
	void Start () {
		spgw = transform.FindChild ("Num0").GetComponent<SpriteRenderer> ();
		spsw = transform.FindChild ("Num1").GetComponent<SpriteRenderer> ();
		spbw = transform.FindChild ("Num2").GetComponent<SpriteRenderer> ();
		sprites  = Resources.LoadAll<Sprite> (resourceName);
		Init (CGameMain.Instance.Level);
		spgw.sprite = sprites [gewei];
		spsw.sprite = sprites [shiwei];
		spbw.sprite = sprites [baiwei];
	}
	
	void Init(int temp){
		// Level 257 gives units 7, tens 5 and hundreds 2.
		gewei  = temp%10;
		shiwei = (temp%100)/10;
		baiwei = temp/100;
	}

	// Update is called once per frame
	void Update () {
		switch (thisstate){
			case 0:
				transform.Translate(Vector3.down * Time.deltaTime * 8);
				Vector3 pt = transform.position;
				if (pt.y <= 0f){
					// Snapping to the origin removes any overshoot from the last frame's step
					// before the hold starts.
					transform.position = Vector3.zero;
					thisstate = 1;
				}
				break;
			case 1:
				if ((Interval += Time.deltaTime) > 1.0f){
					Interval = 0;
					thisstate = 2;
				}
				break;
			case 2:
				transform.Translate(Vector3.up * Time.deltaTime * 12);
				if (transform.position.y > 10f){
					Destroy(gameObject);
					// State 3 has no case, so after Destroy is requested the object does nothing
					// more.
					thisstate = 3;
				}
				break;
		}
	}
}
