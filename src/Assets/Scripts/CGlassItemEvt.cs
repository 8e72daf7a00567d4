/*
 * Moves an item through states: it rises until y reaches -2, switches the animator, glides to the
 * target given by Settarpos, then waits half a second and blinks until it is destroyed two seconds
 * after arrival. Without a Settarpos call the target is the origin.
 */
using UnityEngine;

public class CGlassItemEvt : MonoBehaviour {
	int thisstate;
	float Interval;
	Animator m_Anim;
	Vector3 tarpos;

	// Use this for initialization
	void Start () {
		m_Anim = GetComponent<Animator> ();
	}

	// Update is called once per frame
	void Update () {
		switch (thisstate){
			case 0:
				transform.Translate(Vector3.up * Time.deltaTime * 8);
				if (transform.position.y >= -2){
					m_Anim.SetInteger("animstate", 1);
					thisstate = 1;
				}
				break;
			case 1:
				// A Slerp with factor deltaTime*5 eases the item toward the target without
				// reaching it exactly, so the distance check snaps it into place.
				transform.position = Vector3.Slerp(transform.position, tarpos, Time.deltaTime * 5);
				if (CheckMinDist(0.1f, tarpos)){
					transform.position = tarpos;
					thisstate = 2;
					Destroy(gameObject, 2f);
				}
				break;
			case 2:
				if ((Interval += Time.deltaTime)>0.5f){
					thisstate = 3;
					Interval = 0;
				}
				break;
			case 3:
				if ((Interval += Time.deltaTime)>0.15f){
					renderer.enabled = !renderer.enabled;
					Interval = 0;
				}
				break;
		}
	}


	//检查点间距离是否在范围内
	bool CheckMinDist(float Mindist, Vector3 tra){
		bool ret = false;
		// The squared distance is compared, so a limit of 0.1 means about 0.32 units.
		float thisdist = (transform.position - tra).sqrMagnitude;
		if (thisdist <= Mindist){
			ret = true;
		}
		return ret;
	}
	
	public void Settarpos(Vector3 tPos){
		tarpos = tPos;
	}
}
