using UnityEngine;

// The start: the part of the first scene that the engine would load, then frames until the next level opens.
public static class CExample
{
	public static void Main()
	{
		GameObject main = new GameObject("GameMain");
		main.AddComponent<AudioSource>();
		main.AddComponent<CGameMain>();
		new GameObject("BoradObj0").transform.parent = main.transform;
		new GameObject("BoradObj1").transform.parent = main.transform;
		new GameObject("BoradObj2").transform.parent = main.transform;
		new GameObject("BoradObj3").transform.parent = main.transform;
		GameObject.Find("BoradObj0").AddComponent<CBroad>();
		GameObject.Find("BoradObj1").AddComponent<CBroad1>();
		GameObject.Find("BoradObj2").AddComponent<CBroad2>();
		GameObject.Find("BoradObj3").AddComponent<CBroad3>();
		new GameObject("GameStart").AddComponent<CGameStart>();

		while (Application.loadedLevelName == string.Empty)
		{
			Host.Frame();
		}
		System.Console.WriteLine("level: " + Application.loadedLevelName);
		System.Console.WriteLine("player: " + CGameMain.Instance.PlayerName);
	}
}
