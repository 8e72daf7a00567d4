using UnityEngine;

/// <summary>
/// Grows the object from zero scale at 0.4 per second to 1.2, which takes about three seconds. It
/// then waits three more seconds and loads the over scene.
/// </summary>
public class COvertextEvt : MonoBehaviour {
	int thisstate;
	float Interval;
	float sc;

	// Use this for initialization
	void Start () {
		Interval = 0.4f;
	}

	// Update is called once per frame
	void Update () {
		switch (thisstate){
			case 0:
				transform.localScale = new Vector3(sc, sc, 1);
				if ((sc += Interval * Time.deltaTime) >= 1.2f){
					Interval = 0;
					thisstate = 1;
				}
				break;
			case 1:
				if ((Interval += Time.deltaTime) > 3f){
					Interval = 0;
					thisstate = 2;
					// State 2 has no case, so the load starts only once.
					Application.LoadLevelAsync ("OverScene");
				}
				break;
		}
	}
}
