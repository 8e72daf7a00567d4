/*
 * Plays the spot-the-difference modes 0 and 1 on the levels built by Scenes.Mode0. Play starts a
 * run in the given mode, registers the levels and opens the door, returning once the controller
 * reports state 2, the state in which these tests click. Spot tells the two same-named spots apart
 * by the side of their picture's parent. Hourglass is shared with Mode3Tests, which pass their own
 * controller state and helping-state number.
 */
using System;
using UnityEngine;
using Xunit;

public class Mode0Tests
{
	CGameMain game;
	CContrllMode0 mode;

	void Play(int gameMode)
	{
		game = Scenes.Start(gameMode);
		Scenes.Mode0();
		mode = Scenes.Play<CContrllMode0>("ModeScene_" + gameMode, "Mode0Ctrl", "DoorEff", m => m.GetState() == 2);
	}

	static Transform Spot(string name, bool left)
	{
		// The condition parses as (x < 0) == left, since < binds tighter than ==: the left picture
		// is the one whose parent lies left of 0.
		return Array.Find(GameObject.FindGameObjectsWithTag("SpotTag"), g => g.name == name && g.transform.parent.position.x < 0 == left).transform;
	}

	static string Text(string name) { return Scenes.Get<GUIText>(name).text; }

	static Sprite Digit(int id) { return Scenes.Get<SpriteRenderer>("Digit" + id).sprite; }

	[Fact]
	public void FindingEverySpotGivesTheBonusThenTheNextPair()
	{
		Play(0);
		Transform left = Spot("Spot0", true), right = Spot("Spot0", false);
		Scenes.Click(left);
		// The score text is padded to seven digits; one spot is worth 100.
		Assert.Equal("0000100", Text("Scoretxt"));
		// Finding a spot on either picture disables the colliders on both and draws a circle over
		// each.
		Assert.False(left.collider.enabled);
		Assert.False(right.collider.enabled);
		Assert.Equal(left.position, left.parent.FindChild("DrawCircle(Clone)").position);
		Assert.Equal(right.position, right.parent.FindChild("DrawCircle(Clone)").position);

		Scenes.Click(Spot("Spot1", true));
		Scenes.Until(() => GameObject.Find("BonusesBg(Clone)") != null);
		Host.Frame();
		Assert.Equal(new[] { "500", "300", "200" }, new[] { Text("Txt0"), Text("Txt1"), Text("Txt2") });
		int timeBonus = int.Parse(Text("Txt3"));
		Assert.InRange(timeBonus, 800, 1000);
		Scenes.Until(() => game.Level == 2);
		// Worked example: two spots make 200, the bonus texts show 500, 300 and 200 for 5 lives, 3
		// magnifiers and 2 hourglasses, and the time bonus comes on top, so a time bonus of 900
		// gives 200 + 900 + 1000 = 2100.
		Assert.Equal(200 + timeBonus + (5 + 3 + 2) * 100, game.Score);
		// The next pair's spots are clickable again.
		Assert.True(Spot("Spot0", true).collider.enabled);
	}

	[Fact]
	public void NoPairComesTwice()
	{
		Play(0);
		var seen = new System.Collections.Generic.HashSet<string>();
		// Rounds 2 to 15 cover fourteen pairs; HashSet.Add returns false on a repeated picture
		// name, which fails the assert.
		for (int round = 2; round < 16; round++)
		{
			Assert.True(seen.Add(Spot("Spot0", true).parent.name));
			Scenes.Click(Spot("Spot0", true));
			Scenes.Click(Spot("Spot1", true));
			// Waiting for both the new level and state 2 keeps the next clicks from landing during
			// the change.
			Scenes.Until(() => game.Level == round && mode.GetState() == 2);
		}
	}

	[Fact]
	public void BackgroundClickCostsALifeOncePerWhileAndTheLastEndsTheGame()
	{
		Play(0);
		Animator cam = Camera.main.GetComponent<Animator>();
		// The point (0, 3) hits only the 16-by-10 background collider, not a spot.
		Scenes.Click(new Vector3(0f, 3f, 0f));
		Assert.Equal(4, game.PlayerLife);
		// Digit0 shows the lives, so after one loss it holds Digits[4]; the camera's animstate
		// goes to 1.
		Assert.Same(Scenes.Digits[4], Digit(0));
		Assert.Equal(1, cam.GetInteger("animstate"));
		// A second click while animstate is 1 costs nothing; 1.5 s later it is back at 0.
		Scenes.Click(new Vector3(0f, 3f, 0f));
		Assert.Equal(4, game.PlayerLife);
		Host.Run(1.5f);
		Assert.Equal(0, cam.GetInteger("animstate"));

		game.PlayerLife = 1;
		Scenes.Click(new Vector3(0f, 3f, 0f));
		Assert.Equal(0, game.PlayerLife);
		Assert.NotNull(GameObject.Find("OverText(Clone)"));
		// Losing the last life spawns the game-over text and puts the controller in state 5.
		Assert.Equal(5, mode.GetState());
	}

	[Fact]
	public void MagnifierFindsASpotWhileAnyAreLeft()
	{
		Play(0);
		// Using the magnifier takes HelpGlass from 3 to 2; after 1.5 s Eff2 stands on Spot0 while
		// it is still clickable, and a second later both its colliders are off.
		Scenes.Click(GameObject.Find("Glass").transform);
		Assert.Equal(2, game.HelpGlass);
		Assert.Same(Scenes.Digits[2], Digit(2));
		Host.Run(1.5f);
		Assert.Equal(Spot("Spot0", true).position, GameObject.Find("Eff2(Clone)").transform.position);
		Assert.True(Spot("Spot0", true).collider.enabled);
		Host.Run(1f);
		Assert.False(Spot("Spot0", true).collider.enabled);
		Assert.False(Spot("Spot0", false).collider.enabled);
		Assert.Equal(2, mode.GetState());

		// With no magnifiers left, a click finds no spot within three seconds.
		game.HelpGlass = 0;
		Scenes.Click(GameObject.Find("Glass").transform);
		Host.Run(3f);
		Assert.Equal(2, mode.GetState());
		Assert.True(Spot("Spot1", true).collider.enabled);
	}

	[Fact]
	public void HourglassFillsALowBarWhileAnyAreLeft()
	{
		Play(0);
		// State 6 is where mode 0 waits while the hourglass refills the bar.
		Hourglass(game, mode.GetState, 6);
	}

	// Modes 0 and 3: the hourglass helps only a low bar, while any are left; play waits in its state until the bar is full; each use spins as long, from upright.
	internal static void Hourglass(CGameMain game, Func<int> state, int helping)
	{
		CTimeProgress bar = Scenes.Get<CTimeProgress>("Timebar");
		Transform sand = GameObject.Find("Sand").transform;
		// With a full bar the click spends nothing, so HelpTime stays 2.
		Scenes.Click(sand);
		Assert.Equal(2, game.HelpTime);

		// A bar at 0.15 is low enough for the next click to spend an hourglass.
		bar.SetScale(0.15f);
		Scenes.Click(sand);
		Assert.Equal(1, game.HelpTime);
		Assert.True(sand.GetComponent<CTimeSandEvt>().enabled);
		Assert.Equal(helping, state());
		// Play stays in the helping state until the bar reaches at least 0.99, then returns to 2.
		Scenes.Until(() => state() == 2);
		Assert.True(bar.GetScale() >= 0.99f);

		CTimeSandEvt turning = sand.GetComponent<CTimeSandEvt>();
		// Waiting for the previous spin to end lets the next one be watched from its start.
		Scenes.Until(() => !turning.enabled);
		bar.SetScale(0.15f);
		Scenes.Click(sand);
		Scenes.Until(() => sand.rotation.w < 1f);
		// On the first turning frame rotation.w is below 1 but above 0.99, so the spin began
		// upright; three seconds later it is still turning.
		Assert.True(sand.rotation.w > 0.99f);
		Host.Run(3f);
		Assert.True(turning.enabled);
		Scenes.Until(() => state() == 2);

		// After two uses none remain, and a click on a low bar leaves play in state 2.
		Assert.Equal(0, game.HelpTime);
		bar.SetScale(0.15f);
		Scenes.Click(sand);
		Assert.Equal(2, state());
	}

	[Fact]
	public void Mode1MirrorsTheRightPicture()
	{
		Play(1);
		Transform right = Spot("Spot0", false);
		// Mode 1 mirrors the right picture with a parent scale of −1; scoring its spot also
		// disables the left one.
		Assert.Equal(-1f, right.parent.localScale.x);
		Assert.Equal(new Vector3(3.7f, 1f, 0f), right.position);
		Scenes.Click(right);
		Assert.Equal(100, game.Score);
		Assert.False(Spot("Spot0", true).collider.enabled);
	}
}
