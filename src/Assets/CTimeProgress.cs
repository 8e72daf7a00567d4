/*
 * Drives a bar that shrinks along x while running, reports to its parent controller when it
 * empties, and can be refilled with a flashing effect. Update runs a state machine: states 0 and 2
 * idle, state 1 shrinks sc by Interval per second, and state 3 grows sc by 0.15 per second while
 * cycling colours. Other scripts choose the state through SetState and set speed or fill through
 * SetInterval and SetScale. When a phase ends, the component hands control back by calling
 * SetState on the parent's CContrllMode3 in game mode 3, or on its CContrllMode0 otherwise.
 */
using UnityEngine;
using System.Collections;

public class CTimeProgress : MonoBehaviour {

    public  Transform wordobj;
    public  AudioClip m_audio;
	/// <summary>
	/// Shrink per second in state 1; at this default a full bar, from 1 down to 0.01, lasts about
	/// 0.99 / 0.012 ≈ 82 seconds.
	/// </summary>
	private float Interval   = 0.012f;
    private int   thisstate;

    private float sc         = 1f;
    private float Interval2;
    private bool  played;

    private Color oldcolor, newcolor, newcolor2;
	// Use this for initialization
	void Start () {
        StartCoroutine(InitData());
	}

    IEnumerator InitData()
    {
        // Waits half a second before reading the sprite colour; newcolor keeps red and green and
        // drops blue, newcolor2 keeps only red, and both use half alpha.
        yield return new WaitForSeconds(0.5f);
        oldcolor = this.GetComponent<SpriteRenderer>().color;
        newcolor = new Color(oldcolor.r, oldcolor.g, 0f, 0.5f);
        newcolor2 = new Color(oldcolor.r, 0f, 0f, 0.5f);
    }
	
	// Update is called once per frame
	void Update () {
        switch (thisstate)
        {
            case 0:
                break;
            case 1:
                // Scale is applied before sc is reduced, so the drawn width trails sc by one
                // frame.
                transform.localScale = new Vector3(sc, 1f, 1f);
                // On reaching 0.01 the timeout object is spawned and the parent controller is told
                // (state 3 in mode 3, state 5 otherwise); sc is then pinned at 0.01 while state 2
                // waits for a refill.
                if ((sc -= Interval * Time.deltaTime) <= 0.01f)
                {
                    Transform _WobjClone = Instantiate(wordobj) as Transform;
                    _WobjClone.GetComponent<CTimeOutEvt>().SetDir();
                    if (CGameMain.Instance.GameMode == 3)
                    {
                        transform.parent.GetComponent<CContrllMode3>().SetState(3);
                    }
                    else
                    {
                        transform.parent.GetComponent<CContrllMode0>().SetState(5);
                    }
                    sc         = 0.01f;
                    thisstate  = 2;
                }
                // The warning clip plays once per run when less than a fifth of the bar remains;
                // played is cleared by SetScale and by a finished refill.
                if (sc < 0.2f && !played)
                {
                    AudioSource.PlayClipAtPoint(m_audio, Vector3.zero);
                    played = true;
                }
                break;
            case 2:
                break;
            case 3:
                // Interval2 drives a 0.7 second colour cycle: 0–0.2 newcolor, 0.2–0.5 the original
                // colour, 0.5–0.7 newcolor2, then it restarts at zero. It is not cleared on
                // leaving state 3, so the next refill resumes mid-cycle.
                Interval2 += Time.deltaTime;
                if (Interval2 > 0 && Interval2 <= 0.2f)
                {
                    renderer.material.color = newcolor;
                }
                else if (Interval2 > 0.2f && Interval2 <= 0.5f)
                {
                    renderer.material.color = oldcolor;
                }
                else if (Interval2 > 0.5f && Interval2 <= 0.7f)
                {
                    renderer.material.color = newcolor2;
                }
                else
                {
                    Interval2 = 0;
                }
                
                transform.localScale = new Vector3(sc, 1f, 1f);
                // A refill from 0.01 to 1 at 0.15 per second takes about 6.6 seconds; then the
                // parent gets state 2, the colour is restored and shrinking resumes in state 1.
                if ((sc += 0.15f * Time.deltaTime) >= 1f)
                {
                    if (CGameMain.Instance.GameMode == 3)
                    {
                        transform.parent.GetComponent<CContrllMode3>().SetState(2);
                    }
                    else
                    {
                        transform.parent.GetComponent<CContrllMode0>().SetState(2);
                    }
                    sc        = 1f;
                    played    = false;
                    renderer.material.color = oldcolor;
                    thisstate = 1;
                }
                break;
        }
	}

    /// <summary>
    /// With no argument the bar empties in about 0.99 / 0.08 ≈ 12.4 seconds.
    /// </summary>
    public void SetInterval(float temp = 0.08f)
    {
        Interval = temp;
    }

    public void SetState(int tState)
    {
        thisstate = tState;
    }

    public void SetScale(float tScale)
    {
        // Also resets played so the warning can sound again for the new fill.
        sc        = tScale;
        transform.localScale = new Vector3(sc, 1f, 1f);
        played    = false;
    }

    public float GetScale()
    {
        return sc;
    }
}
