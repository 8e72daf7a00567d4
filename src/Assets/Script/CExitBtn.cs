/*
 * Acts as the pause button and background-music player for the active mode. It starts hidden,
 * finds the mode controller by GameMode, and every 0.8 seconds polls that controller until it
 * reaches a playable state. It then shows itself, starts the music and plays a random clip from
 * m_audio whenever the source falls silent. A click while time runs opens mainmenu, puts the
 * controller in state 100, sets Time.timeScale to 0 and pauses the audio. Stopsound puts the
 * button back to polling.
 */
using UnityEngine;

public class CExitBtn : MonoBehaviour {

    public Transform mainmenu;
    public AudioClip[] m_audio;
    private GameObject modectrl;
    private int thisstate;
    private int modeid;
    private int sid;
    private float Interval;

    void Start()
    {
        setthisenabled(false);
        modeid = CGameMain.Instance.GameMode;

        // Modes 0 and 1 share the Mode0Ctrl object; any other GameMode leaves modectrl null, and
        // Checkplay and Check then match no case.
        switch (modeid)
        {
            case 0:
            case 1:
                modectrl = GameObject.Find("Mode0Ctrl");
                break;

            case 2:
                modectrl = GameObject.Find("Mode2Ctrl");
                break;

            case 3:
                modectrl = GameObject.Find("Mode3Ctrl");
                break;
        }
    }

    void setthisenabled(bool temp)
    {
        // Hides by turning off both the renderer and the 2D collider, so OnMouseDown cannot fire
        // while hidden.
        gameObject.renderer.enabled = temp;
        gameObject.collider2D.enabled = temp;
    }

    void Update()
    {
        switch (thisstate)
        {
            case 0:
                if ((Interval += Time.deltaTime) >= 0.8f)
                {
                    Checkplay();
                    Interval = 0f;
                }
                break;

            case 1:
                // Clip changes wait while the game is paused with timeScale 0.
                if (Time.timeScale > 0f)
                {
                    if ((Interval += Time.deltaTime) >= 0.5f)
                    {
                        soundBgChange();
                        Interval = 0f;
                    }
                }
                break;

            case 2:
                if (Time.timeScale > 0f)
                {
                    // After a pause, playsound restarts the source once time runs again; half a
                    // second later the state falls back to clip rotation.
                    playsound();
                    if ((Interval += Time.deltaTime) >= 0.5f)
                    {
                        thisstate = 1;
                        Interval = 0f;
                    }
                }
                break;
        }
    }

    private void playsound()
    {
        if (!audio.isPlaying)
        {
            audio.Play();
        }
    }

    private void soundBgChange()
    {
        if (!audio.isPlaying)
        {
            // The int Random.Range excludes the length, so any index from 0 to Length-1 can come
            // up, including the clip just played.
            sid = Random.Range(0, m_audio.Length);
            audio.clip = m_audio[sid];
            audio.Play();
        }
    }

    private void Checkplay()
    {
        int tcheckstate = 0;

        switch (modeid)
        {
            case 0:
            case 1:
                tcheckstate = modectrl.GetComponent<CContrllMode0>().GetState();
                if (tcheckstate == 2)
                {
                    setthisenabled(true);
                    playsound();
                    thisstate = 1;
                }
                break;

            case 2:
                tcheckstate = modectrl.GetComponent<CContrllMode2>().GetState();
                // Mode 2 counts every state from -2 through 3 as playable; modes 0, 1 and 3 count
                // only state 2.
                if (tcheckstate >= -2 && tcheckstate <= 3)
                {
                    setthisenabled(true);
                    playsound();
                    thisstate = 1;
                }
                break;

            case 3:
                tcheckstate = modectrl.GetComponent<CContrllMode3>().GetState();
                if (tcheckstate == 2)
                {
                    setthisenabled(true);
                    playsound();
                    thisstate = 1;
                }
                break;
        }
    }

    void OnMouseDown()
    {
        if (Time.timeScale > 0f)
        {
            CMads.closeAds();
            CMads.loadAds();
            Check();
        }
    }

    private void Check()
    {
        int tcheckstate = 0;

        switch (modeid)
        {
            case 0:
            case 1:
                tcheckstate = modectrl.GetComponent<CContrllMode0>().GetState();
                if (tcheckstate == 2)
                {
                    Instantiate(mainmenu, Vector3.zero, Quaternion.identity);
                    modectrl.GetComponent<CContrllMode0>().SetState(100);
                    // With timeScale 0, deltaTime is 0, so every Interval-based timer in the
                    // controllers stops, and this button waits in state 2.
                    Time.timeScale = 0f;
                    thisstate = 2;
                    audio.Pause();
                }
                break;

            case 2:
                tcheckstate = modectrl.GetComponent<CContrllMode2>().GetState();
                if (tcheckstate >= -2 && tcheckstate <= 3)
                {
                    Instantiate(mainmenu, Vector3.zero, Quaternion.identity);
                    // Passes the current state as the saved one, so CContrllMode2.SetOldstate can
                    // resume exactly where play stopped.
                    modectrl.GetComponent<CContrllMode2>().SetState(tcheckstate, 100);
                    Time.timeScale = 0f;
                    thisstate = 2;
                    audio.Pause();
                }
                break;

            case 3:
                tcheckstate = modectrl.GetComponent<CContrllMode3>().GetState();
                if (tcheckstate == 2)
                {
                    Instantiate(mainmenu, Vector3.zero, Quaternion.identity);
                    modectrl.GetComponent<CContrllMode3>().SetState(100);
                    Time.timeScale = 0f;
                    thisstate = 2;
                    audio.Pause();
                }
                break;
        }
    }

    public void Stopsound()
    {
        // State 0 brings back the 0.8-second polling of the controller.
        thisstate = 0;
        audio.Stop();
    }
}
