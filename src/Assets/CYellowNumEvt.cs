/*
 * Handles steps of an intro animation. SetPlay enables the SpotBgTag collider and sets the
 * Animator's played flag; Initname shows the name text and plays a sound; CheckTure starts the
 * parent's door effect and then destroys this object.
 */
using UnityEngine;

public class CYellowNumEvt : MonoBehaviour {

    public Transform Levelobj;
    public Transform nametxt;
    public AudioClip m_audio;
    private int modeid;
	// Use this for initialization
	void Start () {
        modeid = CGameMain.Instance.GameMode;
	}

    private void CheckTure()
    {
        // Modes 0 and 1 also spawn the level object at (0, 6, 0); other modes only start the door
        // animation.
        switch (modeid)
        {
            case 0:
            case 1:
                Instantiate(Levelobj, new Vector3(0f, 6f, 0f), Quaternion.identity);
                transform.parent.GetComponent<CDoorEff>().SetAnim(1);
                break;
            default:
                transform.parent.GetComponent<CDoorEff>().SetAnim(1);
                break;
        }
        Destroy(this.gameObject);

    }

    private void Initname()
    {
        Instantiate(nametxt, new Vector3(0f, -0.65f, 0f), Quaternion.identity);
        AudioSource.PlayClipAtPoint(m_audio, Vector3.zero);
    }

    public void SetPlay()
    {
        GameObject.FindGameObjectWithTag("SpotBgTag").collider.enabled = true;
        this.GetComponent<Animator>().SetBool("played", true);
    }
}
