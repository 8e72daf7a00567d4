/*
 * Exercises score saving and the ranking screen against the in-process dreamlo replacement. The
 * constructor reserves a loopback port and points the process-wide default HTTP proxy at it, so
 * requests for dreamlo.com land on the server that Start launches there. Dispose stops that server
 * and restores the old proxy. Tests that never call Start or Up have nothing listening on that
 * port, which is how the failed-link case is reached.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using Xunit;

// The game's HTTP reaches the dreamlo replacement through the proxy setting, on a free loopback port.
public class BoardTests : IDisposable
{
	CGameMain game = Scenes.Start();
	/// <summary>
	/// Captured before the constructor replaces it, so Dispose can put back the process-wide
	/// setting for later test classes.
	/// </summary>
	IWebProxy proxy = HttpClient.DefaultProxy;
	WebApplication server;
	int port;

	public BoardTests()
	{
		// Binding to port 0 lets the OS choose a free port; the listener is stopped at once so the
		// server can bind that port later.
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
		Scenes.Boards();
	}

	public void Dispose()
	{
		// server stays null in tests that never call Start.
		if (server != null) server.StopAsync().Wait();
		HttpClient.DefaultProxy = proxy;
	}

	// Started and warmed up with one request through the proxy, as the game sends them.
	void Start()
	{
		// The "--urls" argument makes the ASP.NET Core host listen on the reserved port.
		server = CDreamlo.Create(new[] { "--urls", "http://127.0.0.1:" + port });
		server.StartAsync().Wait();
		// This throws unless boards.txt lists the mode 0 public code, because the server answers
		// NotFound and GetStringAsync fails on it.
		Board(0);
	}

	void Up()
	{
		Start();
		CBroad board = Scenes.Get<CBroad>("BoradObj0");
		board.AddHiScore("Bob", 30000);
		board.AddHiScore("Ann Lee", 25000);
		// Half a second of frames gives both adds time to reach the server before the board is
		// read.
		Host.Run(0.5f);
	}

	// A board as the server lists it.
	static string Board(int mode)
	{
		// The dreamlo.com host is reached only through the default proxy, which forwards to the
		// local server's /lb/{code}/pipe route.
		return new HttpClient().GetStringAsync("http://dreamlo.com/lb/YOUR_PUBLIC_CODE_MODE" + mode + "/pipe/").Result;
	}

	static string Line(int i) { return Scenes.Get<GUIText>("Line" + i).text; }

	[Fact]
	public void ScoreIsSavedToTheModesBoardThenRankingOpens()
	{
		Start();
		game.PlayerName = "Ann Lee";
		game.Score = 25000;
		Scenes.Open("OverScene");
		Host.Frame();
		GUIText score = Scenes.Get<GUIText>("Scoretxt");
		Assert.Equal("Score: 25000", score.text);
		Host.Run(0.6f);
		Assert.False(score.enabled);
		// A click just after the score text hides leaves the level unchanged; only after five more
		// seconds does the same click open RankScene.
		Scenes.Click(GameObject.Find("Save").transform);
		Assert.Equal("OverScene", Application.loadedLevelName);
		Host.Run(5f);
		Scenes.Click(GameObject.Find("Save").transform);
		Assert.Equal("RankScene", Application.loadedLevelName);
		// The listing puts the highest score first, so with one entry the text starts with that
		// name and score.
		Assert.StartsWith("Ann Lee|25000|", Board(0));

		game.GameMode = 2;
		game.Score = 700;
		Scenes.Open("OverScene");
		Host.Run(1f);
		// Opening OverScene sends nothing by itself, so the mode 2 board stays empty.
		Assert.Equal(string.Empty, Board(2));
	}

	[Fact]
	public void RankingListsTheBoardHighestFirstAndDrags()
	{
		Up();
		Scenes.Open("RankScene");
		Host.Frame();
		Assert.Equal("1.服务器连接中/please wait a moment...", Line(0));
		Host.Run(4.5f);
		// Each line is rank, name::score--date, where the date is the M/d/yyyy part of the
		// server's stamp followed by a space.
		Assert.Matches("^1[.]Bob::30000--[0-9/]+ ", Line(0));
		Assert.StartsWith("2.Ann Lee::25000--", Line(1));
		// Only two entries exist, so the third line holds just its rank.
		Assert.Equal("3.", Line(2));
		Assert.NotNull(GameObject.Find("Linked(Clone)"));

		Vector3 at = new Vector3(400f, 240f, 0f);
		Host.Move(at);
		Host.Frame();
		Host.Press(at);
		for (int i = 1; i < 5; i++)
		{
			Host.Move(at - new Vector3(200f * i, 0f, 0f));
			Host.Frame();
		}
		// After a press at (400, 240) and four 200-pixel steps to the left, the list is expected
		// at x −2.7 and its background at −1.
		Assert.Equal(-2.7f, GameObject.Find("Rank").transform.position.x, 3);
		Assert.Equal(-1f, GameObject.Find("Rankbg").transform.position.x, 3);
	}

	[Fact]
	public void RankingSaysTheLinkFailedAndAClickRetries()
	{
		Scenes.Open("RankScene");
		Host.Run(4.6f);
		// With no server, the fifth line shows the failure text and the Failed prefab (info[1]) is
		// spawned.
		Assert.Equal("5.网络连接失败/Link to server failed...", Line(4));
		Assert.NotNull(GameObject.Find("Failed(Clone)"));

		Up();
		Scenes.Click(GameObject.Find("Rank").transform);
		Assert.StartsWith("1.服务器连接中", Line(0));
		Host.Run(4.6f);
		Assert.StartsWith("1.Bob::30000--", Line(0));
	}
}
