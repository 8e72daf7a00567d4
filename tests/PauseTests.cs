/*
 * Checks the pause button, the pause menu, the time-out and the game-over path in modes 0, 2 and
 * 3. Pause clicks the button that Scenes builds at (7, 4), expects time stopped and the menu
 * spawned, then makes a GUI click at (400, 240). Each test then clicks (440, 250) to resume or
 * (280, 250) to leave. On resume the controller is expected to leave 100, the paused state, for
 * the state it had before.
 */
using UnityEngine;
using Xunit;

public class PauseTests
{
	CGameMain game;

	void Pause()
	{
		Scenes.Click(new Vector3(7f, 4f, 0f));
		Assert.Equal(0f, Time.timeScale);
		Assert.NotNull(GameObject.Find("MainMenu(Clone)"));
		Scenes.ClickGUI(400f, 240f);
	}

	[Fact]
	public void PauseMenuResumesOrLeavesTheGame()
	{
		game = Scenes.Start(0);
		Scenes.Mode0();
		Scenes.Open("ModeScene_0");
		AudioSource music = Scenes.Get<AudioSource>("Pause");
		Host.Run(1f);
		// The pause button stays hidden until the door reports Setplayed; then its music plays a
		// clip taken from CExitBtn.m_audio.
		Assert.False(music.renderer.enabled);
		GameObject.Find("DoorEff").SendMessage("Setplayed");
		Scenes.Until(() => music.renderer.enabled && music.isPlaying);
		Host.Run(3f);
		Assert.True(music.isPlaying);
		Assert.Contains(music.clip, music.GetComponent<CExitBtn>().m_audio);

		Pause();
		Assert.Equal(100, Scenes.Get<CContrllMode0>("Mode0Ctrl").GetState());
		Assert.False(music.isPlaying);
		Scenes.ClickGUI(440f, 250f);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(2, Scenes.Get<CContrllMode0>("Mode0Ctrl").GetState());
		Assert.Null(GameObject.Find("MainMenu(Clone)"));
		// The music starts again within half a second of resuming.
		Host.Run(0.5f);
		Assert.True(music.isPlaying);

		game.Score = 300;
		Pause();
		Scenes.ClickGUI(280f, 250f);
		Assert.Equal("MenuScene", Application.loadedLevelName);
		// Leaving resets the score to 0 and the time scale to 1.
		Assert.Equal(0, game.Score);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void PauseInMode2ResumesItsState()
	{
		game = Scenes.Start(2);
		Scenes.Mode2();
		CContrllMode2 mode = Scenes.Play<CContrllMode2>("ModeScene_2", "Mode2Ctrl", "DoorEff2", m => m.GetState() == -1);
		// Waits until the pause button is shown before pausing.
		Scenes.Until(() => Scenes.Get<Renderer>("Pause").enabled);
		Pause();
		Assert.Equal(100, mode.GetState());
		Scenes.ClickGUI(440f, 250f);
		Assert.Equal(-1, mode.GetState());
	}

	[Fact]
	public void TimeOutStopsTheMusicAndOpensOverScene()
	{
		game = Scenes.Start(0);
		Scenes.Mode0();
		CContrllMode0 mode = Scenes.Play<CContrllMode0>("ModeScene_0", "Mode0Ctrl", "DoorEff", m => m.GetState() == 2);
		AudioSource music = Scenes.Get<AudioSource>("Pause");
		Scenes.Until(() => music.isPlaying);
		// At 0.02 the bar is almost empty and runs out within a few frames.
		Scenes.Get<CTimeProgress>("Timebar").SetScale(0.02f);
		Scenes.Until(() => GameObject.Find("TimeOut(Clone)") != null);
		Transform word = GameObject.Find("TimeOut(Clone)").transform;
		// A squared distance above 20 puts the word more than about 4.47 units from the origin;
		// after 1.1 s it is within about 0.32.
		Assert.True(word.position.sqrMagnitude > 20f);
		Assert.Equal(5, mode.GetState());
		Host.Frame();
		Assert.False(music.isPlaying);
		Host.Run(1.1f);
		Assert.True(word.position.sqrMagnitude < 0.1f);
		Host.Run(1.8f);
		// About 2.9 s after the time-out the mode's level is still open; OverScene must follow
		// within three more seconds.
		Assert.Equal("ModeScene_0", Application.loadedLevelName);
		Scenes.Until(() => Application.loadedLevelName == "OverScene", 3f);
	}

	[Fact]
	public void TimeOutInMode3StopsTheRound()
	{
		game = Scenes.Start(3);
		Scenes.Mode3();
		CContrllMode3 mode = Scenes.Play<CContrllMode3>("ModeScene_3", "Mode3Ctrl", "DoorEff3", m => m.GetState() == 2);
		Scenes.Get<CTimeProgress>("Timebar").SetScale(0.02f);
		Scenes.Until(() => GameObject.Find("TimeOut(Clone)") != null);
		Assert.Equal(3, mode.GetState());
	}

	[Fact]
	public void GameOverTextGrowsThenOpensOverScene()
	{
		game = Scenes.Start(0);
		Scenes.Mode0();
		Scenes.Play<CContrllMode0>("ModeScene_0", "Mode0Ctrl", "DoorEff", m => m.GetState() == 2);
		game.PlayerLife = 1;
		Scenes.Click(new Vector3(0f, 3f, 0f));
		Transform over = GameObject.Find("OverText(Clone)").transform;
		// The game-over text grows to a scale of at least 1.19 before the level changes.
		Scenes.Until(() => over.localScale.x >= 1.19f);
		Host.Run(2.8f);
		Assert.Equal("ModeScene_0", Application.loadedLevelName);
		Scenes.Until(() => Application.loadedLevelName == "OverScene", 4f);
	}
}
