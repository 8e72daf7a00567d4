/*
 * Turns a left mouse click into a marker placed on two panels. Each frame, InputMouseScreen casts
 * a ray from the clicked world point. A hit on a SpotTag object makes DoDrawCircle clone Circlepos
 * under both ParentR and ParentL at the hit object's local position and scale, while a hit on
 * SpotBgTag only logs the object's name. InputTouchScreen and DoDrawMirrleCircle offer touch input
 * and mirrored placement.
 */
using UnityEngine;

public class CTouchSpotEvt : MonoBehaviour {

	public Transform Circlepos;
	public Transform ParentL;
	public Transform ParentR;
	
	private Vector2 touchpos   = new Vector2();
    private Vector3 mousepos   = new Vector3();
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        InputMouseScreen();
	}

    private void InputMouseScreen()
    {
        if (Input.GetMouseButtonDown(0))
        {
            mousepos        = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            RaycastHit hitinfo;
            // The ray follows the camera's forward direction for at most 20 units and tests only
            // colliders on the SpotLayer layer, selected through a one-bit mask.
            bool hit        = Physics.Raycast(mousepos, Camera.main.transform.TransformDirection(Vector3.forward), out hitinfo, 20f, 1 << LayerMask.NameToLayer("SpotLayer"));
            if (hit)
            {
                if (hitinfo.transform.tag.CompareTo("SpotTag") == 0)
                {
                    DoDrawCircle(hitinfo.transform);
                }
                else if (hitinfo.transform.tag.CompareTo("SpotBgTag") == 0)
                {
                    Debug.Log(hitinfo.transform.gameObject.name);
                }
            }
        }
    }

    private void DoDrawCircle(Transform tObj)
    {
        Vector3 newpos = Vector3.zero;
        for (int i = 0; i < 2; i++)
        {
            // The clone spawns at the origin and is moved after reparenting, so the copied
            // localPosition is relative to each new parent: pass 0 goes to ParentR and pass 1 to
            // ParentL.
            Transform _CircleClone = Instantiate(Circlepos, newpos, Quaternion.identity) as Transform;
            _CircleClone.localScale = tObj.localScale;
            if (i == 1)
            {
                _CircleClone.parent = ParentL;
            }
            else
            {
                _CircleClone.parent        = ParentR;
            }
            _CircleClone.localPosition = tObj.localPosition;
        }
    }

    private void DoDrawMirrleCircle(Transform tObj)
    {
        Vector3 newpos = tObj.position;
        for (int i = 0; i < 2; i++)
        {
            // x is negated on each pass, so for a hit at x = 2 the clones land at -2 and then 2,
            // in world coordinates and with no parent.
            newpos = new Vector3(newpos.x * -1f, newpos.y, newpos.z);
            Transform _CircleClone = Instantiate(Circlepos, newpos, Quaternion.identity) as Transform;
            _CircleClone.localScale = tObj.localScale;
        }
    }


	private void InputTouchScreen()
	{
		if (Input.touchCount <= 0)
		{
			return;
		}
		
		if (Input.touchCount == 1)
		{
			if (Input.touches[0].phase == TouchPhase.Began)
			{
				// Only a single touch is handled; its start point is kept and logged when that
				// touch ends.
				touchpos   = Input.touches[0].position;
			}
			else if (Input.touches[0].phase == TouchPhase.Moved)
			{
				
			}

            if (Input.touches[0].phase == TouchPhase.Ended && Input.touches[0].phase != TouchPhase.Canceled)
            {
                Debug.Log(touchpos.x + "----" + touchpos.y);
            }
		}
	}
}
