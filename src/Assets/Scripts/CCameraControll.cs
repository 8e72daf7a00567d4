/*
 * Fixes this camera's aspect ratio at 1.6, width to height, on wake.
 */
using UnityEngine;

public class CCameraControll : MonoBehaviour 
{
	void Awake()
	{
		camera.aspect = 1.6f;
	}
}
