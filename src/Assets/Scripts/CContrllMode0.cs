/*
 * Runs a spot-the-difference round loop as a state machine in Update, keyed on thisstate. A round
 * loads a random unused left/right picture pair, waits for the door effect, then lets the player
 * click matching spots while lives, magnifiers and time helps are kept in CGameMain. Clearing all
 * spots stops the timer and adds a bonus to the score tick by tick. The door then closes and the
 * next pair loads, or the win scene loads once the pool is empty. Other objects can read or force
 * the state through GetState and SetState.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CContrllMode0 : MonoBehaviour 
{
	public Transform Circlepos;
	public Transform OverText;
	public Transform[] ClickedEff;
	public AudioClip[] m_audio;
	
	Transform DoorEffObj;
	Transform TimeBar;
	Transform findHelpobj;
	Transform scoreobj;
	
	GameObject tPicL;
	GameObject tPicR;
	GameObject[] GuiText;
	
	Vector3 mousepos = new Vector3();

	/// <summary>
	/// Highest picture index: InitArray fills 0 through 119 inclusive, so there are 120 pairs.
	/// </summary>
	private int Totalpic = 119;
	/// <summary>
	/// Indices of pairs not yet played; InitRes removes each one it loads.
	/// </summary>
	private List<int> PicArray;

	private int thisstate;
//	{
//		0 gamepause
//		1 zoominit
//		2 duration time
//		3 end
//		4 bounce openeventlist open
//		5 gameover
//		
//	}
	
	private int spotNum;
	/// <summary>
	/// Bonus ticks left in state 4, set by InitBounce.
	/// </summary>
	private int bouncescore;
	/// <summary>
	/// Count of consecutive correct finds. Every 21st triggers CreatePrize, and a wrong click or a
	/// magnifier use resets it.
	/// </summary>
	private int bouncenum;
	
	private float Interval;
	
	/// <summary>
	/// True while a wrong-click penalty is active, so further wrong clicks in that 1.5 second
	/// window cost no life.
	/// </summary>
	private bool wronged;

	// Use this for initialization
	void Start ()
	{
		DoorEffObj = transform.FindChild("DoorEff");
		TimeBar = transform.FindChild("Timebar");
		scoreobj = transform.FindChild("Scoretxt");
		GuiText = GameObject.FindGameObjectsWithTag("NumTag");
	    StartCoroutine(InitData());
	}
	
	IEnumerator InitData()
	{
		// Until this delay ends thisstate stays 0, so Update does nothing.
		yield return new WaitForSeconds(0.8f);

		InitArray();

		InitRes();

		thisstate = 1;
	}

	// Update is called once per frame
	void Update () 
	{
		switch(thisstate)
		{
		case 0:
			return;
		case 1://init
			Interval += Time.deltaTime;
			// Polls the door effect every half second; only when it reports ready do the timer and
			// clicking start.
			if(Interval>=0.5f)
			{
				if(DoorEffObj.GetComponent<CDoorEff>().CheckTure())
				{
					TimeBar.GetComponent<CTimeProgress>().SetState(1);
					thisstate = 2;
				}
				
				Interval = 0;
			}
			break;
		case 2:
			// All spots are found: stop the timer and go to the bonus delay.
			if(spotNum<=0)
			{
				AudioSource.PlayClipAtPoint(m_audio[1], Vector3.zero);
				TimeBar.GetComponent<CTimeProgress>().SetState(0);
				Instantiate(ClickedEff[8], new Vector3(0, 1, 0), Quaternion.identity);
				thisstate = 3;
			}
			else
			{
				InputMouseScreen();
			}
			break;
		case 3:
			Interval += Time.deltaTime;
			// After 3.5 seconds the door animation plays and the bonus count begins.
			if(Interval>=3.5f)
			{
				DoorEffObj.GetComponent<CDoorEff>().SetAnim(2);
				InitBounce();
				Interval = 0;
				thisstate = 4;
			}
			break;
		case 4:
			Interval += Time.deltaTime;
			// Each tick, every 0.25 seconds, adds 100 points. The decrement comes after the tick,
			// so a bouncescore of 0 still gives one tick before it is clamped back to 0.
			if(Interval>=0.25f)
			{
				AudioSource.PlayClipAtPoint(m_audio[9], Vector3.zero);
				SetScorePlus();
				BouncePrize();
				if(--bouncescore<=0)
				{
					bouncescore = 0;
					thisstate = 8;
				}
				Interval = 0;
			}
			break;
		// Update does no work in states 5 and 6, so only SetState moves out of them.
		case 5:
			break;
		case 6:
			break;
		case 7:
			Interval += Time.deltaTime;
			// After 2.5 seconds the magnifier's target is marked found on both sides, without
			// adding score. Play then resumes, or, if that was the last spot, the round ends as in
			// state 2.
			if(Interval>=2.5f)
			{
				ChangeSpotPtInfo(findHelpobj);
				Interval = 0;
				
				if(--spotNum<=0)
				{
					AudioSource.PlayClipAtPoint(m_audio[1], Vector3.zero);
					Instantiate(ClickedEff[8], new Vector3(0, 1, 0), Quaternion.identity);
					TimeBar.GetComponent<CTimeProgress>().SetState(0);
					thisstate = 3;
				}
				else
				{
					TimeBar.GetComponent<CTimeProgress>().SetState(1);
					thisstate = 2;
				}
			}
			break;
		case 8:
			Interval += Time.deltaTime;
			// After 1.5 seconds, checks every frame until the bonus panel clone exists, then
			// destroys it and moves on.
			if(Interval>=1.5f)
			{
				GameObject openeventlist = GameObject.Find("BonusesBg(Clone)");
				
				if(openeventlist)
				{
					Destroy(openeventlist);
					thisstate = 9;
					Interval = 0;
				}
			}
			break;
		case 9:
			Interval += Time.deltaTime;
			// Once the door reports ready, the next pair is loaded and the time bar is refilled.
			if(Interval>=0.5f)
			{
				if(DoorEffObj.GetComponent<CDoorEff>().CheckTure())
				{
					DoWin();
					TimeBar.GetComponent<CTimeProgress>().SetScale(1);
					thisstate = 10;
				}
				Interval = 0;
			}
			break;
		case 10://zoom out
			Interval += Time.deltaTime;
			// Plays door animation 1 and returns to state 1 to wait for the door again.
			if(Interval>=0.5f)
			{
				DoorEffObj.GetComponent<CDoorEff>().SetAnim(1);
				Interval = 0;
				thisstate = 1;
			}
			break;
		}
	}
	
	void InitBounce()
	{
		// Example: a time scale of 0.37 gives (int)3.7 = 3, shown as 300. With 3 lives, 1
		// magnifier and 2 time helps, bouncescore is 3+3+1+2 = 9 ticks, or 900 points.
		float interval   = TimeBar.GetComponent<CTimeProgress>().GetScale();
		int scoreBonusNum = (int)(interval*10)*100;

		Transform bounceItem =  Instantiate(ClickedEff[4], Vector3.zero, Quaternion.identity) as Transform;
		bounceItem.GetComponent<CBounceEvt>().SetTimeText(scoreBonusNum);
	
		bouncescore = (int)(interval*10)+CGameMain.Instance.PlayerLife+CGameMain.Instance.HelpGlass+CGameMain.Instance.HelpTime;
	}
	
	/// <summary>
	/// Refills the index pool; only InitData calls this, once per scene, so rounds never repeat a
	/// pair.
	/// </summary>
	void InitArray()
	{
		PicArray = new List<int>();

		for(int i=0; i<=Totalpic; i++)
		{
			PicArray.Add(i);
		}
	}

	void InitRes()
	{
		// With the pool empty no pair is loaded and the win scene loads instead.
		if(PicArray.Count > 0)
		{
			int tnewres = UnityEngine.Random.Range(0,PicArray.Count);
			int tindex = PicArray[tnewres];
			tPicL =  Instantiate(Resources.Load("Lev1_"+tindex,typeof(GameObject))) as GameObject;
			// Each pair is loaded from Resources by index as Lev1_<n> and Lev1_R<n>.
			tPicR =  Instantiate(Resources.Load("Lev1_R"+tindex,typeof(GameObject))) as GameObject;
			
			tPicL.transform.position = new Vector3(-2.7f,0,0);
			tPicR.transform.position = new Vector3(2.7f,0,0);
		    if(CGameMain.Instance.GameMode == 1)
			{
				// In game mode 1 the right picture is mirrored horizontally.
				tPicR.transform.localScale = new Vector3(-1,1,1);
			}

			// The spot count comes from the left picture's children, so each spot must be a child
			// there with a same-named twin on the right.
			spotNum = tPicL.transform.childCount;
	
			PicArray.RemoveAt(tnewres);

			CGameMain.Instance.Level++;
		}
		else
		{
			Application.LoadLevel("WinScene");
		}
	}
	
	void InputMouseScreen()
	{
		if(Input.GetMouseButtonDown(0))
		{
			mousepos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

			RaycastHit hit;
			
			// Casts from the clicked world point along the camera's forward axis, up to 20 units,
			// against ClickedLayer only.
			bool isHit = Physics.Raycast( mousepos, Camera.main.transform.TransformDirection ( Vector3.forward ), out hit, 20, 1 << LayerMask.NameToLayer( "ClickedLayer" ) );
			if( isHit )
			{
				if(hit.transform.tag.CompareTo( "SpotTag" ) == 0)
				{
					// Integer Random.Range excludes max, so this plays clip 6, 7 or 8; the
					// wrong-click call below plays clips 2 to 5.
					PlayClickSound(6, 9);
					SetScorePlus();
					ChangeSpotPtInfo(hit.transform);
					spotNum--;
					bouncenum++;
					// Every 21 consecutive finds award a prize and restart the count.
					if(bouncenum%21 == 0)
					{
						CreatePrize();
						bouncenum = 0;
					}
				}
				else if(hit.transform.tag.CompareTo("SpotBgTag") == 0)
				{
					bouncenum = 0;
					PlayClickSound(2, 6);
					Instantiate(ClickedEff[1], new Vector3(mousepos.x, mousepos.y,0), Quaternion.identity);
					
					// A wrong click costs a life only when no penalty is active.
					if(!wronged)
					{
						wronged = !wronged;
						
						// On the last life the game stops in state 5. ChangeWrong is not started,
						// so wronged stays set and no further life is taken.
						if(--CGameMain.Instance.PlayerLife <= 0)
						{
							Stopbgsound();
							AudioSource.PlayClipAtPoint(m_audio[0], Vector3.zero);
							CGameMain.Instance.PlayerLife = 0;
							Instantiate(OverText, Vector3.zero, Quaternion.identity);
							TimeBar.GetComponent<CTimeProgress>().SetState(0);
							thisstate = 5;
						}
						else
						{
							StartCoroutine(ChangeWrong());
						}
						
						Camera.main.GetComponent<Animator>().SetInteger("animstate",1);
						SetGuiText(0, CGameMain.Instance.PlayerLife);
					}
				}
				else if(hit.transform.tag.CompareTo("SandTag") == 0)
				{
					// The time help works only when one remains and less than 20% of the time bar
					// is left. The state then stays 6 until SetState changes it.
					if(CGameMain.Instance.HelpTime>0 && TimeBar.GetComponent<CTimeProgress>().GetScale()<0.2f)
					{
						hit.transform.GetComponent<CTimeSandEvt>().enabled = true;
						TimeBar.GetComponent<CTimeProgress>().SetState(3);
						CGameMain.Instance.HelpTime--;       
						SetGuiText(1, CGameMain.Instance.HelpTime);
						thisstate = 6;
					}
				}
				else if(hit.transform.tag.CompareTo( "GlassTag" ) == 0)
				{
					// A magnifier stops the timer; state 7 then reveals the spot that DoHelpGlass
					// picked.
					if(CGameMain.Instance.HelpGlass>0)
					{
						bouncenum = 0;
						DoHelpGlass();
						CGameMain.Instance.HelpGlass--;
						SetGuiText(2, CGameMain.Instance.HelpGlass);
						TimeBar.GetComponent<CTimeProgress>().SetState(0);
						thisstate = 7;
					}
				}
			}
		}
	}

	IEnumerator ChangeWrong()
	{
		yield return new WaitForSeconds(1.5f);
		wronged = !wronged;

		Camera.main.GetComponent<Animator>().SetInteger("animstate",0);
	}
	
	void DoHelpGlass()
	{
		// Picks the first spot on the left picture that is still clickable. Circles from
		// DrawSpotCircle are children too, so they are skipped by name.
		foreach(Transform tSpotObj in tPicL.transform)
		{

			if(tSpotObj.name == "DrawCircle(Clone)")
				continue;
		   
			if(tSpotObj.collider.enabled)
			{
				findHelpobj = tSpotObj;
				Transform getbouncee = Instantiate(ClickedEff[2], new Vector3(0,-5,0), Quaternion.identity) as Transform;
				getbouncee.GetComponent<CGlassItemEvt>().Settarpos(tSpotObj.position);
			   
				break;
			}
		}
	}
	
	void ChangeSpotPtInfo(Transform tSpotObj)
	{
		// Disables the found spot, then finds and disables the same-named spot in the other
		// picture, so neither side counts twice.
		tSpotObj.collider.enabled = false;
		DrawSpotCircle(tSpotObj);

		Transform tiPic = tPicL.transform;
		if(tSpotObj.parent == tPicL.transform)
		{
			tiPic = tPicR.transform;
		}
		
		foreach(Transform bSpotObj in tiPic)
		{
			if(tSpotObj.name == bSpotObj.name)
			{
				bSpotObj.collider.enabled = false;
				DrawSpotCircle(bSpotObj);
				break;
			}
		}
	}
	
	void SetScorePlus()
	{
		string scoreText = "00";
		int scorenum = 0;
		
		// Pads to seven digits while the score is at most 999900: 900 shows as 0000900 and 12300
		// as 0012300. Scores move in steps of 100, so each band matches a digit count.
		CGameMain.Instance.Score += 100;
		scorenum = CGameMain.Instance.Score;
		if(scorenum <= 900)
		{
			scoreText = "0000";
			
		}
		else if(scorenum > 900 && scorenum <= 9900)
		{
			scoreText = "000";
		}
		else if(scorenum > 9900 && scorenum <= 99900)
		{
			scoreText = "00";
		}
		else if(scorenum > 99900 && scorenum <= 999900)
		{
			scoreText = "0";
		}
		else
		{
			scoreText = string.Empty;
		}
		scoreobj.guiText.text = scoreText  + scorenum;
	}

	void CreatePrize()
	{
		// Range(0,15) gives 0 to 14. Four of the 15 outcomes give a magnifier, four a time help
		// and seven a life, each with its effect at the last click position.
		int tRand = UnityEngine.Random.Range(0,15);
		switch(tRand)
		{
		case 0:case 1:case 2:case 3:
			//magnifier
			Instantiate(ClickedEff[7], new Vector3(mousepos.x, mousepos.y, 0), Quaternion.identity);
			CGameMain.Instance.HelpGlass++;
			SetGuiText(2, CGameMain.Instance.HelpGlass);
			break;
		case 4:case 5:case 6:case 7:
			//clocketc
			Instantiate(ClickedEff[6], new Vector3(mousepos.x, mousepos.y, 0), Quaternion.identity);
			CGameMain.Instance.HelpTime++;
			SetGuiText(1, CGameMain.Instance.HelpTime);
			break;
		default:
			//plus
			Instantiate(ClickedEff[5], new Vector3(mousepos.x, mousepos.y, 0), Quaternion.identity);
			CGameMain.Instance.PlayerLife++;		
			SetGuiText(0, CGameMain.Instance.PlayerLife);
			break;
		}
	
	
	}
	void BouncePrize()
	{
		int tscore = CGameMain.Instance.Score;
		
	    // Awards a prize only on ticks that leave the score an exact multiple of 20000, placing
	    // the effect at fixed positions.
	    if(tscore%20000 == 0)
		{			
			int tRand = UnityEngine.Random.Range(0,15);
			switch(tRand)
			{
			case 0:case 1:case 2:case 3:
				//magnifier
				Instantiate(ClickedEff[7], new Vector3(-2,0.37f, 0), Quaternion.identity);
				CGameMain.Instance.HelpGlass++;
				SetGuiText(2, CGameMain.Instance.HelpGlass);
				break;
			case 4:case 5:case 6:case 7:
				//clocketc
				Instantiate(ClickedEff[6], new Vector3(-2,-0.68f, 0), Quaternion.identity);
				CGameMain.Instance.HelpTime++;
				SetGuiText(1, CGameMain.Instance.HelpTime);
				break;
			default:
				//plus
				Instantiate(ClickedEff[5], new Vector3(-2, 1.37f, 0), Quaternion.identity);
				CGameMain.Instance.PlayerLife++;		
				SetGuiText(0, CGameMain.Instance.PlayerLife);
				break;
			}
		}
	}

	void DoWin()
	{
		// The old pair is destroyed before InitRes loads the next pair or the win scene.
		Destroy(tPicL);
		Destroy(tPicR);

		InitRes();

		Instantiate(ClickedEff[3], new Vector3(0, 6, 0), Quaternion.identity);
	}
	
	void DrawSpotCircle(Transform tObj)
	{
		//change pic state
		Transform DrawCircle = Instantiate(Circlepos, tObj.position, Quaternion.identity) as Transform;
		// The circle copies the spot's scale and joins the same picture, so it is destroyed along
		// with that picture.
		DrawCircle.localScale = tObj.localScale;
		DrawCircle.parent = tObj.parent;
		
		Instantiate(ClickedEff[0], tObj.position, Quaternion.identity);
	}
	
	void PlayClickSound(int min, int max)
	{
		int pp = UnityEngine.Random.Range(min,max);
		AudioSource.PlayClipAtPoint(m_audio[pp], Vector3.zero);
	}
	
	void SetGuiText(int tProperty, int tNumber)
	{
		// Counters were collected by the NumTag tag in Start. The ids used here are 0 for lives, 1
		// for time helps and 2 for magnifiers.
		foreach(GameObject tgui in GuiText)
		{
			if(tgui.GetComponent<CGameNumEvt>().Id != tProperty)
				continue;
			
			tgui.GetComponent<CGameNumEvt>().UpdateNum(tNumber);

		}
	}
	
	void Stopbgsound()
	{
		// Expects the object tagged Player to carry a CExitBtn.
		GameObject tempplay = GameObject.FindGameObjectWithTag("Player");
		tempplay.GetComponent<CExitBtn>().Stopsound();
	}
	
	public int GetState()
	{
		return thisstate;
	}
	
	public void SetState(int tState)
	{
		thisstate = tState;
	}

}
