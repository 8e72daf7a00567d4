using UnityEngine;

/// <summary>
/// Empty component with no behaviour of its own.
/// </summary>
public class CShardObj : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
}
