/*
 * Exercises the main menu from a fresh 1920x1080 start. The tests cover the version label, the GUI
 * scale and aspect flags, panel navigation, options saved to the progress file, the Wi-Fi-gated
 * league download and level list, practice loading, the store link and quit, and the ad and
 * analytics plugin calls. Each test acts through Player commands and checks objects by name.
 * Plugin calls are checked through the console text that Play or Capture collected.
 */
using UnityEngine;
using Xunit;

/// <summary>Jobs 1 to 8: the main menu as a player uses it.</summary>
public class MainMenuTests : GameTest
{
	public MainMenuTests()
	{
		Player.Start(1920, 1080);
	}

	[Fact]
	public void StartShowsTheMenuWithVersionScaledGuiAndAspectFlags()
	{
		Assert.Equal("Version 1.10", Get<UILabel>("VersionLabel").text);
		Assert.Equal(0.703125f, GameObject.Find("UIRoot").transform.localScale.x, 4);
		// A 16:9 screen sets only bIphone5 of the three layout flags.
		Assert.True(Global.bIphone5);
		Assert.False(Global.bNormal || Global.b16per10);
		Assert.True(Shown("MainMenuPanel"));
		Assert.False(Shown("OptionsPanel"));
	}

	[Fact]
	public void MenuNavigatesBetweenPanels()
	{
		MainMenu menu = Get<MainMenu>("MainMenu");
		Play("click PlayButton");
		Assert.Equal(1, menu.CurrentMenuState);
		Assert.False(Shown("MainMenuPanel"));
		Play("click GameSelectBackButton", "click OptionsButton");
		Assert.True(Shown("OptionsPanel"));
		Play("click CreditsButton");
		Assert.True(Shown("CreditsPanel"));
		Assert.False(Shown("OptionsPanel"));
		Play("click CreditsBackButton");
		Assert.True(Shown("OptionsPanel"));
		Play("click OptionsBackButton");
		Assert.True(Shown("MainMenuPanel"));
		Play("click PlayButton", "click LeagueModeButton");
		Assert.True(Shown("LeaguePanel"));
		Play("click LeagueBackButton");
		// Back from the league list returns to state 1, the panel that Play opened, not to the
		// main menu.
		Assert.Equal(1, menu.CurrentMenuState);
	}

	[Fact]
	public void OptionsAreSavedOnBackToMainMenu()
	{
		// The music and SFX sliders take values from 0 to 1 and are saved from 0 to 100, so 0.25
		// becomes 25 and 0.5 becomes 50. Sensitivity keeps the raw 0.3.
		Play("click OptionsButton", "click acceleratorOnOF", "click LeftControl", "slide Slider_music 0.25", "slide Slider_sfx 0.5", "slide Slider_sen 0.3", "click shadowOn");
		Assert.True(GameObject.Find("acceleratorOnOF").transform.GetChild(1).gameObject.activeSelf);
		Assert.False(GameObject.Find("kormanyOnOf").transform.GetChild(1).gameObject.activeSelf);
		Assert.Equal(1, QualitySettings.GetQualityLevel());
		Assert.Equal(0.3f, Global.accSenssitivity);
		// Options reach the file when the player leaves the options panel, and the reset below
		// proves that they were saved.
		Play("click OptionsBackButton");

		Engine.Reset();
		Globals loaded = NewGlobals();
		Assert.True(loaded.player_EnableAccelerator);
		Assert.True(loaded.player_leftControl);
		Assert.Equal(25f, loaded.MusicValue);
		Assert.Equal(50f, loaded.SoundFxValue);
	}

	[Fact]
	public void LeagueChoiceNeedsWifiThenDownloadsAndListsLevels()
	{
		Play("click PlayButton", "click LeagueModeButton");
		Assert.Equal(0.4f, Get<UISlicedSprite>("Background").color.r);
		Play("net carrier", "click NoviceButton");
		Assert.Equal("No Internet access! Please try again later.", Get<UILabel>("MessageText").text);
		Play("click TankerButton", "click XXLButton");
		// While the message is showing, clicks on other league buttons leave CurrentLiga at 1.
		Assert.Equal(1, Global.CurrentLiga);
		Play("click MessageOkButton");
		Assert.False(Shown("MessagePanel"));

		Play("net wifi", "click NoviceButton");
		Assert.True(Shown("DownloadPanel"));
		// During the download the other league buttons have their colliders off, so the player
		// reports that a click there takes no touches.
		Assert.False(Get<BoxCollider>("TankerButton").enabled);
		Assert.Contains("takes no touches", Play("click TankerButton"));
		// One frame in, the progress bar reads a quarter. The 0.2-second wait lets the download
		// finish.
		Assert.Equal(0.25f, Get<UISlider>("DProgressBar").sliderValue);
		Play("wait 0.2");
		Assert.False(Shown("DownloadPanel"));
		Assert.True(Shown("LevelByLevelPanel"));
		Assert.Equal("Novice league - select your level to play", Get<UILabel>("LeagueName").text);
		Play("click LevelBackButton");
		// Going back restores the header text, the buttons' colour and their colliders.
		Assert.Equal("Select your truck to play", Get<UILabel>("alsoFelirat").text);
		Assert.Equal(1f, GameObject.Find("NoviceButton").transform.GetChild(0).GetComponent<UISlicedSprite>().color.r);
		Assert.True(Get<BoxCollider>("TankerButton").enabled);
	}

	[Fact]
	public void LevelListShowsLocksAndStarsAndLoadsOnlyUnlockedLevels()
	{
		// With two stars on level 1, that level shows stars2. Level 2 is open and shows its
		// number, and level 3 is locked. Clicking level 3 keeps CurreltLevel at 1 and leaves the
		// list open.
		Global.gameLeagueStar[0, 0] = 2;
		OpenLeague("NoviceButton");
		Transform level1 = GameObject.Find("Level1").transform, level3 = GameObject.Find("Level3").transform;
		Assert.Equal("number", FirstShown(GameObject.Find("Level2").transform, "number"));
		Assert.Equal("stars2", FirstShown(level1, "stars"));
		Assert.Equal("lock", FirstShown(level3, "lock"));
		Play("click Level3");
		Assert.Equal(1, Global.CurreltLevel);
		Assert.True(Shown("LevelByLevelPanel"));

		Play("click Level2");
		Assert.True(Shown("Loadscreen"));
		Play("wait 0.05");
		Assert.Equal("liga1_level02", Engine.LoadedLevel);
		Assert.True(Shown("truck_speedy"));
	}

	/// <summary>
	/// Returns the name of the first active child whose name starts with prefix, or null if there
	/// is none.
	/// </summary>
	static string FirstShown(Transform button, string prefix)
	{
		for (int i = 0; i < button.childCount; i++)
			if (button.GetChild(i).gameObject.activeSelf && button.GetChild(i).name.StartsWith(prefix))
				return button.GetChild(i).name;
		return null;
	}

	[Fact]
	public void PracticeLoadsTheTrackWithTheChosenLeaguesTruck()
	{
		// Practice with the XXL league loads the practice track with truck5 as the player's car,
		// and truck1 is absent.
		Play("click PlayButton", "click PracticeModeButton", "click XXLButton", "wait 0.05");
		Assert.Equal("TruckParking_Level01", Engine.LoadedLevel);
		Assert.Equal("truck5", Get<GameMain>("Player").PlayerCar.name);
		Assert.False(Shown("truck1"));
	}

	[Fact]
	public void MoreGamesOpensTheStoreAndEscapeQuits()
	{
		Assert.Contains("OpenURL https://play.google.com/store/apps/developer?id=Quaderio+Productions", Play("click MoreGamesButton"));
		Assert.False(Engine.QuitRequested);
		// Run returns false for Escape, and the engine records a quit request.
		Assert.False(Player.Run("key Escape"));
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void AdsAndAnalyticsGoThroughThePlugins()
	{
		// Player.Start is captured here because the plugin set-up lines print during start, before
		// any Play call.
		string start = Capture(() => Player.Start(1920, 1080));
		Assert.Contains("AdMob init ADMOB_PUBLISHER_ID", start);
		Assert.Contains("Flurry onStartSession FLURRY_API_KEY", start);
		Assert.Contains("Chartboost cacheInterstitial", start);
		Assert.Contains("Flurry logEvent app_launch", start);
		Assert.Contains("AdMob createBanner smartBanner BottomCenter", start);
		string log = Play("click PlayButton", "click LeagueModeButton", "click DeliveryButton");
		Assert.Contains("Flurry logEvent driverleague_click control=manual, hand=left", log);
		Assert.Contains("Flurry logEvent delivery_truck", log);
	}
}
