/*
 * Posts and fetches the high-score list for one game mode through a web leaderboard over HTTP GET.
 * AddHiScore starts a coroutine that sends the escaped name and the score to the add endpoint and
 * ignores the reply. ReadnewScore downloads the pipe-delimited list and replaces HiList only when
 * the request reports no error. HiList starts empty in Awake, so callers see zero entries until a
 * download succeeds.
 */
using UnityEngine;
using System.Collections;

public struct Highscore
{
	public string username;
	public int score;
	public string data;
	
	public Highscore(string _name, int _score, string _data)
	{
		username = _name;
		score = _score;
		data = _data;
	}
}

public class CBroad : MonoBehaviour 
{
	const string privateCode = "YOUR_PRIVATE_CODE_MODE0";
	const string publicCode = "YOUR_PUBLIC_CODE_MODE0";
	const string webURL = "http://dreamlo.com/lb/";

	public Highscore[] HiList;

	void Awake()
	{
		HiList = new Highscore[0];
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	public void AddHiScore(string username, int score)
	{
		StartCoroutine(SavenewScore(username, score));
	}
	
	IEnumerator SavenewScore(string name, int sc)
	{
			
		WWW www = new WWW(webURL +  privateCode  + "/add/" + WWW.EscapeURL(name) + "/" + sc);
		yield return www;
	}
	
	
	public void ReadnewScore()
	{
		StartCoroutine(DownLoadScore());
	}
	
	IEnumerator DownLoadScore()
	{
		WWW www = new WWW(webURL + publicCode + "/pipe/");
		
		yield return www;
		if(string.IsNullOrEmpty(www.error))
		{
			FormatHiscore(www.text);
		}
		
	}
	
	void FormatHiscore(string textStream)
	{
		string[] entries = textStream.Split(new char[] {'\n'}, System.StringSplitOptions.RemoveEmptyEntries);
		
		
		HiList = new Highscore[entries.Length];
		for(int i =0; i<entries.Length; i++)
		{
			// Each line needs at least five '|' fields: field 0 is the name, field 1 is an integer
			// score, fields 2 and 3 are skipped and field 4 is kept as data.
			string[]entryInfo = entries[i].Split(new char[] {'|'});
			string username = entryInfo[0];
			int score = int.Parse(entryInfo[1]);
			string data = entryInfo[4];
			HiList[i] = new Highscore(username, score, data);
			
		}
	}
}
