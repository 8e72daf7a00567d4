/*
 * Drives the name entry, menu, loading, win and spot scenes that Scenes.Menus registers, each test
 * on a fresh run from Scenes.Start. Input goes through Host as typed text, clicks on world objects
 * and GUI clicks counted from the top left. Assertions read back the shared state on CGameMain,
 * the saved preferences, Time.timeScale and the music source.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
	CGameMain game = Scenes.Start();

	public MenuTests()
	{
		Scenes.Menus();
	}

	[Fact]
	public void NameEntrySavesTheTypedName()
	{
		Scenes.Open("UIScene");
		Host.Write("Ann Lee");
		Host.Frame();
		Scenes.Click(GameObject.Find("OK").transform);
		Assert.Equal("MenuScene", Application.loadedLevelName);
		Assert.Equal("Ann Lee", game.PlayerName);
		// The name is stored URL-escaped, so the space is saved as %20 and UnEscapeURL gives the
		// typed text back.
		Assert.Equal("Ann%20Lee", PlayerPrefs.GetString("UGISPOTNAME01"));
		Assert.Equal("Ann Lee", WWW.UnEscapeURL(PlayerPrefs.GetString("UGISPOTNAME01")));
	}

	[Fact]
	public void NameEntryNamesAnEmptyPlayerAndKeepsTenCharacters()
	{
		Scenes.Open("UIScene");
		Scenes.Click(GameObject.Find("OK").transform);
		// An empty entry gets a generated name: the fixed prefix followed by one to four digits.
		Assert.Matches("^玩家[0-9]{1,4}$", game.PlayerName);

		Scenes.Open("UIScene");
		// Fourteen letters and a backspace still leave exactly the first ten letters.
		Host.Write("ABCDEFGHIJKLMN\b");
		Host.Frame();
		Scenes.Click(GameObject.Find("OK").transform);
		Assert.Equal("ABCDEFGHIJ", game.PlayerName);
	}

	[Fact]
	public void MenuButtonOpensLoadingWithItsMode()
	{
		game.PlayerName = "Ann Lee";
		Scenes.Open("MenuScene");
		Host.Frame();
		Assert.Equal("Ann Lee", Scenes.Get<GUIText>("Name").text);
		Animator anim = Scenes.Get<Animator>("Mode2");

		// With time stopped the click sets no Clicked flag even after a second; the same click at
		// normal speed does.
		Time.timeScale = 0f;
		Scenes.Click(anim.transform);
		Host.Run(1f);
		Assert.False(anim.GetBool("Clicked"));
		Time.timeScale = 1f;

		Scenes.Click(anim.transform);
		Assert.True(anim.GetBool("Clicked"));
		// LoadingScene opens between 0.6 and 0.7 s after the click, and GameMode takes the
		// button's t_Mode of 2.
		Host.Run(0.6f);
		Assert.Equal("MenuScene", Application.loadedLevelName);
		Host.Run(0.1f);
		Assert.Equal("LoadingScene", Application.loadedLevelName);
		Assert.Equal(2, game.GameMode);
	}

	[Fact]
	public void ExitDialogPausesResumesAndQuits()
	{
		Scenes.Open("MenuScene");
		Host.Frame();
		AudioSource music = game.audio;
		Assert.True(music.isPlaying);
		Scenes.Click(GameObject.Find("Exit").transform);
		Assert.Equal(0f, Time.timeScale);
		Assert.False(music.isPlaying);

		// The click at (442, 242) resumes time and music without quitting; after the dialog is
		// opened again, (250, 242) sets Host.quit.
		Scenes.ClickGUI(442f, 242f);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(music.isPlaying);
		Assert.False(Host.quit);

		Scenes.Click(GameObject.Find("Exit").transform);
		Scenes.ClickGUI(250f, 242f);
		Assert.True(Host.quit);
	}

	[Fact]
	public void LoadingOpensTheModeOnceTheBarIsFull()
	{
		game.GameMode = 3;
		// The music is started first so the test can see the loading scene stop it.
		game.playsound();
		Scenes.Open("LoadingScene");
		Transform bar = GameObject.Find("Bar").transform;
		Host.Frame();
		Assert.False(game.audio.isPlaying);
		// Still loading after 3.5 s; ModeScene_3 must open within ten more seconds, with the bar
		// then almost full.
		Host.Run(3.5f);
		Assert.Equal("LoadingScene", Application.loadedLevelName);
		Scenes.Until(() => Application.loadedLevelName == "ModeScene_3", 10f);
		Assert.True(bar.localScale.x > 0.95f);
	}

	[Fact]
	public void ReturnResetsTheGameOnce()
	{
		game.GameMode = 2;
		game.Score = 900;
		game.Level = 4;
		game.PlayerLife = 1;
		Scenes.Open("WinScene");
		Scenes.Click(GameObject.Find("Return").transform);
		Assert.Equal("MenuScene", Application.loadedLevelName);
		// The expected array reads mode, score, level, lives, magnifiers, hourglasses, so a reset
		// gives 0, 0, 0, 5, 3 and 2.
		Assert.Equal(new[] { 0, 0, 0, 5, 3, 2 }, new[] { game.GameMode, game.Score, game.Level, game.PlayerLife, game.HelpGlass, game.HelpTime });
	}

	[Fact]
	public void SpotMarkerCirclesBothPictures()
	{
		Scenes.Open("SpotScene");
		Transform left = GameObject.Find("ParentL").transform, right = GameObject.Find("ParentR").transform;
		// The spot's collider sits at (1, 1); a click at (2.5, 1) misses it and draws no circle.
		Scenes.Click(new Vector3(2.5f, 1f, 0f));
		Assert.Equal(0, left.childCount + right.childCount);
		Scenes.Click(new Vector3(1f, 1f, 0f));
		Assert.Equal(1, left.childCount);
		Assert.Equal(1, right.childCount);
		// One circle goes under each picture parent, at the same local position as the spot.
		Assert.Equal(new Vector3(1f, 1f, 0f), left.GetChild(0).localPosition);
		Assert.Equal(new Vector3(1f, 1f, 0f), right.GetChild(0).localPosition);
	}
}
