/*
 * Shows the finished game's score, submits it to the leaderboard object for the current mode, and
 * after 5.5 seconds lets a click on this object open the rank scene. During the wait the score
 * text blinks every half second. After it, the text is cleared and this object's renderer blinks
 * instead, marking it clickable. Mode, name and score are read once from CGameMain at start.
 */
using UnityEngine;
using System.Collections;

public class CBroadSave : MonoBehaviour 
{
	private GameObject board;
	private Transform scoreobj;
	private string tname =string.Empty;
	private int tscore;
	private int modeid;
	
	private float interval;
	private bool clicked;
	
	// Use this for initialization
	void Start ()
	{
		modeid = CGameMain.Instance.GameMode;
		tname = CGameMain.Instance.PlayerName;
		tscore = CGameMain.Instance.Score;
		scoreobj = transform.FindChild("Scoretxt");
		scoreobj.guiText.text = "Score: " + tscore;
		
		StartCoroutine(LoadScene());
	}

	void Update()
	{
		if(clicked)
		{
			// One timer serves both blink modes, toggling every time it passes half a second.
			interval += Time.deltaTime;
			if(interval>0.5f)
			{
				gameObject.renderer.enabled = !gameObject.renderer.enabled;
				interval = 0;
			}
		}
		else
		{
			interval += Time.deltaTime;
			if(interval>0.5f)
			{
				scoreobj.guiText.enabled = !scoreobj.guiText.enabled;
				interval = 0;
			}
		}
	}
	void SaveScore()
	{
		// Only scores at the mode's threshold are sent: 20000 for modes 0 and 1, 800 for mode 2
		// and 1000 for mode 3. Other modes send nothing.
		switch(modeid)
		{
		case 0:
            if (tscore >= 20000)
            {
                board = GameObject.Find("BoradObj0");
                board.GetComponent<CBroad>().AddHiScore(tname, tscore);
            }
			break;
		case 1:
			if(tscore>=20000)
			{
				board = GameObject.Find("BoradObj1");
				board.GetComponent<CBroad1>().AddHiScore(tname, tscore);
			}			
			break;
		case 2:
			if(tscore>=800)
			{
				board = GameObject.Find("BoradObj2");
				board.GetComponent<CBroad2>().AddHiScore(tname, tscore);
			}
			break;
		case 3:
			if(tscore>=1000)
			{
				board = GameObject.Find("BoradObj3");
				board.GetComponent<CBroad3>().AddHiScore(tname, tscore);
			}
			break;
		}
	
	}
	
	IEnumerator LoadScene()
	{
		SaveScore();

		
		yield return new WaitForSeconds(5.5f);

		CMads.closeAds();
		CMads.loadAds();
		clicked = true;
		scoreobj.guiText.text = string.Empty;
		
	}
	
	void OnMouseDown()
	{
		if(clicked)
		{
			Application.LoadLevel("RankScene");
			// Cleared so repeated clicks before the scene switches do not load it again.
			clicked = false;
		}
	}
}
