/*
 * Runs one memory round per cycle as a timed state machine in Update: thisstate picks the step,
 * and Interval adds up Time.deltaTime until that step's wait is over, then resets. A round waits
 * for the door effect, copies a random spot's value onto the target, sets every spot to state 1
 * for MaxTime seconds (a GlassTag click cuts this short), flips them to state 3, sets the target
 * to state 1 and then takes clicks. A matching click raises Level and MaxTime and runs states 5 to
 * 8, which rebuild the spot prefab and return to -3. Misses cost lives until state 4 ends play.
 * CExitBtn reads and sets the state to pause and resume.
 */
using UnityEngine;
using System.Collections;

public class CContrllMode2 : MonoBehaviour
{
    public Transform[] ClickedEff;
    public Transform OverText;
    /// <summary>
    /// One spot-layout prefab per Level; Level indexes this array and is capped at its last
    /// element.
    /// </summary>
    public GameObject[] tPartObj;
    public AudioClip[] m_audio;
    private int Level;
    /// <summary>
    /// Seconds the spots stay in state 1 during state -1; it grows by 2 per correct pick up to 20,
    /// so after three hits it is 8.
    /// </summary>
    private int MaxTime = 2;
    /// <summary>
    /// Starts at -3, so the first Update waits for the door; 100 is the pause value set through
    /// SetState, and no case leaves state 4 (game over).
    /// </summary>
    private int thisstate = -3;
    /// <summary>
    /// Holds the state saved by SetState so SetOldstate can put it back after a pause.
    /// </summary>
    private int oldstate = -3;
    /// <summary>
    /// Streak of consecutive correct picks; every eighth grants a life and any miss resets it.
    /// </summary>
    private int bouncenum;

    private float Interval;

    private Transform DoorEffObj;
	private GameObject[] GuiText;
    private GameObject[] partes;
	private GameObject parentpart;
	private Transform targetObj;
    private Transform Levelobj;
    private Transform scoreobj;
    private Vector3 mousepos = new Vector3();
    private bool wronged;
    
	void Awake ()
    {
		// Level is still 0 here, so the first layout is always tPartObj[0]; Deletepartes later
		// swaps it for the current Level's prefab.
		parentpart = Instantiate (tPartObj[Level], Vector3.zero, Quaternion.identity) as GameObject;
	}

    void Start()
	{
		// Children are looked up by name, and partes is a snapshot by tag, so it has to be fetched
		// again after the layout is rebuilt (state 7).
		DoorEffObj = transform.FindChild ("DoorEff2");
        scoreobj = transform.FindChild("Scoretxt");
        Levelobj = transform.FindChild("LevelObj2");
		targetObj = transform.FindChild ("part1");
		GuiText = GameObject.FindGameObjectsWithTag ("NumTag");
		partes = GameObject.FindGameObjectsWithTag ("SpotTag");
	}
	
	void Update () 
	{
        switch (thisstate)
		{
            case -3:
                // Polls the door every half second; Interval resets whatever the result, so the
                // check repeats until CheckTure returns true.
                if ((Interval += Time.deltaTime) >= 0.5f)
                {
                    if (DoorEffObj.GetComponent<CDoorEff>().CheckTure())
                    {
                        Initpartes();
                        thisstate = -2;
                    }
                    Interval = 0f;
                }
                break;

            case -2:
                if ((Interval += Time.deltaTime) >= 0.5f)
                {
                    Flipeverypartes(1);
                    Interval = 0f;
                    thisstate = -1;
                }
                break;

            case -1:
                // MaxTime is an int compared with the float timer, so MaxTime 4 waits four seconds
                // unless InputQuickStart jumps straight to state 0.
                if ((Interval += Time.deltaTime) >= MaxTime)
                {
                    Interval = 0f;
                    thisstate = 0;
                }
				InputQuickStart();
                break;
            
            case 0:
                if ((Interval += Time.deltaTime) >= 0.5f)
                {
                    Flipeverypartes(3);
                    Interval = 0f;
                    thisstate = 1;
                }
                break;

            case 1:
                if ((Interval += Time.deltaTime) >= 0.5f)
                {
                    targetObj.GetComponent<CPartobjEvt>().SetState(1);
                    Interval = 0f;
                    thisstate = 2;
                }
                break;

            case 2:
                if ((Interval += Time.deltaTime) >= 0.5f)
                {
                    Interval = 0f;
                    thisstate = 3;
                }
                break;

			case 3:
				InputMouseScreen ();
                break;
			
            case 4:
                break;

            case 5:
                if ((Interval += Time.deltaTime) >= 1.5f)
                {
                    DoorEffObj.GetComponent<CDoorEff>().SetAnim(2);
                    Interval = 0f;
                    thisstate = 6;
                }
                break;

            case 6:
                if ((Interval += Time.deltaTime) >= 0.5f)
                {
                    if (DoorEffObj.GetComponent<CDoorEff>().CheckTure())
                    {
                        targetObj.GetComponent<CPartobjEvt>().SetState(3);
                        // Destroys the current layout and instantiates the one for the Level just
                        // raised in ChangeFlipInfo.
                        Deletepartes();
                        thisstate = 7;
                    }
                    Interval = 0f;
                }
                break;

            case 7:
                if ((Interval += Time.deltaTime) >= 0.5f)
                {
                    // Fetched half a second later because Destroy takes effect only after the
                    // current frame, so an immediate lookup would still return the old spots.
                    partes = GameObject.FindGameObjectsWithTag("SpotTag");
                    Interval = 0f;
                    thisstate = 8;
                }
                break;

            case 8:
                if ((Interval += Time.deltaTime) >= 0.5f)
                {
                    // Passes the next level number to the level object and sets the door animation
                    // to 1 before looping back to -3.
                    Levelobj.GetComponent<CLevelObj2>().Init(CGameMain.Instance.Level + 1);
                    DoorEffObj.GetComponent<CDoorEff>().SetAnim(1);
                    Interval = 0f;
                    thisstate = -3;
                }
                break;

            case 100:
                break;
        }
	}
	
    /// <summary>
    /// Takes the target value from an existing spot, so at least one spot matches it; an empty
    /// partes makes Random.Range return 0 and the index throw.
    /// </summary>
    private void Initpartes()
    {
        int tRnd = Random.Range(0, partes.Length);
        GameObject tPart = partes[tRnd];
        int tPartRnd = tPart.GetComponent<CPartobjEvt>().GetRnd();
        targetObj.GetComponent<CPartobjEvt>().SetRnd(tPartRnd);
    }

	private void Flipeverypartes(int tState)
	{
		foreach (GameObject part in partes)
		{
			part.GetComponent<CPartobjEvt>().SetState (tState);
		}
	}

	private void Deletepartes()
	{
		Destroy (parentpart);
		parentpart = Instantiate (tPartObj [Level], Vector3.zero, Quaternion.identity) as GameObject;
        // The level 10 layout needs the target and its partbg2 backdrop moved to y -1.91 and
        // scaled to 0.8, with Scmax matched to that scale.
        if (Level == 10)
        {
            targetObj.position = new Vector3(0f, -1.91f, 0f); 
            targetObj.localScale = new Vector3(0.8f, 0.8f, 1f);
            targetObj.GetComponent<CPartobjEvt>().Scmax = 0.8f;
            GameObject Bg2Obj = GameObject.Find("partbg2");
            Bg2Obj.transform.position = targetObj.position;
            Bg2Obj.transform.localScale = targetObj.localScale;
        }
	}
	
    private void InputMouseScreen()
    {
        if (Input.GetMouseButtonDown(0))
        {
            mousepos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            RaycastHit hit;
            // Casts 20 units from the click's world point along the camera's forward axis, hitting
            // only ClickedLayer colliders; the tag then filters for spots.
            bool col_hit = Physics.Raycast(mousepos, Camera.main.transform.TransformDirection(Vector3.forward), out hit, 20f, 1 << LayerMask.NameToLayer("ClickedLayer"));
            if (col_hit && hit.transform.tag.CompareTo("SpotTag") == 0)
            {
                ChangeFlipInfo(hit.transform);
            }
        }
    }
	
	private void InputQuickStart()
	{
		if (Input.GetMouseButtonDown (0))
        {
			mousepos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
            RaycastHit hit;
            bool col_hit = Physics.Raycast(mousepos, Camera.main.transform.TransformDirection(Vector3.forward), out hit, 20f, 1 << LayerMask.NameToLayer("ClickedLayer"));
            // Only a GlassTag hit skips the rest of the memorize time.
            if (col_hit && hit.transform.tag.CompareTo("GlassTag") == 0)
            {
				thisstate = 0;
			}
		}
	}

    /// <summary>
    /// Sets the clicked spot to state 1, then compares its GetRnd value with the target's: equal is
    /// a correct pick, anything else a miss.
    /// </summary>
    private void ChangeFlipInfo(Transform tObj)
    {
        CPartobjEvt spot = tObj.GetComponent<CPartobjEvt>();
        spot.SetState(1);
        int tswith = spot.GetRnd();
        int ttarget = targetObj.GetComponent<CPartobjEvt>().GetRnd();
        if (tswith == ttarget)
        {
            PlayClickSound(6, 9);
            SetScorePlus();
            bouncenum += 1;
            // Example: picks 1 to 7 of a streak only add score; the eighth plays the bonus clip,
            // adds a life and resets the count to 0.
            if (bouncenum % 8 == 0)
            {
                AudioSource.PlayClipAtPoint(m_audio[1], Vector3.zero);
                Instantiate(ClickedEff[2], tObj.position, Quaternion.identity);
                CGameMain.Instance.PlayerLife += 1;
                SetGuiText(0, CGameMain.Instance.PlayerLife);
                bouncenum = 0;
            }
            // Level and MaxTime grow only on a correct pick; CGameMain's Level keeps counting past
            // the prefab cap and feeds the level object in state 8.
            if ((Level += 1) >= tPartObj.Length) 
			{
				Level = tPartObj.Length - 1;
			}
			if ((MaxTime += 2) >= 20)
			{
				MaxTime = 20;
			}
            CGameMain.Instance.Level += 1;
            Instantiate(ClickedEff[0], tObj.position, Quaternion.identity);
            thisstate = 5;
        }
        else
        {
            PlayClickSound(2, 6);
            if (!wronged)
            {
                // wronged stops animstate from being set to 1 again while it is already 1;
                // ChangeWrong clears it after 1.5 seconds.
                wronged = true;
                Camera.main.GetComponent<Animator>().SetInteger("animstate", 1);
            }
            // With its collider off, this spot drops out of later raycasts, so the same wrong spot
            // cannot cost a second life.
            tObj.collider.enabled = false;
            CGameMain.Instance.PlayerLife -= 1;
            Instantiate(ClickedEff[1], tObj.position, Quaternion.identity);
            bouncenum = 0;
            // At zero lives the count is clamped to 0, the music is stopped through CExitBtn,
            // OverText appears and the controller stays in state 4.
            if (CGameMain.Instance.PlayerLife <= 0)
            {
                Stopbgsound();
                AudioSource.PlayClipAtPoint(m_audio[0], Vector3.zero);
                CGameMain.Instance.PlayerLife = 0;
                Instantiate(OverText, Vector3.zero, Quaternion.identity);
                thisstate = 4;
            }
            else
            {
                StartCoroutine(ChangeWrong());
            }
            SetGuiText(0, CGameMain.Instance.PlayerLife);
        }
    }

    IEnumerator ChangeWrong()
    {
        yield return new WaitForSeconds(1.5f);
        wronged = false; 
        Camera.main.GetComponent<Animator>().SetInteger("animstate", 0);
    }

    public int GetState()
    {
        return thisstate;
    }

    /// <summary>
    /// CExitBtn passes the current state and 100, so Update idles in case 100 until SetOldstate
    /// restores the saved state.
    /// </summary>
    public void SetState(int told, int tState)
    {
        oldstate = told;
        thisstate = tState;
    }

    public void SetOldstate()
    {
        thisstate = oldstate;
    }

    #region Main Title Score Life

    private void SetScorePlus()
    {
        string temp = "00";
        int tscore = 0;
        CGameMain.Instance.Score += 100;
        tscore = CGameMain.Instance.Score;

        // While scores move in steps of 100, this pads to seven characters: 900 becomes 0000900,
        // 1500 becomes 0001500, and 25000 becomes 0025000; from 1,000,000 on, no padding is added.
        if (tscore <= 900)
        {
            temp = "0000";
        }
        else if (tscore > 900 && tscore <= 9900)
        {
            temp = "000";
        }
        else if (tscore > 9900 && tscore <= 99900)
        {
            temp = "00";
        }
        else if (tscore > 99900 && tscore <= 999900)
        {
            temp = "0";
        }
        else
        {
            temp = string.Empty;
        }
        scoreobj.guiText.text = temp + tscore;

        // Grants a bonus life every 2000 points, with its effect at the last click position; it
        // can fall on the same pick as the eighth-streak life.
        if (tscore % 2000 == 0)
        {
            AudioSource.PlayClipAtPoint(m_audio[1], Vector3.zero);
            Instantiate(ClickedEff[2], new Vector3(mousepos.x, mousepos.y, 0f), Quaternion.identity);
            CGameMain.Instance.PlayerLife += 1;
            SetGuiText(0, CGameMain.Instance.PlayerLife);
        }
    }

    private void SetGuiText(int tProperty, int tNumber)
    {
        foreach (GameObject item in GuiText)
        {
            // Only counters whose CGameNumEvt Id matches are updated; in this class Id 0 receives
            // PlayerLife.
            if (item.GetComponent<CGameNumEvt>().Id != tProperty) continue;
            item.GetComponent<CGameNumEvt>().UpdateNum(tNumber);
        }
    }

    private void PlayClickSound(int min, int max)
    {
        // The int Random.Range excludes max, so (6, 9) plays clip 6, 7 or 8 and (2, 6) plays clips
        // 2 to 5; m_audio needs at least nine clips.
        int tIndex = Random.Range(min, max);
        AudioSource.PlayClipAtPoint(m_audio[tIndex], Vector3.zero);
    }

    private void Stopbgsound()
    {
        // Needs the Player-tagged object to carry CExitBtn, whose Stopsound halts the music and
        // puts that button back to polling.
        GameObject gobj = GameObject.FindGameObjectWithTag("Player");
        gobj.GetComponent<CExitBtn>().Stopsound();
    }

    #endregion Main Title Score Life
}
