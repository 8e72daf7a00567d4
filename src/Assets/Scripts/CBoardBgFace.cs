/*
 * Shows the sprite whose index in the array equals the current game mode, once at start.
 */
using UnityEngine;

public class CBoardBgFace : MonoBehaviour 
{
	public Sprite[] sprites;
	private SpriteRenderer sp;

	// Use this for initialization
	void Start ()
	{
		sp = GetComponent<SpriteRenderer>();
		sp.sprite = sprites[CGameMain.Instance.GameMode];
	}
}
