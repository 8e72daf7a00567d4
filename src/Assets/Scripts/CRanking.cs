/*
 * Shows a leaderboard for the current game mode on the child text lines. Start writes a waiting
 * text, asks the mode's board object to read new scores and, after 4.5 seconds, copies its list.
 * An empty list counts as failure: it shows an error, and a click retries. On success the list can
 * be dragged sideways, by touch on Android or by mouse elsewhere, with the background following,
 * and both are clamped to fixed ranges.
 */
using UnityEngine;
using System.Collections;

public class CRanking : MonoBehaviour {
	public Transform[] info;
	GameObject board;
	Transform movebg;
	bool tapmove;
	bool fail;
	
	int modeid;
	float dx, dir;
	Highscore[] _HiList;
	
	// Use this for initialization
	void Start () {
		movebg = GameObject.Find ("Rankbg").transform;
		StartCoroutine (InitListText());
		_HiList = new Highscore[0];
		modeid = CGameMain.Instance.GameMode;
		switch (modeid){
		case 0:
			board = GameObject.Find ("BoradObj0");
			board.GetComponent<CBroad>().ReadnewScore();
			GetList ();
			break;
		case 1:
			board = GameObject.Find ("BoradObj1");
			board.GetComponent<CBroad1>().ReadnewScore();
			GetList ();
			break;
		case 2:
			board = GameObject.Find ("BoradObj2");
			board.GetComponent<CBroad2>().ReadnewScore();
			GetList ();
			break;
		case 3:
			board = GameObject.Find ("BoradObj3");
			board.GetComponent<CBroad3>().ReadnewScore();
			GetList ();
			break;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (tapmove){
			if (Application.platform == RuntimePlatform.Android){
				MoveScreen();
			}else{
				TapMoveScreen();
			}
		}
	}
	
	//检查范围
	void CheckFrame(){
		// Camera x is kept within [-2.7, 0] and the background within [-1, 1], and y and z are
		// reset to 0.
		float tx = Mathf.Clamp (transform.position.x, -2.7f, 0);
		transform.position = new Vector3 (tx, 0, 0);
		float tbgx = Mathf.Clamp (movebg.position.x, -1f, 1.0f);
		movebg.position = new Vector3 (tbgx, 0, 0);
	}
	
	//移动摄像机
	void MoveScreen(){
		if (Input.touchCount <= 0){
			return;
		}
		if (Input.touchCount == 1 && Input.touches[0].phase == TouchPhase.Moved){
			// Example touch drag: 50 pixels at 0.02 seconds moves 50*0.02*0.4 = 0.4 units, and the
			// background moves 2.5 times as far, 1.0.
			dx = Input.touches[0].deltaPosition.x * Time.deltaTime * 0.4f;
			transform.Translate (dx, 0, 0);
			movebg.Translate (dx * 2.5f, 0, 0);
			CheckFrame();
		}
	}
	
	//鼠标事件移动摄像机
	void TapMoveScreen(){
		if (Input.GetMouseButton (0)){
			dir = Input.GetAxis("Mouse X");
			if (dir != 0){
				// The mouse path scales by 5, and the background follows at 0.7 of the step
				// instead of 2.5.
				dx = dir * Time.deltaTime * 5;
				transform.Translate (dx, 0, 0);
				movebg.Translate (dx * 0.7f, 0, 0);
			}
			CheckFrame();
		}
	}
	
	IEnumerator InitListText(){
		for (int i = 0; i < transform.childCount; i++ ){
			transform.GetChild (i).guiText.text = (i+1) + ".服务器连接中/please wait a moment...";
			// Font size scales with width: 30 at the 800-pixel reference, 48 at 1280.
			transform.GetChild (i).guiText.fontSize = (int)(CGameMain.Instance.InitGUI ()*30f);
		}
		yield return new WaitForSeconds (0.5f);
	}
	
	//获取数据
	void GetList(){
		StartCoroutine (ReLoadList ());
	}
	
	IEnumerator ReLoadList(){
		// The board's list is read once after this fixed delay, and whatever it holds at that
		// moment is shown.
		yield return new WaitForSeconds (4.5f);	
		switch (modeid){
		case 0:
			_HiList = board.GetComponent<CBroad>().HiList;
			break;
		case 1:
			_HiList = board.GetComponent<CBroad1>().HiList;
			break;
		case 2:
			_HiList = board.GetComponent<CBroad2>().HiList;
			break;
		case 3:
			_HiList = board.GetComponent<CBroad3>().HiList;
			break;
		}
		
		// With an empty list, every line shows the failure text, fail enables the retry in
		// OnMouseDown and info[1] is spawned; otherwise info[0] is spawned and dragging is
		// enabled.
		if (_HiList.Length == 0 ){
			for (int i = 0; i < transform.childCount; i++ ){
				transform.GetChild (i).guiText.text = (i+1) + ".网络连接失败/Link to server failed...";
			}
			fail = true;
			Instantiate(info[1]);
		}else{
			Instantiate(info[0]);
			tapmove = true;
			for (int i = 0; i < transform.childCount; i++ ){
				transform.GetChild (i).guiText.text = (i+1) + ".";
				// Lines past the end of the list keep only their rank number, and filled lines add
				// name, score and the entry's data field.
				if (_HiList.Length > i){
					transform.GetChild(i).guiText.text += _HiList[i].username + "::" + _HiList[i].score + "--" + _HiList[i].data;
				}
			}
		}
	}
	
	/// <summary>
	/// Retries only after a failure; clearing fail keeps later clicks from starting more reloads
	/// before the next result.
	/// </summary>
	void OnMouseDown(){
		if (fail){
			StartCoroutine (InitListText());
			switch (modeid){
			case 0:
				board.GetComponent<CBroad>().ReadnewScore();
				GetList ();
				break;
			case 1:
				board.GetComponent<CBroad1>().ReadnewScore();
				GetList ();
				break;
			case 2:
				board.GetComponent<CBroad2>().ReadnewScore();
				GetList ();
				break;
			case 3:
				board.GetComponent<CBroad3>().ReadnewScore();
				GetList ();
				break;
			}
			fail = false;
		}
	}

}
