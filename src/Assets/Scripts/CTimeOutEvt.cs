/*
 * Slides an image in from a random screen edge to the centre, waits three seconds, then loads the
 * over scene. Start stops sound through the CExitBtn on the object tagged Player. SetDir picks the
 * edge and places the image there; without it, dir 0 rises from the current position.
 */
using UnityEngine;

public class CTimeOutEvt : MonoBehaviour {
	int dir, thisstate;
	float Interval;

	// Use this for initialization
	void Start () {
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		player.GetComponent<CExitBtn>().Stopsound();
	}

	// Update is called once per frame
	void Update () {
		switch (thisstate){
			case 0:
				Move();
				break;
			case 1:
				if ((Interval += Time.deltaTime) > 3.0f){
					Interval = 0;
					thisstate = 2;
					// State 2 has no case, so the load starts only once.
					Application.LoadLevelAsync ("OverScene");
				}
				break;
		}
	}
	
	//把时间动态图片从屏幕出边界移除
	void Move(){
		// Each direction moves toward the centre from the edge SetDir chose, at 8 units per
		// second: 0 rises from the bottom, 1 falls from the top, 2 moves left from the right and 3
		// moves right from the left. Crossing 0 on the moving axis ends the slide.
		switch (dir) {
			case 0:
				transform.Translate(Vector3.up * Time.deltaTime * 8);
				if (transform.position.y >= 0f){
					thisstate = 1;
				}
				break;
			case 1:
				transform.Translate(Vector3.down * Time.deltaTime * 8);
				if (transform.position.y <= 0f){
					thisstate = 1;
				}
				break;
			case 2:
				transform.Translate(Vector3.left * Time.deltaTime * 8);
				if (transform.position.x <= 0f){
					thisstate = 1;
				}
				break;
			case 3:
				transform.Translate(Vector3.right * Time.deltaTime * 8);
				if (transform.position.x >= 0f){
					thisstate = 1;
				}
				break;
		}
	}
	
	//随机出时间动态图片出现的方位坐标
	public void SetDir(){
		// Integer Range excludes 4, giving 0 to 3, and the bottom-left and top-right world corners
		// from CGameMain supply the start edges.
		dir = Random.Range (0,4);
		switch (dir) {
			case 0:
				transform.position = new Vector3(0f, CGameMain.Instance.GetScreenLpt().y,0f);
				break;
			case 1:
				transform.position = new Vector3(0f, CGameMain.Instance.GetScreenRpt().y,0f);
				break;
			case 2:
				transform.position = new Vector3(CGameMain.Instance.GetScreenRpt().x, 0f,0f);
				break;
			case 3:
				transform.position = new Vector3(CGameMain.Instance.GetScreenLpt().x, 0f,0f);
				break;
		}
	}
}
