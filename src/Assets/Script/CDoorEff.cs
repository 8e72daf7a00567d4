/*
 * Wraps the object's Animator: SetAnim writes the animstate integer, and CheckTure reports a
 * played flag that Setplayed raises and Setplayedfalse clears.
 */
using UnityEngine;

public class CDoorEff : MonoBehaviour {

    private Animator m_Anim;
    private bool played = false;

	void Start () {
        m_Anim = GetComponent<Animator>();
	}

    void Setplayed()
    {
        played = true;
    }

    public void Setplayedfalse()
    {
        played = false;
    }

    public void SetAnim(int tstate)
    {
        m_Anim.SetInteger("animstate", tstate);
    }

    public bool CheckTure()
    {
        return played;
    }
}
