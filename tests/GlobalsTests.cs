using System.IO;
using UnityEngine;
using Xunit;

public class GlobalsTests : GameTest
{
	static Globals NewGlobals()
	{
		return new GameObject("Global").AddComponent<Globals>();
	}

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
		using (BinaryWriter w = new BinaryWriter(File.Create(Path.Combine(dataDir, "TruckSim.dat"))))
		{
			w.Write("1.09");
			w.Write(5);
		}
		Globals fresh = NewGlobals();
		Assert.False(fresh.player_EnableAccelerator);
		Assert.Equal(80, fresh.SoundFxValue);
		for (int i = 0; i < 5; i++)
		{
			Assert.Equal(1, fresh.LeagueLock[i]);
			Assert.Equal(1, fresh.gameLeague[i, 0]);
			Assert.Equal(0, fresh.gameLeague[i, 1]);
			Assert.Equal(0, fresh.loadedgameLeague[i]);
		}
	}
}
