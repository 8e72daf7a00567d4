/*
 * Flips a puzzle piece by shrinking its x scale to zero, swapping the sprite and growing it back.
 * SetState starts a flip: state 1 flips to the random index Rnd, 3 flips to index 0, 2 only grows
 * back, and 0 idles.
 */
using UnityEngine;

public class CPartobjEvt : MonoBehaviour {

	public Sprite[] sprites;//拼图序列
	public float Scmax = 1.0f;//图片X轴尺寸
	
	SpriteRenderer sp;//拼图先关渲染器
	int thisstate;//当前状态
	float sc = 1;//当前状态值
	int Rnd;//随机块拼图随机数
	
	// Use this for initialization
	void Start () {
		sc = Scmax;
		sp = renderer.GetComponent<SpriteRenderer> ();
		// Integer Random.Range excludes its maximum, so Rnd runs from 1 to Length-1 and is never
		// 0.
		Rnd = Random.Range (1, sprites.Length);
	}

	// Update is called once per frame
	void Update () {
		switch (thisstate){
			case 0:
				break;
			case 1:
				FlipHalfFront(Rnd);
				break;
			case 2:
				FlipFullFront();
				break;
			case 3:
				FlipHalfFront(0);
				break;
		}
	}
	
	//翻转一半 , 传入 top，底图的索引
	void FlipHalfFront(int temp){
		transform.localScale = new Vector3 (sc, Scmax, 1);
		// At 3.5 per second, a scale of 1 reaches zero in about 0.29 seconds, and the grow-back
		// takes the same.
		if ((sc -= 3.5f*Time.deltaTime) <= 0.01f){
			sc = 0;
			sp.sprite = sprites [temp];
			// Switching to state 2 chains the grow-back half of the flip without another call.
			thisstate = 2;
		}
	}
	
	//正常显示
	void FlipFullFront(){
		transform.localScale = new Vector3 (sc, Scmax, 1);
		if ((sc += 3.5f*Time.deltaTime) >= Scmax){
			sc = Scmax;
			transform.localScale = new Vector3 (sc, Scmax, 1);
			thisstate = 0;
		}
	}
	
	//前序拼图机结束调用
	public void SetState(int tState){
		thisstate = tState;
	}
	
	//下一个拼图起始调用
	public void SetImage(int temp){
		sp.sprite = sprites [temp];
	}
	
	//随机块设置值
	public void SetRnd(){
		Rnd = Random.Range (1, sprites.Length);
	}
	
	public void SetRnd(int temp){
		Rnd = temp;
	}
	
	//随机块取得当前值
	public int GetRnd(){
		return Rnd;
	}
	
	//初始化第一个随机块拼图
	public void InitPartImage(int tState){
		Rnd = Random.Range (1, sprites.Length);
		thisstate = tState;
	}
	
	public void InitTarPart(int temp , int tState){
		Rnd = temp;
		thisstate = tState;
	}
}
