// The levels' objects that the scripts look up (scenes are engine assets and are not written), and the player's hands.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Scenes
{
	/// <summary>
	/// Ten sprites shared as the "digits" resource; tests compare a shown digit with Digits[n] by
	/// reference, for example Digits[4] for four lives.
	/// </summary>
	public static readonly Sprite[] Digits = Many<Sprite>(10);

	// A new run: GameMain with its music and the four boards, as the start makes them.
	public static CGameMain Start(int mode = 0)
	{
		Host.Reset();
		// The prefs file lives in the temp folder and is deleted, so no name or score saved by an
		// earlier run is read back.
		Host.prefsFile = Path.Combine(Path.GetTempPath(), "spotdiff-tests.txt");
		File.Delete(Host.prefsFile);
		// A fixed seed makes each run's UnityEngine.Random draws repeat.
		UnityEngine.Random.seed = 7;
		GameObject main = Obj("GameMain");
		// A 60-second clip for GameMain's music, which MenuTests expect to be playing in the menu.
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

	/// <summary>
	/// Every object is made here with its name, parent, tag and layer; scripts and tests search by
	/// tags such as SpotTag and NumTag and by layers such as ClickedLayer.
	/// </summary>
	public static GameObject Obj(string name, Transform parent = null, string tag = "Untagged", string layer = "Default")
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent;
		g.tag = tag;
		g.layer = LayerMask.NameToLayer(layer);
		return g;
	}

	/// <summary>
	/// Sets the world position and returns the same object, so creation calls can chain.
	/// </summary>
	public static GameObject At(this GameObject g, float x, float y, float z = 0f)
	{
		g.transform.position = new Vector3(x, y, z);
		return g;
	}

	public static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

	public static T[] Many<T>(int n) where T : new()
	{
		T[] all = new T[n];
		for (int i = 0; i < n; i++) all[i] = new T();
		return all;
	}

	/// <summary>
	/// A frame runs after LoadLevel, so callers can look up the level's objects as soon as Open
	/// returns.
	/// </summary>
	public static void Open(string level)
	{
		Application.LoadLevel(level);
		Host.Frame();
	}

	public static void Until(Func<bool> done, float seconds = 60f)
	{
		// The condition is checked before each frame for up to seconds × 60 frames: the default of
		// 60 s allows 3600 frames, and a limit of 3 s allows 180. The final assert fails with the
		// limit in its message.
		for (int i = 0; i < seconds * 60 && !done(); i++) Host.Frame();
		Assert.True(done(), "not reached in " + seconds + " s");
	}

	// The mouse moves to a world point, goes down and up, a frame each.
	public static void Click(Vector3 world)
	{
		// Tests that drag repeat these steps by hand, adding moves between press and release.
		Vector3 at = Camera.main.WorldToScreenPoint(world);
		Host.Move(at);
		Host.Frame();
		Host.Press(at);
		Host.Frame();
		Host.Release();
		Host.Frame();
	}

	public static void Click(Transform t) { Click(t.position); }

	// At a GUI point, in pixels from the top left.
	public static void ClickGUI(float x, float y)
	{
		// Mouse positions count y from the bottom, so a GUI y of 242 on a screen of height H
		// becomes H − 242.
		Host.Move(new Vector3(x, Screen.height - y, 0f));
		Host.Frame();
		Host.Press(new Vector3(x, Screen.height - y, 0f));
		Host.Frame();
		Host.Release();
		Host.Frame();
	}

	// The name entry, the menu, the loading bar, a return button and the spot marker.
	public static void Menus()
	{
		// Each lambda builds one level's objects under the name passed to Host.Level.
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
			exit.AddComponent<CGameExit>().guipic = Many<Texture>(3);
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
			// The spot needs SpotTag and SpotLayer; circles go under ParentL at x −3 and ParentR
			// at x 3.
			Obj("Spot", Obj("Pic").transform, "SpotTag", "SpotLayer").At(1f, 1f).AddComponent<Collider>();
			CTouchSpotEvt marker = Obj("Marker").AddComponent<CTouchSpotEvt>();
			marker.Circlepos = Host.Prefab("Circle").transform;
			marker.ParentL = Obj("ParentL").At(-3f, 0f).transform;
			marker.ParentR = Obj("ParentR").At(3f, 0f).transform;
		});
	}

	// What every mode's level holds: camera, digits, pause button, the controller with its door and score, and its prefabs.
	static T Play<T>(string ctrl, string door, bool timed) where T : MonoBehaviour, new()
	{
		MainCamera();
		// Three digits with Id 0 to 2 read the "digits" resource; Mode0Tests expect Digit0 to show
		// lives and Digit2 magnifiers.
		for (int id = 0; id < 3; id++)
		{
			GameObject num = Obj("Digit" + id, null, "NumTag");
			num.AddComponent<SpriteRenderer>();
			CGameNumEvt digit = num.AddComponent<CGameNumEvt>();
			digit.Id = id;
			digit.FirstNum = true;
			digit.resourceName = "digits";
		}
		// Placed at (7, 4), the point PauseTests click; its AudioSource plays one of the three
		// clips in m_audio.
		GameObject pause = Obj("Pause", null, "Player").At(7f, 4f);
		pause.AddComponent<Renderer>();
		pause.AddComponent<Collider2D>();
		pause.AddComponent<AudioSource>();
		CExitBtn exit = pause.AddComponent<CExitBtn>();
		exit.m_audio = new[] { new AudioClip(1f), new AudioClip(1f), new AudioClip(1f) };
		exit.mainmenu = Host.Prefab("MainMenu").AddComponent<CMainMenu>().transform;
		exit.mainmenu.GetComponent<CMainMenu>().guipic = Many<Texture>(4);
		GameObject c = Obj(ctrl);
		Obj(door, c.transform).AddComponent<Animator>().gameObject.AddComponent<CDoorEff>();
		Obj("Scoretxt", c.transform).AddComponent<GUIText>();
		// Mode 2 is untimed and returns here without a bar or hourglass.
		if (!timed) return c.AddComponent<T>();
		GameObject bar = Obj("Timebar", c.transform);
		bar.AddComponent<SpriteRenderer>();
		// The bar's word object is the TimeOut prefab, which tests find as "TimeOut(Clone)".
		bar.AddComponent<CTimeProgress>().wordobj = Host.Prefab("TimeOut").AddComponent<CTimeOutEvt>().transform;
		GameObject sand = Obj("Sand", null, "SandTag", "ClickedLayer").At(7f, -4f);
		sand.AddComponent<Collider>();
		sand.AddComponent<SpriteRenderer>();
		// The hourglass's turning script starts disabled; the hourglass tests expect using one to
		// enable it.
		sand.AddComponent<CTimeSandEvt>().enabled = false;
		return c.AddComponent<T>();
	}

	/// <summary>
	/// Prefabs Eff0 to Eff(n − 1), matching the indices of each controller's ClickedEff.
	/// </summary>
	static Transform[] Effects(int n)
	{
		Transform[] t = new Transform[n];
		for (int i = 0; i < n; i++) t[i] = Host.Prefab("Eff" + i).transform;
		return t;
	}

	static Transform OverText() { return Host.Prefab("OverText").AddComponent<COvertextEvt>().transform; }

	static GameObject Tile(string name, Transform parent, string tag, float x, float y)
	{
		GameObject t = Obj(name, parent, tag, "ClickedLayer").At(x, y);
		t.AddComponent<Collider>();
		t.AddComponent<SpriteRenderer>();
		// Five sprites per tile; the tests expect sprites[0] while a tile is turned back and
		// sprites[GetRnd()] for its face.
		t.AddComponent<CPartobjEvt>().sprites = Many<Sprite>(5);
		return t;
	}

	// Modes 0 and 1: every picture pair, each its own, is two spots over a background; the magnifier and hourglass beside them.
	public static void Mode0()
	{
		// There are 120 picture prefabs, each with Spot0 at (−1, 1) and Spot1 at (1, −1). Each
		// prefab is registered as both Lev1_i and Lev1_Ri, so both sides of a pair share spot
		// positions.
		for (int i = 0; i < 120; i++)
		{
			GameObject pic = Host.Prefab("Pic" + i);
			Obj("Spot0", pic.transform, "SpotTag", "ClickedLayer").At(-1f, 1f).AddComponent<Collider>();
			Obj("Spot1", pic.transform, "SpotTag", "ClickedLayer").At(1f, -1f).AddComponent<Collider>();
			Host.Resource("Lev1_" + i, pic);
			Host.Resource("Lev1_R" + i, pic);
		}
		// A single builder serves both ModeScene_0 and ModeScene_1.
		System.Action build = () =>
		{
			CContrllMode0 mode = Play<CContrllMode0>("Mode0Ctrl", "DoorEff", true);
			mode.Circlepos = Host.Prefab("DrawCircle").transform;
			mode.OverText = OverText();
			mode.m_audio = new AudioClip[10];
			mode.ClickedEff = Effects(9);
			// Effect 2 is the magnifier's effect, which the test finds on the spot as
			// "Eff2(Clone)".
			mode.ClickedEff[2].gameObject.AddComponent<Renderer>();
			mode.ClickedEff[2].gameObject.AddComponent<Animator>();
			mode.ClickedEff[2].gameObject.AddComponent<CGlassItemEvt>();
			for (int i = 0; i < 3; i++) Obj("Num" + i, mode.ClickedEff[3]).AddComponent<SpriteRenderer>();
			mode.ClickedEff[3].gameObject.AddComponent<CLevelObj>().resourceName = "digits";
			// Renamed so its clone is found as "BonusesBg(Clone)"; its texts Txt0 to Txt3 hold the
			// bonuses.
			mode.ClickedEff[4].name = "BonusesBg";
			CBounceEvt bonus = mode.ClickedEff[4].gameObject.AddComponent<CBounceEvt>();
			bonus.txtobj = new Transform[4];
			for (int i = 0; i < 4; i++) bonus.txtobj[i] = Obj("Txt" + i, mode.ClickedEff[4]).AddComponent<GUIText>().transform;
			// A 16-by-10 collider at z 2, behind the spots: a click at (0, 3) hits only this one.
			Obj("Bg", null, "SpotBgTag", "ClickedLayer").At(0f, 0f, 2f).AddComponent<Collider>().size = new Vector3(16f, 10f, 1f);
			Obj("Glass", null, "GlassTag", "ClickedLayer").At(-7f, -4f).AddComponent<Collider>();
		};
		Host.Level("ModeScene_0", build);
		Host.Level("ModeScene_1", build);
	}

	// Mode 2: two tile layouts of four, the target tile, the level digits and the quick start button.
	public static void Mode2()
	{
		Host.Level("ModeScene_2", () =>
		{
			CContrllMode2 mode = Play<CContrllMode2>("Mode2Ctrl", "DoorEff2", false);
			GameObject level = Obj("LevelObj2", mode.transform);
			for (int i = 0; i < 4; i++) Obj("Num" + i, level.transform).AddComponent<SpriteRenderer>();
			level.AddComponent<CLevelObj2>().resourceName = "digits";
			Tile("part1", mode.transform, "Untagged", 0f, -3.5f);
			// The quick-start button shares GlassTag with mode 0's magnifier.
			Obj("Start", null, "GlassTag", "ClickedLayer").At(-7f, -4f).AddComponent<Collider>();
			mode.tPartObj = new[] { Host.Prefab("Layout0"), Host.Prefab("Layout1") };
			// Worked example: i / 4 picks the layout and i % 4 the column, so Tile5 goes to
			// Layout1 at x −3 + 2 = −1.
			for (int i = 0; i < 8; i++) Tile("Tile" + i, mode.tPartObj[i / 4].transform, "SpotTag", -3f + 2f * (i % 4), 1f);
			mode.ClickedEff = Effects(3);
			mode.OverText = OverText();
			mode.m_audio = new AudioClip[9];
		});
	}

	// Mode 3: six tiles in the wide picture, the target, the background that moves slower.
	public static void Mode3()
	{
		Host.Level("ModeScene_3", () =>
		{
			CContrllMode3 mode = Play<CContrllMode3>("Mode3Ctrl", "DoorEff3", true);
			GameObject parts = Obj("Mode3partes", mode.transform);
			// Six tiles at x −5, −3, −1, 1, 3 and 5.
			for (int i = 0; i < 6; i++) Tile("Tile" + i, parts.transform, "SpotTag", -5f + 2f * i, 1f);
			Tile("mode3part", mode.transform, "Untagged", 0f, -3.5f);
			// The background has no components; the drag test reads only its position.
			Obj("Mode3bg", mode.transform);
			mode.ClickedEff = Effects(4);
			mode.OverText = OverText();
			mode.m_audio = new AudioClip[9];
		});
	}

	// The score saving and the ranking, with five lines.
	public static void Boards()
	{
		Host.Level("OverScene", () =>
		{
			MainCamera();
			GameObject save = Obj("Save");
			save.AddComponent<Renderer>();
			save.AddComponent<Collider>();
			Obj("Scoretxt", save.transform).AddComponent<GUIText>();
			save.AddComponent<CBroadSave>();
		});
		Host.Level("RankScene", () =>
		{
			MainCamera();
			Obj("Rankbg");
			GameObject rank = Obj("Rank");
			rank.AddComponent<Collider>();
			// Five lines from y 2 down to −2, with Line0 on top; the tests expect info[0] after a
			// listing arrives and info[1] after a failed link.
			for (int i = 0; i < 5; i++) Obj("Line" + i, rank.transform).At(0f, 2f - i).AddComponent<GUIText>();
			rank.AddComponent<CRanking>().info = new[] { Host.Prefab("Linked").transform, Host.Prefab("Failed").transform };
		});
	}

	// Opens a mode's level and its door, as the door's animation would: play starts.
	public static T Play<T>(string level, string ctrl, string door, System.Func<T, bool> playing) where T : MonoBehaviour
	{
		Open(level);
		T mode = Get<T>(ctrl);
		// Setplayed is sent as the door's animation would send it; the wait then allows up to 60 s
		// for the caller's condition.
		GameObject.Find(door).SendMessage("Setplayed");
		Until(() => playing(mode));
		return mode;
	}

	static GameObject MainCamera()
	{
		// Placed at z −10 with the MainCamera tag, so Camera.main finds it for WorldToScreenPoint
		// in Click; its Animator carries the animstate read in the life-loss test.
		GameObject cam = Obj("Main Camera", null, "MainCamera").At(0f, 0f, -10f);
		cam.AddComponent<Camera>();
		cam.AddComponent<Animator>();
		return cam;
	}
}
