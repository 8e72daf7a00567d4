/*
 * Applies the sorting layer name set in the inspector to the renderer at start.
 */
using UnityEngine;

public class CSetObjLayer : MonoBehaviour {
	public string sortingLayerName;//渲染层名 , 在材质图层设置面板能设置渲染层
	
	void Start () {
		renderer.sortingLayerName = sortingLayerName;
	}
}
