/*
 * Runs the scrolling variant as a state machine in Update, with Interval timing the half-second
 * and 1.5-second waits. Each round sets every child of Mode3partes to image state 1, waits for the
 * door, copies a random child's value onto the target and starts the time bar. In state 2 the
 * player then drags the row sideways and clicks. A match raises Level and score, possibly adds
 * HelpTime, and after state 4 starts the next round at 0, while a miss costs a life until state 3
 * ends play. A SandTag click spends one HelpTime when the bar is under 0.2 and moves to state 5,
 * where only scrolling is handled.
 */
using UnityEngine;
using System.Collections;

public class CContrllMode3 : MonoBehaviour
{
    public Transform[] ClickedEff;
    public Transform OverText;
    public AudioClip[] m_audio;
    /// <summary>
    /// Starts at 0, so play begins at once; 3 is game over, 5 is the time-sand step, and CExitBtn
    /// sets 100 through SetState.
    /// </summary>
    private int thisstate;
    private int bouncenum;
    private float Interval;
    private GameObject[] GuiText;
    private Transform DoorEffObj;
    private Transform tParentObj;
    private Transform targetObj;
    private Transform scoreobj;
    private Transform TimeBar;
    private Transform movebg;
    /// <summary>
    /// Value passed to CTimeProgress.SetInterval; settime raises it by 0.02 every fifteenth level,
    /// up to 0.14.
    /// </summary>
    private float timespeed = 0.08f;
    private float dx = 0f;
    private float dir = 0f;
    /// <summary>
    /// World points of the press and the release, compared to tell a click from a drag.
    /// </summary>
    private Vector3 DownPos = new Vector3();
    private Vector3 UpPos = new Vector3();
    private bool wronged;

    #region Unity Frame Function

    void Start()
    {
        DoorEffObj = transform.FindChild("DoorEff3");
        tParentObj = transform.FindChild("Mode3partes");
        targetObj = transform.FindChild("mode3part");
        scoreobj = transform.FindChild("Scoretxt");
        TimeBar = transform.FindChild("Timebar");
        movebg = transform.FindChild("Mode3bg");
        GuiText = GameObject.FindGameObjectsWithTag("NumTag");
    }

    void Update()
    {
        switch (thisstate)
        {
            case 0:
                if ((Interval += Time.deltaTime) >= 0.5f)
                {
                    TimeBar.GetComponent<CTimeProgress>().SetInterval(timespeed);
                    Flipeverypartes(1);
                    Interval = 0f;
                    thisstate = 1;
                }
                break;
            case 1:
                if ((Interval += Time.deltaTime) >= 0.5f)
                {
                    // Retries every half second until the door reports done; only then are the
                    // target chosen and the bar started.
                    if (DoorEffObj.GetComponent<CDoorEff>().CheckTure())
                    {
                        InitTargetobj();
                        TimeBar.GetComponent<CTimeProgress>().SetState(1);
                        thisstate = 2;
                    }
                    Interval = 0f;
                }
                break;

            case 2:
                // On Android, touch drags scroll the row and taps go through the mouse-button
                // calls, which Unity also raises for the first touch; other platforms use the
                // mouse for both.
                if (Application.platform == RuntimePlatform.Android)
                {
                    TapMoveScreen();
                    ClickPointObj();
                }
                else
                {
                    InputMouseScreen();
                }
                break;

            case 3:
                break;

            case 4:
                if ((Interval += Time.deltaTime) >= 1.5f)
                {
                    // Sets the target to state 3 and refills the bar to scale 1 before the next
                    // round's state 0.
                    targetObj.GetComponent<CPartobjEvt>().SetState(3);
                    TimeBar.GetComponent<CTimeProgress>().SetScale(1f);
                    Interval = 0f;
                    thisstate = 0;
                }
                break;
            
            case 5:
                // While the time sand runs, only scrolling is handled; no case leaves state 5, so
                // SetState is the only way out.
                if (Application.platform == RuntimePlatform.Android)
                {
                    TapMoveScreen();
                }
				break;
                

			case 6:
				break;
        }
    }

    private void CheckFrame()
    {
        // Clamps the row and the background separately and forces y and z to 0; the background
        // moves 0.15 as far, so if both start at x 0 it reaches its 2.4 limit when the row is at
        // 16, before the row's 18.1.
        float dx = Mathf.Clamp(tParentObj.position.x, -18.1f, 18.1f);
        tParentObj.position = new Vector3(dx, 0, 0);
        float dxa = Mathf.Clamp(movebg.position.x, -2.4f, 2.4f);
        movebg.position = new Vector3(dxa, 0, 0);
    }

    private void TapMoveScreen()
    {
        if (Input.touchCount > 0)
        {
            // Only a single moving finger scrolls; several fingers or a finger held still are
            // ignored.
            if (Input.touchCount == 1 && Input.touches[0].phase == TouchPhase.Moved)
            {
                // Scales the touch's pixel delta by frame time: a 50-pixel move in a 0.02-second
                // frame shifts the row 4 units.
                dx = Input.touches[0].deltaPosition.x * Time.deltaTime * 4f;
                tParentObj.Translate(dx, 0, 0);
                movebg.Translate(dx * 0.15f, 0, 0);
                CheckFrame();
            }
        }
    }

    private void ClickPointObj()
    {
        if (Input.GetMouseButtonDown(0))
        {
            DownPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
        if (Input.GetMouseButtonUp(0))
        {
            UpPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            float dissxf = Mathf.Abs(UpPos.x - DownPos.x);
            float dissyf = Mathf.Abs(UpPos.y - DownPos.y);

            // A release within 0.1 world units of the press on both axes counts as a click;
            // anything farther was a drag and selects nothing.
            if (dissxf <= 0.1f && dissyf <= 0.1f)
            {
                RaycastHit hit;
                // Casts from the press point, not the release point, so the spot that was under
                // the pointer at press time is the one chosen.
                bool col_hit = Physics.Raycast(DownPos, Camera.main.transform.TransformDirection(Vector3.forward), out hit, 20f, 1 << LayerMask.NameToLayer("ClickedLayer"));
                if (col_hit)
                {
                    if (hit.transform.tag.CompareTo("SpotTag") == 0)
                    {
                        CheckClicked(hit.transform);
                    }
                    else if (hit.transform.tag.CompareTo("SandTag") == 0 && CGameMain.Instance.HelpTime > 0 && TimeBar.GetComponent<CTimeProgress>().GetScale() < 0.2f)
                    {
                        // Reached only with HelpTime left and the bar's scale below 0.2; enables
                        // the sand's CTimeSandEvt, puts the bar in state 3 and spends one
                        // HelpTime.
                        hit.transform.GetComponent<CTimeSandEvt>().enabled = true;
                        TimeBar.GetComponent<CTimeProgress>().SetState(3);
                        CGameMain.Instance.HelpTime -= 1;
                        SetGuiText(1, CGameMain.Instance.HelpTime);
                        thisstate = 5;
                    }
                }
            }
        }
    }

    private void InputMouseScreen()
    {
        if (Input.GetMouseButtonDown(0))
        {
            DownPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }

        if (Input.GetMouseButton(0))
        {
            // Mouse X is this frame's axis delta; multiplied by frame time and 30 it gives the
            // scroll, so 0.5 at 0.02 seconds moves 0.3 units.
            dir = Input.GetAxis("Mouse X");
            if (dir != 0)
            {
                dx = dir * Time.deltaTime * 30.0f;
                tParentObj.Translate(dx, 0, 0);
                movebg.Translate(dx * 0.15f, 0, 0);

            }
            // Clamped on every frame the button is held, even without movement.
            CheckFrame();
        }

        if (Input.GetMouseButtonUp(0))
        {
            dir = 0;
            UpPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            float dissxf = Mathf.Abs(UpPos.x - DownPos.x);
            float dissyf = Mathf.Abs(UpPos.y - DownPos.y);

            if (dissxf <= 0.1f && dissyf <= 0.1f)
            {
                RaycastHit hit;
                bool col_hit = Physics.Raycast(DownPos, Camera.main.transform.TransformDirection(Vector3.forward), out hit, 20f, 1 << LayerMask.NameToLayer("ClickedLayer"));
                if (col_hit)
                {
                    if (hit.transform.tag.CompareTo("SpotTag") == 0)
                    {
                        CheckClicked(hit.transform);
                    }
                    else if (hit.transform.tag.CompareTo("SandTag") == 0 && CGameMain.Instance.HelpTime > 0 && TimeBar.GetComponent<CTimeProgress>().GetScale() < 0.2f)
                    {
                        hit.transform.GetComponent<CTimeSandEvt>().enabled = true;
                        TimeBar.GetComponent<CTimeProgress>().SetState(3);
                        CGameMain.Instance.HelpTime -= 1;
                        SetGuiText(1, CGameMain.Instance.HelpTime);
                        thisstate = 5;
                    }
                }
            }
        }
    }

    #endregion Unity Frame Function

    #region Mode3Main Function

    private void settime()
    {
        // Raises the shared level count; each time it lands on a multiple of 15, timespeed grows
        // by 0.02, so from 0.08 the third such step reaches about the 0.14 cap.
        CGameMain.Instance.Level += 1;

        if (CGameMain.Instance.Level % 15 == 0)
        {
            if ((timespeed += 0.02f) >= 0.14f)
            {
                timespeed = 0.14f;
            }
            TimeBar.GetComponent<CTimeProgress>().SetInterval(timespeed);
        }

    }

    /// <summary>
    /// Unlike CContrllMode2, this neither flips nor disables the clicked spot, so it stays
    /// clickable and each wrong click costs another life.
    /// </summary>
    private void CheckClicked(Transform tObj)
    {
        CPartobjEvt spot = tObj.GetComponent<CPartobjEvt>();
        int tswith = spot.GetRnd();
        int ttarget = targetObj.GetComponent<CPartobjEvt>().GetRnd();
        if (tswith == ttarget)
        {
            settime();
            PlayClickSound(6, 9);
            SetScorePlus();
            bouncenum += 1;
            // Every 13th consecutive match adds one HelpTime (counter Id 1); any miss resets the
            // streak.
            if (bouncenum % 13 == 0)
            {
                AudioSource.PlayClipAtPoint(m_audio[1], Vector3.zero);
                Instantiate(ClickedEff[3], tObj.position, Quaternion.identity);
                CGameMain.Instance.HelpTime += 1;
                SetGuiText(1, CGameMain.Instance.HelpTime);
                bouncenum = 0;
            }
            Instantiate(ClickedEff[0], tObj.position, Quaternion.identity);
            TimeBar.GetComponent<CTimeProgress>().SetState(0);
            thisstate = 4;
        }
        else
        {
            if (!wronged)
            {
                wronged = true;
                Camera.main.GetComponent<Animator>().SetInteger("animstate", 1);
            }
            PlayClickSound(2, 6);
            CGameMain.Instance.PlayerLife -= 1;
            Instantiate(ClickedEff[1], tObj.position, Quaternion.identity);
            bouncenum = 0;
            // At zero lives the music stops, OverText appears, the bar is set to state 0, and
            // state 3 idles because no case leaves it.
            if (CGameMain.Instance.PlayerLife <= 0)
            {
                Stopbgsound();
                AudioSource.PlayClipAtPoint(m_audio[0], Vector3.zero);
                CGameMain.Instance.PlayerLife = 0;
                Instantiate(OverText, Vector3.zero, Quaternion.identity);
                TimeBar.GetComponent<CTimeProgress>().SetState(0);
                thisstate = 3;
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

    private void SetScorePlus()
    {
        // Pads exactly as in CContrllMode2, so 2500 shows as 0002500; here the bonus life comes
        // every 3000 points and appears at the release point UpPos.
        string temp = "00";
        int tscore = 0;
        CGameMain.Instance.Score += 100;
        tscore = CGameMain.Instance.Score;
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
        if (tscore % 3000 == 0)
        {
            AudioSource.PlayClipAtPoint(m_audio[1], Vector3.zero);
            Instantiate(ClickedEff[2], new Vector3(UpPos.x, UpPos.y, 0f), Quaternion.identity);
            CGameMain.Instance.PlayerLife += 1;
            SetGuiText(0, CGameMain.Instance.PlayerLife);
        }
    }

    private void PlayClickSound(int min, int max)
    {
        // The int Random.Range excludes max, so (6, 9) picks clips 6 to 8 and (2, 6) picks clips 2
        // to 5.
        int tIndex = Random.Range(min, max);
        AudioSource.PlayClipAtPoint(m_audio[tIndex], Vector3.zero);
    }

    private void Stopbgsound()
    {
        GameObject gobj = GameObject.FindGameObjectWithTag("Player");
        gobj.GetComponent<CExitBtn>().Stopsound();
    }

    private void SetGuiText(int tProperty, int tNumber)
    {
        foreach (GameObject item in GuiText)
        {
            // Id 0 counters show PlayerLife and Id 1 counters show HelpTime.
            if (item.GetComponent<CGameNumEvt>().Id != tProperty) continue;
            item.GetComponent<CGameNumEvt>().UpdateNum(tNumber);
        }
    }

    #endregion Mode3Main Function

    #region Mode3 other main function

    private void Flipeverypartes(int tState)
    {
        // Iterating a Transform visits only its direct children, so each spot must be an immediate
        // child of Mode3partes and carry a CPartobjEvt.
        foreach (Transform item in tParentObj)
        {
            item.GetComponent<CPartobjEvt>().InitPartImage(tState);
        }
    }

    private void InitTargetobj()
    {
        // The target copies a random child's value, so at least one spot matches; with no
        // children, GetChild(0) throws.
        int tRnd = Random.Range(0, tParentObj.childCount);
        Transform tObj = tParentObj.GetChild(tRnd);
        int ttarget = tObj.GetComponent<CPartobjEvt>().GetRnd();
        targetObj.GetComponent<CPartobjEvt>().InitTarPart(ttarget, 1);
    }

    public int GetState()
    {
        return thisstate;
    }

    /// <summary>
    /// Sets the state directly with no saved previous state, so CExitBtn's pause value 100 stays
    /// until another SetState call.
    /// </summary>
    public void SetState(int tState)
    {
        thisstate = tState;
    }

    #endregion Mode3 other main function
}
