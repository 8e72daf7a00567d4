/*
 * Covers mode 3, where the tiles sit in a wide picture that can be dragged and a time bar runs
 * down. The constructor opens the level for each test and waits for state 2, the state in which
 * picks are made. Speed measures how much of the bar drains in one second of frames, and the tests
 * compare it with expected rates.
 */
using System;
using UnityEngine;
using Xunit;

public class Mode3Tests
{
	CGameMain game = Scenes.Start(3);
	CContrllMode3 mode;
	CPartobjEvt target;
	CTimeProgress bar;

	public Mode3Tests()
	{
		Scenes.Mode3();
		mode = Scenes.Play<CContrllMode3>("ModeScene_3", "Mode3Ctrl", "DoorEff3", m => m.GetState() == 2);
		target = Scenes.Get<CPartobjEvt>("mode3part");
		bar = Scenes.Get<CTimeProgress>("Timebar");
	}

	static CPartobjEvt[] Tiles()
	{
		return Array.ConvertAll(GameObject.FindGameObjectsWithTag("SpotTag"), g => g.GetComponent<CPartobjEvt>());
	}

	/// <summary>
	/// Same operator order as in Mode2Tests, but without a collider filter.
	/// </summary>
	CPartobjEvt Tile(bool right) { return Array.Find(Tiles(), t => t.GetRnd() == target.GetRnd() == right); }

	float Speed()
	{
		float before = bar.GetScale();
		Host.Run(1f);
		return before - bar.GetScale();
	}

	[Fact]
	public void MatchingTileScoresAndANewRoundStartsWithAFullBar()
	{
		// At the start the bar drains about 0.08 per second.
		Assert.InRange(Speed(), 0.07f, 0.09f);
		Assert.All(Tiles(), t => Assert.Same(t.sprites[t.GetRnd()], t.GetComponent<SpriteRenderer>().sprite));
		Assert.Same(target.sprites[target.GetRnd()], target.GetComponent<SpriteRenderer>().sprite);

		Scenes.Click(Tile(true).transform);
		Assert.Equal(100, game.Score);
		Assert.Equal(1, game.Level);
		Host.Run(1.45f);
		Assert.Equal(4, mode.GetState());
		Scenes.Until(() => mode.GetState() == 0);
		// A match scores 100 and sets Level to 1; at 1.45 s the state is 4, then 0 with the bar
		// refilled to 1, then 2 again.
		Assert.Equal(1f, bar.GetScale());
		Scenes.Until(() => mode.GetState() == 2);
	}

	[Fact]
	public void DraggingMovesThePictureWithinItsBoundsAndIsNoClick()
	{
		Transform parts = GameObject.Find("Mode3partes").transform, bg = GameObject.Find("Mode3bg").transform;
		// The drag starts on the right tile, yet the score stays 0, so a drag counts as no click.
		Vector3 at = Camera.main.WorldToScreenPoint(Tile(true).transform.position);
		Host.Move(at);
		Host.Frame();
		Host.Press(at);
		Host.Frame();
		Host.Move(at + new Vector3(100f, 0f, 0f));
		Host.Frame();
		// The first 100-pixel step moves the picture to x 5 and the background to 0.75, 0.15 of
		// the picture's move; after eight more steps they stop at 18.1 and 2.4.
		Assert.Equal(5f, parts.position.x, 3);
		Assert.Equal(0.75f, bg.position.x, 3);
		for (int i = 2; i < 10; i++)
		{
			Host.Move(at + new Vector3(100f * i, 0f, 0f));
			Host.Frame();
		}
		Host.Release();
		Host.Frame();
		Assert.Equal(18.1f, parts.position.x, 3);
		Assert.Equal(2.4f, bg.position.x, 3);
		Assert.Equal(0, game.Score);

		// On Android the touch delta is read: −60 pixels moves the picture by −4 and the
		// background by −0.6, the same 0.15 ratio.
		Application.platform = RuntimePlatform.Android;
		Host.Touches(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(-60f, 0f) });
		Host.Frame();
		Assert.Equal(14.1f, parts.position.x, 3);
		Assert.Equal(1.8f, bg.position.x, 3);
	}

	[Fact]
	public void WrongTileCostsALifeAndTheLastEndsTheGame()
	{
		Scenes.Click(Tile(false).transform);
		Assert.Equal(4, game.PlayerLife);
		Assert.Equal(2, mode.GetState());
		game.PlayerLife = 1;
		Scenes.Click(Tile(false).transform);
		Assert.NotNull(GameObject.Find("OverText(Clone)"));
		// In mode 3 the last life ends play in state 3.
		Assert.Equal(3, mode.GetState());
	}

	[Fact]
	public void EveryFifteenLevelsTheBarRunsFasterUpToItsCap()
	{
		// Worked example: Level starts at 0, so adding 14 and matching gives 15, 30, 45 and 60.
		// Each fifteen levels adds 0.02 per second to the rate, capped at 0.14, so level 60 drains
		// like level 45.
		foreach (float speed in new[] { 0.10f, 0.12f, 0.14f, 0.14f })
		{
			game.Level += 14;
			Scenes.Click(Tile(true).transform);
			Scenes.Until(() => mode.GetState() == 2);
			Assert.InRange(Speed(), speed - 0.005f, speed + 0.005f);
		}
	}

	[Fact]
	public void EveryThirteenthMatchInARowGivesAnHourglass()
	{
		for (int i = 1; i <= 13; i++)
		{
			// HelpTime stays 2 through twelve matches; the thirteenth in a row adds one.
			Assert.Equal(2, game.HelpTime);
			Scenes.Click(Tile(true).transform);
			Scenes.Until(() => mode.GetState() == 2);
		}
		Assert.Equal(3, game.HelpTime);
	}

	[Fact]
	public void HourglassFillsALowBarWhileAnyAreLeft()
	{
		// State 5 is where mode 3 waits while the hourglass refills the bar.
		Mode0Tests.Hourglass(game, mode.GetState, 5);
	}
}
