/*
 * Destroys its own GameObject after the public delay time when DeleteObj runs.
 */
using UnityEngine;

public class CDeleteObj : MonoBehaviour 
{
    public float time = 0f;

	void Start () {
	
	}
	
    void DeleteObj()
    {
        Destroy(this.gameObject, time);
    }
}
