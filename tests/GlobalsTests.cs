/*
 * Checks Globals against the progress file TruckSim.dat in the data folder and against the
 * asset-bundle download flow. The tests cover four things: a save and reload round trip, a save of
 * another version falling back to defaults, a failed bundle download reported through the message
 * panel, and a pause/resume cycle that saves and restarts a download already under way.
 * Engine.Reset drops every object between steps, so values can only carry over through the file.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class GlobalsTests : GameTest
{
	[Fact]
	public void ProgressIsSavedAndLoadedBackAndAnotherVersionKeepsDefaults()
	{
		Globals g = NewGlobals();
		g.player_EnableAccelerator = true;
		g.player_leftControl = true;
		g.SoundFxValue = 30;
		g.MusicValue = 40;
		g.CurrentLiga = 3;
		g.gameLeague[0, 1] = 1;
		g.gameLeagueStar[0, 0] = 3;
		g.loadedgameLeague[2] = 2;
		g.Save();

		// The second Globals can get these values back only by loading what Save wrote.
		Engine.Reset();
		Globals loaded = NewGlobals();
		Assert.True(loaded.player_EnableAccelerator);
		Assert.True(loaded.player_leftControl);
		Assert.Equal(30, loaded.SoundFxValue);
		Assert.Equal(40, loaded.MusicValue);
		Assert.Equal(3, loaded.CurrentLiga);
		Assert.Equal(1, loaded.gameLeague[0, 1]);
		Assert.Equal(3, loaded.gameLeagueStar[0, 0]);
		Assert.Equal(2, loaded.loadedgameLeague[2]);

		Engine.Reset();
		// The file is overwritten with a different version string followed by one int. The asserts
		// below show that the loader then keeps every default.
		using (BinaryWriter w = new BinaryWriter(File.Create(Path.Combine(dataDir, "TruckSim.dat"))))
		{
			w.Write("1.09");
			w.Write(5);
		}
		Globals fresh = NewGlobals();
		Assert.False(fresh.player_EnableAccelerator);
		Assert.Equal(80, fresh.SoundFxValue);
		// These are the defaults for each of five leagues: unlocked, first level open, second
		// level closed, nothing downloaded.
		for (int i = 0; i < 5; i++)
		{
			Assert.Equal(1, fresh.LeagueLock[i]);
			Assert.Equal(1, fresh.gameLeague[i, 0]);
			Assert.Equal(0, fresh.gameLeague[i, 1]);
			Assert.Equal(0, fresh.loadedgameLeague[i]);
		}
	}

	[Fact]
	public void MissingBundleShowsTheDownloadErrorAndFreesTheLeagueList()
	{
		Globals g = NewGlobals();
		GameObject panel = new GameObject("MessagePanel");
		g.MessagePanel = panel;
		g.msgHelper = panel.AddComponent<MessageBoxHelper>();
		g.msgHelper.textlabel = panel.AddComponent<UILabel>();
		panel.SetActive(false);
		g.DownloadScreen = new GameObject("DownloadPanel");
		new GameObject("alsoFelirat").AddComponent<UILabel>();
		// No liga09 bundle is expected in the bundle folder, so the download fails and the game
		// shows its 404 message.
		g.url = "https://bundles.example/liga09.unity3d";

		g.loadWWWAssets(1);
		Assert.True(g.bAssetsBeginLoading);
		Frames(10);

		Assert.True(panel.activeSelf);
		Assert.True(g.bMessagePanelOpened);
		Assert.Equal("404 Not Found", g.msgHelper.textlabel.text);
		Assert.False(g.bAssetsBeginLoading);
		Assert.False(g.DownloadScreen.activeSelf);
	}

	[Fact]
	public void PauseSavesAndResumeRestartsAnInterruptedDownload()
	{
		Globals g = NewGlobals();
		g.version = 5;
		UILabel label = new GameObject("alsoFelirat").AddComponent<UILabel>();
		g.url = "https://bundles.example/liga02.unity3d";
		g.loadWWWAssets(2);
		Frames(1);
		// After one frame the download is a quarter done, so the pause below arrives while it is
		// still running.
		Assert.Equal(0.25f, AssetBundleManager.GetDownloadPercent());
		string save = Path.Combine(dataDir, "TruckSim.dat");
		// The save is deleted first, so the File.Exists check proves that the pause itself wrote
		// it.
		File.Delete(save);

		Engine.Broadcast("OnApplicationPause", true);
		Assert.True(File.Exists(save));
		Engine.Broadcast("OnApplicationPause", false);
		Assert.Equal(0f, AssetBundleManager.GetDownloadPercent());
		Assert.Equal(2, g.currloadingLiga);

		Frames(10);
		Assert.False(g.bAssetsBeginLoading);
		Assert.True(g.bAssetsLoaded);
		// A value of -1 means no league is loading any more.
		Assert.Equal(-1, g.currloadingLiga);
		Assert.Equal("Select your truck to play", label.text);
		Assert.NotNull(AssetBundleManager.getAssetBundle(g.url, 5));
	}
}
