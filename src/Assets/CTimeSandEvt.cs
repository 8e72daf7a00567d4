/*
 * Animates a sprite that pulses in size and colour for 0.7 seconds, then turns half a circle, and
 * repeats. Start caches the sprite colour and builds two tinted variants, and Update alternates
 * between state 1 (pulse) and state 2 (turn). After the fifth half turn, SetThisstate restores
 * scale, colour and rotation, resets the counters and disables the component.
 */
using UnityEngine;

public class CTimeSandEvt : MonoBehaviour {

	private float Interval   =   0;
    private int Angle        =   5;
    private int thisstate    =   1;
    private int rotonum;
    private Color oldcolor, newcolor, newcolor2;
    private Vector3 fromscale = new Vector3(0.7f, 0.7f, 1f);
    private Vector3 toscale   = new Vector3(1.3f, 1.3f, 1f);
	// Use this for initialization
	void Start () {
        // Starts just above zero so the first frame already lands in the first pulse window.
        Interval    = 0.01f;
        oldcolor    = this.GetComponent<SpriteRenderer>().color;
        newcolor    = new Color(oldcolor.r, oldcolor.g, 0f, 0.5f);
        newcolor2   = new Color(oldcolor.r, 0f, 0f, 0.5f);
	}
	
	// Update is called once per frame
	void Update () {
        switch(thisstate)
        {
            case 0:
                break;
            case 1:
                // Each window eases the scale with Slerp toward 1.3, then 1, then 0.7, at a
                // frame-rate-scaled rate of 3 per second, so the targets are approached but not
                // necessarily reached.
                Interval += Time.deltaTime;
                if (Interval > 0 && Interval <= 0.2f)
                {
                    transform.localScale = Vector3.Slerp(transform.localScale, toscale, Time.deltaTime * 3f);
                    renderer.material.color = newcolor;
                }
                else if (Interval > 0.2f && Interval <= 0.5f)
                {
                    transform.localScale = Vector3.Slerp(transform.localScale, Vector3.one, Time.deltaTime * 3f);
                    renderer.material.color = newcolor2;
                }
                else if (Interval > 0.5f && Interval <= 0.7f)
                {
                    transform.localScale = Vector3.Slerp(transform.localScale, fromscale, Time.deltaTime * 3f);
                    renderer.material.color = oldcolor;
                }
                else
                {
                    Interval    = 0;
                    thisstate   = 2;
                }
                break;
            case 2:
                // Rotation steps 5 degrees per frame, not per second. Angle is not reset between
                // turns, so the first turn stops at 180 after 35 frames and later ones stop at
                // 360, 540, 720 and 900 after 36 frames each.
                transform.rotation = Quaternion.Euler(0f, 0f, Angle);
                Angle             += 5;
                if (Angle % 180 == 0)
                {
                    // rotonum counts completed half turns; the fifth ends the animation, while
                    // earlier ones snap the rotation back to zero and start another pulse.
                    if ((rotonum += 1) > 4)
                    {
                        SetThisstate();
                    }
                    else
                    {
                        transform.rotation = Quaternion.identity;
                        thisstate = 1;
                    }
                }
                break;
        }
	}

    private void SetThisstate()
    {
        thisstate = 1;
        Interval = 0;
        rotonum = 0;
        Angle = 5;
        transform.localScale = Vector3.one;
        renderer.material.color = oldcolor;
        transform.rotation = Quaternion.identity;
        this.enabled = false;
    }

    /// <summary>
    /// Only resets the state; a component disabled by SetThisstate stays disabled until something
    /// enables it again.
    /// </summary>
    public void SetState()
    {
        thisstate = 1;
    }
}
