/*
 * Waits a delay, then fades this object's material to zero alpha and destroys it.
 */
using UnityEngine;
using System.Collections;

public class CColorAlphaCtrl : MonoBehaviour 
{
	public float Alphatime;
	private SpriteRenderer spriteRenderer;
	private Color start;
	private Color end;
	private float t=0;
	
	private bool NeedHide;
	
	// Use this for initialization
	void Start ()
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
		start = spriteRenderer.color;
		end = new Color(start.r, start.g, start.b,0);
		
		StartCoroutine(SetTrue());
		
	}

	IEnumerator SetTrue()
	{
		// A zero Alphatime means a random delay between 15.1 and 25.5 seconds.
		if(Alphatime == 0)
		{
			Alphatime = Random.Range(15.1f,25.5f);
		}
		
		yield return new WaitForSeconds(Alphatime);
		
		NeedHide = true;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(NeedHide)
		{
			t+= Time.deltaTime;
			// Lerp clamps t*0.5 at 1, so alpha reaches zero two seconds after fading starts, which
			// triggers the destroy.
			renderer.material.color = Color.Lerp(start, end, t*0.5f);
			
			if(renderer.material.color.a <=0)
			{
				Destroy( gameObject );
			}
		}
	}
}
