// The levels' objects that the scripts look up (scenes are engine assets and are not written), and the player's hands.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Scenes
{
	public static readonly Sprite[] Digits = Sprites(10);

	// A new run: GameMain with its music and the four boards, as the start makes them.
	public static CGameMain Start(int mode = 0)
	{
		Host.Reset();
		Host.prefsFile = Path.Combine(Path.GetTempPath(), "spotdiff-tests.txt");
		File.Delete(Host.prefsFile);
		UnityEngine.Random.seed = 7;
		GameObject main = Obj("GameMain");
		main.AddComponent<AudioSource>().clip = new AudioClip(60f);
		CGameMain game = main.AddComponent<CGameMain>();
		Obj("BoradObj0", main.transform).AddComponent<CBroad>();
		Obj("BoradObj1", main.transform).AddComponent<CBroad1>();
		Obj("BoradObj2", main.transform).AddComponent<CBroad2>();
		Obj("BoradObj3", main.transform).AddComponent<CBroad3>();
		Host.Resource("digits", Digits);
		Host.Frame();
		game.GameMode = mode;
		return game;
	}

	public static GameObject Obj(string name, Transform parent = null, string tag = "Untagged", string layer = "Default")
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent;
		g.tag = tag;
		g.layer = LayerMask.NameToLayer(layer);
		return g;
	}

	public static GameObject At(this GameObject g, float x, float y, float z = 0f)
	{
		g.transform.position = new Vector3(x, y, z);
		return g;
	}

	public static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

	public static Sprite[] Sprites(int n)
	{
		Sprite[] s = new Sprite[n];
		for (int i = 0; i < n; i++) s[i] = new Sprite();
		return s;
	}

	public static void Open(string level)
	{
		Application.LoadLevel(level);
		Host.Frame();
	}

	public static void Until(Func<bool> done, float seconds = 60f)
	{
		for (int i = 0; i < seconds * 60 && !done(); i++) Host.Frame();
		Assert.True(done(), "not reached in " + seconds + " s");
	}

	// Mouse down and up at a world point, a frame each.
	public static void Click(Vector3 world)
	{
		Host.Press(Camera.main.WorldToScreenPoint(world));
		Host.Frame();
		Host.Release();
		Host.Frame();
	}

	public static void Click(Transform t) { Click(t.position); }

	// At a GUI point, in pixels from the top left.
	public static void ClickGUI(float x, float y)
	{
		Host.Press(new Vector3(x, Screen.height - y, 0f));
		Host.Frame();
		Host.Release();
		Host.Frame();
	}

	public static Texture[] Textures(int n)
	{
		Texture[] t = new Texture[n];
		for (int i = 0; i < n; i++) t[i] = new Texture();
		return t;
	}

	// The name entry, the menu, the loading bar, a return button and the spot marker.
	public static void Menus()
	{
		Host.Level("UIScene", () =>
		{
			MainCamera();
			Obj("OK").AddComponent<Collider>().gameObject.AddComponent<CUIOKEvt>();
		});
		Host.Level("MenuScene", () =>
		{
			MainCamera();
			GameObject mode = Obj("Mode2").At(3f, 2f);
			mode.AddComponent<Animator>();
			mode.AddComponent<Collider>();
			CMenuBtnEvt button = mode.AddComponent<CMenuBtnEvt>();
			button.t_Scene = "LoadingScene";
			button.t_Mode = 2;
			GameObject exit = Obj("Exit").At(6f, -4f);
			exit.AddComponent<Collider>();
			exit.AddComponent<CGameExit>().guipic = Textures(3);
			Obj("Name", Obj("NameBg").transform).AddComponent<GUIText>().gameObject.AddComponent<CYouNameTxt>();
		});
		Host.Level("LoadingScene", () => Obj("Bar").AddComponent<CLoadingScene>());
		Host.Level("WinScene", () =>
		{
			MainCamera();
			Obj("Return").AddComponent<Collider>().gameObject.AddComponent<CReturnBtnEvt>().Scenename = "MenuScene";
		});
		Host.Level("SpotScene", () =>
		{
			MainCamera();
			Obj("Spot", Obj("Pic").transform, "SpotTag", "SpotLayer").At(1f, 1f).AddComponent<Collider>();
			CTouchSpotEvt marker = Obj("Marker").AddComponent<CTouchSpotEvt>();
			marker.Circlepos = Host.Prefab("Circle").transform;
			marker.ParentL = Obj("ParentL").At(-3f, 0f).transform;
			marker.ParentR = Obj("ParentR").At(3f, 0f).transform;
		});
	}

	static GameObject MainCamera()
	{
		GameObject cam = Obj("Main Camera", null, "MainCamera").At(0f, 0f, -10f);
		cam.AddComponent<Camera>();
		cam.AddComponent<Animator>();
		return cam;
	}
}
