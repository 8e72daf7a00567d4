/*
 * Covers the memory-tile mode on the level built by Scenes.Mode2. Play opens that level and
 * returns once the controller is in the requested state: −1 while the faces are shown, 3 once the
 * tiles are turned back and a pick is awaited. target is the tile shown below the layouts, and
 * Tile finds a still-clickable layout tile whose GetRnd matches it or not.
 */
using System;
using UnityEngine;
using Xunit;

public class Mode2Tests
{
	CGameMain game = Scenes.Start(2);
	CContrllMode2 mode;
	CPartobjEvt target;

	void Play(int state)
	{
		Scenes.Mode2();
		mode = Scenes.Play<CContrllMode2>("ModeScene_2", "Mode2Ctrl", "DoorEff2", m => m.GetState() == state);
		target = Scenes.Get<CPartobjEvt>("part1");
	}

	static CPartobjEvt[] Tiles()
	{
		return Array.ConvertAll(GameObject.FindGameObjectsWithTag("SpotTag"), g => g.GetComponent<CPartobjEvt>());
	}

	static Sprite Shown(CPartobjEvt tile) { return tile.GetComponent<SpriteRenderer>().sprite; }

	CPartobjEvt Tile(bool right)
	{
		// The condition parses as (t.GetRnd() == target.GetRnd()) == right, so right = false picks
		// a mismatching tile; tiles with a disabled collider are skipped.
		return Array.Find(Tiles(), t => t.GetRnd() == target.GetRnd() == right && t.collider.enabled);
	}

	[Fact]
	public void TilesShowTurnBackAndTheMatchingOneScores()
	{
		Play(-1);
		// After 0.6 s every tile shows its face, sprites[GetRnd()].
		Host.Run(0.6f);
		Assert.All(Tiles(), t => Assert.Same(t.sprites[t.GetRnd()], Shown(t)));
		// The state is still −1 at 1.9 s and 0 by 2.1 s.
		Host.Run(1.3f);
		Assert.Equal(-1, mode.GetState());
		Host.Run(0.2f);
		Assert.Equal(0, mode.GetState());
		Scenes.Until(() => mode.GetState() == 3);
		// In state 3 the layout tiles show sprites[0] while the target keeps its face.
		Assert.All(Tiles(), t => Assert.Same(t.sprites[0], Shown(t)));
		Assert.Same(target.sprites[target.GetRnd()], Shown(target));

		Scenes.Click(Tile(true).transform);
		Assert.Equal(100, game.Score);
		Scenes.Until(() => mode.GetState() == -3);
		// The next round replaces Layout0 with Layout1, and Num0 shows 2.
		Assert.NotNull(GameObject.Find("Layout1(Clone)"));
		Assert.Null(GameObject.Find("Layout0(Clone)"));
		Assert.Same(Scenes.Digits[2], Scenes.Get<SpriteRenderer>("Num0").sprite);
	}

	[Fact]
	public void StartButtonTurnsTheTilesBackAtOnce()
	{
		Play(-1);
		Host.Run(0.6f);
		// The start button ends the preview early: 0.6 s later every tile is turned back.
		Scenes.Click(GameObject.Find("Start").transform);
		Host.Run(0.6f);
		Assert.All(Tiles(), t => Assert.Same(t.sprites[0], Shown(t)));
	}

	[Fact]
	public void WrongTileCostsALifeAndTheLastEndsTheGame()
	{
		Play(3);
		CPartobjEvt wrong = Tile(false);
		Scenes.Click(wrong.transform);
		Assert.Equal(4, game.PlayerLife);
		// A wrong tile costs a life and is disabled, while play stays in state 3.
		Assert.False(wrong.collider.enabled);
		Assert.Equal(3, mode.GetState());

		game.PlayerLife = 1;
		// Re-enabled so the same wrong tile can be clicked again.
		wrong.collider.enabled = true;
		Scenes.Click(wrong.transform);
		Assert.NotNull(GameObject.Find("OverText(Clone)"));
		// On the last life the game-over text appears and the state becomes 4.
		Assert.Equal(4, mode.GetState());
	}

	[Fact]
	public void EveryEighthRightTileInARowGivesALife()
	{
		Play(3);
		for (int i = 1; i <= 8; i++)
		{
			// Lives stay at 5 through seven right picks; the eighth in a row adds one.
			Assert.Equal(5, game.PlayerLife);
			Scenes.Click(Tile(true).transform);
			Scenes.Until(() => mode.GetState() == 3);
		}
		Assert.Equal(6, game.PlayerLife);
	}
}
