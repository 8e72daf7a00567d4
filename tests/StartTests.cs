/*
 * Runs the start object twice: with no saved name it loads UIScene, and with a saved name it loads
 * MenuScene holding that name.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartOpensNameEntryOrMenuWithTheSavedName()
	{
		Scenes.Start();
		new GameObject("GameStart").AddComponent<CGameStart>();
		// The scene must change after 1.45 seconds but by 1.55.
		Host.Run(1.45f);
		Assert.Equal(string.Empty, Application.loadedLevelName);
		Host.Run(0.1f);
		Assert.Equal("UIScene", Application.loadedLevelName);

		Scenes.Start();
		// The name is saved percent-encoded, and the player name is expected decoded.
		PlayerPrefs.SetString("UGISPOTNAME01", "Ann%20Lee");
		new GameObject("GameStart").AddComponent<CGameStart>();
		Scenes.Until(() => Application.loadedLevelName != string.Empty);
		Assert.Equal("MenuScene", Application.loadedLevelName);
		Assert.Equal("Ann Lee", CGameMain.Instance.PlayerName);
		Assert.NotNull(GameObject.Find("GameMain"));
		Assert.NotNull(Scenes.Get<CBroad3>("BoradObj3"));
	}
}
