/*
 * Plays whole levels through Player commands on a 1920x1080 screen and asserts on labels, cameras,
 * the truck's physics and the saved progress. The tests cover entering a Novice level from the
 * main menu, starting it, driving, steering, parking, colliding, pausing and finishing. The
 * helpers chain: StartLevel calls EnterLevel, which calls OpenLeague, and Park places the truck at
 * z 40, stops the engine and dismisses the tap prompt. Main and Car look their objects up by name
 * on every read, so after a level reload they give the new scene's components.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>Jobs 10 to 19: a level as a player plays it.</summary>
public class LevelTests : GameTest
{
	public LevelTests()
	{
		// The base constructor runs first, so every test starts from a reset engine and a fresh
		// data folder before the main menu is shown.
		Player.Start(1920, 1080);
	}

	static GameMain Main { get { return Get<GameMain>("Player"); } }
	static CarControll Car { get { return Get<CarControll>("truck_speedy"); } }

	static void EnterLevel(string level)
	{
		OpenLeague("NoviceButton");
		// The short wait lets the clicked level load before its start panel is checked.
		Play("click " + level, "wait 0.05");
	}

	static void StartLevel(string level = "Level1")
	{
		EnterLevel(level);
		Play("click StartlButton");
	}

	static string Park()
	{
		// z 40 is the spot the parking tests treat as inside the target. The output of all three
		// commands is returned so that callers can search it for log lines.
		return Play("place truck_speedy 0 0 40", "click StopEngineButton", "click TapToContinue");
	}

	[Fact]
	public void StartPanelTellsTheModeAndStartShowsTheHud()
	{
		EnterLevel("Level1");
		Assert.Equal("Welcome in the Parking League!", Get<UILabel>("TitleLabel").text);
		Assert.Equal("Start your engine!", Get<UILabel>("StartButtonLabel").text);
		Assert.True(Get<BlurEffect>("3rdpersonkamera").enabled);
		Assert.False(Shown("IngameMenuRight"));
		Play("click StartlButton");
		Assert.False(Shown("LevelStartPanel(Clone)"));
		Assert.True(Shown("IngameMenuRight"));
		Assert.False(Get<BlurEffect>("3rdpersonkamera").enabled);

		// Restarting the player rebuilds the menu, so Level5 can be unlocked by hand before
		// entering it.
		Player.Start(1920, 1080);
		Global.gameLeague[0, 4] = 1;
		EnterLevel("Level5");
		Assert.Equal("Reverse Parking!", Get<UILabel>("TitleLabel").text);
		Assert.Equal("Park the truck in reverse. Park the truck inside the white rectangular area.", Get<UILabel>("MessageLabel").text);

		Player.Start(1920, 1080);
		Play("click PlayButton", "click PracticeModeButton", "click NoviceButton", "wait 0.05");
		Assert.Equal("Welcome in the city, driver!", Get<UILabel>("TitleLabel").text);
		Assert.Equal("Have Fun!", Get<UILabel>("StartButtonLabel").text);
	}

	[Fact]
	public void GasDrivesAndShiftsUpBrakeStopsAndShiftsDownReverseGearBacks()
	{
		StartLevel();
		Play("press gaspedal", "wait 8");
		Assert.True(Car.transform.position.z > 30f);
		Assert.True(Car.EngineRPM > 0f);
		Assert.True(Car.CurrentGear > 0);
		Assert.True(Car.audio.pitch > 1f);
		// The speed the car works out from its wheels' rpm and radius is about the body's km/h.
		Assert.InRange(Mathf.Abs(Car.GetCurrSpeed()) / (Car.rigidbody.velocity.magnitude * 3.6f), 0.9f, 1.2f);
		// Ten seconds of braking bring the truck fully to rest and put the gear back to 0.
		Play("release gaspedal", "press brakepedal", "wait 10");
		Assert.True(Get<Renderer>("BrakeLightLeft").enabled);
		Assert.Equal(0f, Car.rigidbody.velocity.magnitude);
		Assert.Equal(0, Car.CurrentGear);
		Play("release brakepedal");
		Assert.False(Get<Renderer>("BrakeLightLeft").enabled);

		// Here -1 drives forward. Clicking Sebvalto flips it to 1, which drives backwards and
		// turns on the reverse camera, the reverse audio source and the reverse marker.
		Assert.Equal(-1, Car.TorqueDir);
		Play("click Sebvalto");
		Assert.Equal(1, Car.TorqueDir);
		Assert.True(Get<Camera>("tolatoCam2").enabled);
		Assert.True(Get<AudioSource>("Tolatas_audio").isPlaying);
		Assert.True(Shown("reverse"));
		float z = Car.transform.position.z;
		Play("press gaspedal", "wait 2");
		Assert.True(Car.transform.position.z < z);
		Play("release gaspedal", "click Sebvalto");
		Assert.False(Get<AudioSource>("Tolatas_audio").isPlaying);
		Assert.True(Get<Camera>("3rdpersonkamera").enabled);

		// The Vertical input axis moves the truck along +z just as the pedal does.
		Play("axis Vertical 1", "wait 4");
		Assert.True(Car.rigidbody.velocity.z > 0f);
	}

	[Fact]
	public void KeysWheelAndTiltSteer()
	{
		StartLevel();
		// The expected values read as a 90-degree wheel turn out of 540, giving about -0.167. The
		// front wheels take that share of the 25-degree full lock asserted below: -0.167 × 25 ≈
		// -4.17.
		Play("touch 1670.4 324", "drag 1574.4 183.6");
		Assert.Equal(-90f / 540f, Car.steerButtons, 3);
		Assert.Equal(-25f / 6f, Car.FrontRightWheel.steerAngle, 2);
		// Crossing the wheel's left-pointing axis turns it on by 62 degrees, not back by 298.
		Play("lift", "touch 1766.4 216", "drag 1766.4 151.2");
		Assert.InRange(Car.steerButtons, -0.06f, -0.045f);
		Play("lift", "axis Horizontal -1");
		Assert.Equal(-25f, Car.FrontLeftWheel.steerAngle);
		// Turning the accelerometer on in the pause menu makes a tilt of 0.5 on x steer between
		// 0.4 and 0.5 after one second.
		Play("axis Horizontal 0", "click pauseButton", "click acceleratorOnOF", "click CancelButton", "tilt 0.5 0 0", "wait 1");
		Assert.True(Global.player_EnableAccelerator);
		Assert.InRange(Car.steerButtons, 0.4f, 0.5f);
	}

	[Fact]
	public void CameraButtonCyclesViewsAndCamerasFollow()
	{
		StartLevel();
		UILabel count = Get<UILabel>("cameraCount");
		Assert.Equal("1", count.text);
		Assert.True(Get<Camera>("3rdpersonkamera").enabled);
		Play("click cameraSelector");
		Assert.Equal("2", count.text);
		Assert.True(Get<Camera>("tetokamera").enabled);
		Assert.False(Get<Camera>("3rdpersonkamera").enabled);
		Play("click cameraSelector");
		Assert.Equal("3", count.text);
		Assert.True(Get<Camera>("tolatoCam").enabled);
		Play("click cameraSelector");
		Assert.Equal("1", count.text);
		Assert.True(Get<Camera>("3rdpersonkamera").enabled);

		Play("place truck_speedy 0 0 30", "wait 0.1");
		// After a short wait, the third-person camera trails the truck at a distance of 8 to 16
		// units.
		Assert.InRange((GameObject.Find("3rdpersonkamera").transform.position - Car.transform.position).magnitude, 8f, 16f);
		Park();
		// Parking switches to the top-down camera, which keeps moving by more than half a unit
		// over the next second.
		Transform top = GameObject.Find("topdownkamera").transform;
		Assert.True(Get<Camera>("topdownkamera").enabled);
		Vector3 before = top.position;
		Play("wait 1");
		Assert.True((top.position - before).magnitude > 0.5f);
	}

	[Fact]
	public void ParkingFinishesWithStarsSavesThemAndUnlocksTheNextLevel()
	{
		StartLevel();
		// At z 20 the truck is not yet inside the target, so no stop button appears. At z 40 it is
		// inside.
		Play("wait 1", "place truck_speedy 0 0 20");
		Assert.False(Shown("StopEngineButton"));
		Play("place truck_speedy 0 0 40");
		Assert.True(Shown("StopEngineButton"));
		Play("click StopEngineButton");
		Assert.True(Shown("TapToContinue"));
		// Stopping the engine holds the truck by making its body kinematic.
		Assert.True(Car.rigidbody.isKinematic);
		Play("click TapToContinue");
		Assert.Equal("Good job!   Let's move on!", Get<UILabel>("SuccessLabel").text);
		Assert.True(Shown("stars3"));
		Assert.True(Shown("NextLevelButton"));
		Assert.Equal("100", Global.flurry_parkPercent);
		// The unlock of level 2 is checked only after a short wait.
		Play("wait 0.02");
		Assert.Equal(1, Global.gameLeague[0, 1]);

		// The reset and a fresh Globals show that the three stars reached the progress file.
		Engine.Reset();
		Globals saved = NewGlobals();
		Assert.Equal(3, saved.gameLeagueStar[0, 0]);
	}

	[Fact]
	public void SlowParkingEarnsFewStarsAndNoNextLevel()
	{
		StartLevel();
		// Waiting 100 seconds before parking drops the rating to one star, below the two needed to
		// open the next level.
		Play("wait 100");
		Park();
		Assert.Equal("You can do better!   Let's try it again!", Get<UILabel>("SuccessLabel").text);
		Assert.True(Shown("stars1"));
		Assert.False(Shown("NextLevelButton"));
		Assert.Equal(0, Global.gameLeague[0, 1]);
	}

	[Fact]
	public void ReverseLevelRefusesNoseFirstEntry()
	{
		Global.gameLeague[0, 4] = 1;
		StartLevel("Level5");
		Play("place truck_speedy 0 0 40", "wait 0.1");
		Assert.False(Shown("StopEngineButton"));
		// Only after this sequence of placements does the same z 40 spot count as parked. The
		// first placement straight from the start did not.
		Play("place truck_speedy 0 0 80", "place truck_speedy 0 0 30 0", "place truck_speedy 0 0 40");
		Assert.True(Shown("StopEngineButton"));
	}

	[Fact]
	public void CollisionsCountFaultsAndPlayTheObstaclesSoundAtSfxVolume()
	{
		// An SFX value of 50 out of 100 shows as volume 0.5 in the logged PlayClipAtPoint lines
		// searched for below.
		Global.SoundFxValue = 50;
		StartLevel();
		Assert.Equal(0, Main.faultPoints);
		Assert.Contains("PlayClipAtPoint container_hit volume 0.5", Play("place truck_speedy -15 0 10"));
		Assert.Contains("PlayClipAtPoint barrel_hit volume 0.5", Play("place truck_speedy 15 0 34"));
		Assert.Equal(2, Main.faultPoints);
		// Placing the truck at z 66 logs no clip and adds no fault.
		Assert.DoesNotContain("PlayClipAtPoint", Play("place truck_speedy 15 0 66"));
		Assert.Equal(2, Main.faultPoints);
	}

	[Fact]
	public void PracticeLapSetsARecordAndASlowerLapDoesNot()
	{
		Play("click PlayButton", "click PracticeModeButton", "click NoviceButton", "wait 0.05", "click StartlButton");
		// The lap from z 0 out to z 150 and back takes two one-second waits, which is why the best
		// time should fall between 1.9 and 2.2 seconds.
		Play("wait 1", "place truck1 0 0 150", "wait 1", "place truck1 0 0 0");
		Assert.Equal("New Record!", Get<UILabel>("NewRecordLabel").text);
		float best = PlayerPrefs.GetFloat("truck1", 0);
		Assert.InRange(best, 1.9f, 2.2f);
		Assert.Equal(Main.GetFormattedTime(best), Get<UILabel>("LapTimeLabel").text);

		// This lap waits 1 + 3 seconds, slower than the stored best, so neither the record nor the
		// stored value changes.
		Play("click RaceRestartButton", "wait 0.05", "click StartlButton", "wait 1", "place truck1 0 0 150", "wait 3", "place truck1 0 0 0");
		Assert.Equal("", Get<UILabel>("NewRecordLabel").text);
		Assert.Equal("All time best: " + Main.GetFormattedTime(best), Get<UILabel>("BestLapLabel").text);
		Assert.Equal(best, PlayerPrefs.GetFloat("truck1", 0));
	}

	[Fact]
	public void PauseHoldsTheTruckOffersOptionsAndResumesRestartsOrLeaves()
	{
		StartLevel();
		Play("wait 1");
		Assert.DoesNotContain("showInterstitial", Play("click pauseButton"));
		Assert.True(Shown("PausePanel(Clone)"));
		// Pausing holds the truck, and the restSeconds checks show that it also stops the timer.
		Assert.True(Car.rigidbody.isKinematic);
		double seconds = Main.restSeconds;
		Play("click LeftControl", "click shadowOn", "wait 1");
		Assert.Equal(seconds, Main.restSeconds);
		// The shadow toggle in the pause menu sets quality level 1.
		Assert.Equal(1, QualitySettings.GetQualityLevel());
		Play("click CancelButton", "wait 1");
		Assert.False(Shown("PausePanel(Clone)"));
		// The LeftControl click in the pause menu moved the HUD to the left-hand menu.
		Assert.True(Shown("IngameMenuLeft"));
		Assert.False(Car.rigidbody.isKinematic);
		Assert.True(Main.restSeconds > seconds);
		// Paused before the lap line starts the timer, resuming leaves it off.
		Main.bEnableTimer = false;
		Main.restSeconds = 0;
		Play("click pauseButton_l", "click CancelButton", "wait 1");
		Assert.Equal(0, Main.restSeconds);

		Play("wait 60");
		// After 60 more seconds, pausing shows the interstitial that the pause after one second
		// did not.
		Assert.Contains("Chartboost showInterstitial", Play("click pauseButton_l"));
		Play("click RestartButton", "wait 0.05");
		Assert.True(Shown("LevelStartPanel(Clone)"));
		Assert.Equal(0, Main.restSeconds);

		Play("click StartlButton", "click pauseButton_l", "click ReturnToMainMenu", "wait 0.05");
		Assert.Equal("mainMenu", Engine.LoadedLevel);
		Assert.True(Shown("MainMenuPanel"));
	}

	[Fact]
	public void FinishPanelRestartsGoesToNextLevelAndBackToLeagues()
	{
		StartLevel();
		// Park and the restart click are joined, so the finish_restart log line may come from
		// either one.
		Assert.Contains("finish_restart", Park() + Play("click FinishRestartButton", "wait 0.05"));
		Assert.Equal("liga1_level01", Engine.LoadedLevel);
		Play("click StartlButton");
		Park();
		Play("click NextLevelButton", "wait 0.05");
		Assert.Equal("liga1_level02", Engine.LoadedLevel);
		Assert.Equal(2, Global.CurreltLevel);
		Play("click StartlButton");
		Park();
		Play("click LeaguesButton", "wait 0.05");
		Assert.Equal("mainMenu", Engine.LoadedLevel);
		Assert.True(Shown("LeaguePanel"));
		// Going back to the leagues resets the current level to 1.
		Assert.Equal(1, Global.CurreltLevel);
	}

	[Fact]
	public void HudFollowsTheHandSettingAndShowsTimerAndBestTime()
	{
		Global.player_leftControl = true;
		// A best time of 75.5 seconds shows as 01:15:50: minutes, seconds and hundredths.
		Global.SaveBestTime("truck_speedy", 75.5f);
		StartLevel();
		Assert.True(Shown("IngameMenuLeft"));
		Assert.False(Shown("IngameMenuRight"));
		Assert.Equal("01:15:50", Get<UILabel>("bestTime_l").text);
		UILabel time = Get<UILabel>("TimeLabel_l");
		Play("wait 2");
		Assert.StartsWith("00:0", time.text);
		Assert.NotEqual("00:00:00", time.text);
		// Setting restSeconds and calling OnGUI directly checks the formatting without waiting:
		// 12.5 seconds gives 00:12:50.
		Main.restSeconds = 12.5;
		Main.gameObject.SendMessage("OnGUI");
		Assert.Equal("00:12:50", time.text);
		Main.restSeconds = 13;
		Main.gameObject.SendMessage("OnGUI");
		Assert.Equal("00:13:00", time.text);
		Play("click pauseButton_l");
		// Pausing clears the time label to zero.
		Assert.Equal("00:00:00", time.text);
	}

	[Fact]
	public void TrailerHitchAddsAndRemovesTheJoint()
	{
		StartLevel();
		Car.charJoinPos = new Vector3(0f, 1f, 5f);
		GameObject trailer = new GameObject("trailer");
		trailer.AddComponent<Rigidbody>();
		Car.CreateJoiner(10f, trailer);
		CharacterJoint joint = Car.GetComponent<CharacterJoint>();
		// The twist limits are -60 and 80, and the anchor takes its z from charJoinPos.
		Assert.Equal(-60f, joint.lowTwistLimit.limit);
		Assert.Equal(80f, joint.highTwistLimit.limit);
		Assert.Same(trailer.rigidbody, joint.connectedBody);
		Assert.Equal(5f, joint.anchor.z);
		Car.RemoveJoiner();
		// The wait lets a frame pass before the joint is checked as gone.
		Play("wait 0.02");
		Assert.Null(Car.GetComponent<CharacterJoint>());
	}
}
