// The scenes and prefabs the scripts load, built by name: just the objects they find or hold, with the
// inspector values and button wiring their handlers need. Clips and sprites are blank named placeholders.
using AnimationOrTween;
using UnityEngine;

static class Scenes
{
	// Where the HUD camera looks from; HUD widgets sit at their viewport spot in front of it.
	static readonly Vector3 HudOrigin = new Vector3(0f, 1000f, 0f);
	static readonly string[] TruckNames = { "truck_speedy", "truck_tanker", "truck_expressrunner", "truck_ququtrans", "truck_amahaxxl" };

	public static void Register()
	{
		Engine.RegisterScene("mainMenu", MainMenuScene);
		for (int liga = 1; liga <= 5; liga++)
			for (int level = 1; level <= 10; level++)
			{
				int l = liga, n = level;
				Engine.RegisterScene(string.Format("liga{0}_level{1:00}", l, n), () => LevelScene(l, n));
			}
		Engine.RegisterScene("TruckParking_Level01", PracticeScene);
		foreach (string layout in new[] { "", "_ipod5", "_normal", "_16per10" })
		{
			string s = layout;
			Engine.RegisterScene("ingame_menu_right" + s, () => HudScene(false, s));
			Engine.RegisterScene("ingame_menu_left" + s, () => HudScene(true, s));
		}
		Engine.RegisterPrefab("prefabs/LoadingScreen", () => { GameObject o = Obj("LoadingScreen", null, false); Label("LoadingLabel", o, "Loading..."); return o; });
		Engine.RegisterPrefab("prefabs/LevelStartPanel", LevelStartPanel);
		Engine.RegisterPrefab("prefabs/PausePanel", PausePanel);
		Engine.RegisterPrefab("prefabs/RaceOverPanel", RaceOverPanel);
		Engine.RegisterPrefab("prefabs/FinishPanel", FinishPanel);
	}

	static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		GameObject o = new GameObject(name);
		if (parent != null)
			o.transform.parent = parent.transform;
		o.SetActive(active);
		return o;
	}

	static GameObject At(GameObject o, float x, float y, float z)
	{
		o.transform.localPosition = new Vector3(x, y, z);
		return o;
	}

	// HUD and panels stay away from the level, as on their own layer.
	static GameObject Hud(GameObject o)
	{
		o.transform.localPosition = HudOrigin;
		return o;
	}

	static GameObject Box(GameObject o, float x, float y, float z, bool trigger = false)
	{
		BoxCollider box = o.AddComponent<BoxCollider>();
		box.size = new Vector3(x, y, z);
		box.isTrigger = trigger;
		return o;
	}

	static void Message(GameObject o, GameObject target, string function, Trigger trigger = Trigger.OnClick)
	{
		UIButtonMessage m = o.AddComponent<UIButtonMessage>();
		m.target = target;
		m.functionName = function;
		m.trigger = trigger;
	}

	static GameObject Button(string name, GameObject parent, GameObject target, string function)
	{
		GameObject o = Box(Obj(name, parent), 0.1f, 0.1f, 0.1f);
		Message(o, target, function);
		return o;
	}

	static UILabel Label(string name, GameObject parent, string text)
	{
		UILabel label = Obj(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	static void Switch(string name, GameObject parent, GameObject target, string function)
	{
		SwichImage image = Button(name, parent, target, function).AddComponent<SwichImage>();
		image.sp01 = Obj("off", image.gameObject);
		image.sp02 = Obj("on", image.gameObject, false);
	}

	// Tilt or wheel, left or right hand, shadows: in the options panel and the pause panel.
	static void ControlOptions(GameObject panel, GameObject target)
	{
		Switch("acceleratorOnOF", panel, target, "AcceleratorOn");
		Switch("kormanyOnOf", panel, target, "KormanyOn");
		Switch("LeftControl", panel, target, "LeftControlOn");
		Switch("RightControl", panel, target, "RightContollOn");
		Button("shadowOn", panel, target, "DisableShadow");
	}

	static void Slider(string name, GameObject parent, GameObject receiver, string function)
	{
		UISlider slider = Obj(name, parent).AddComponent<UISlider>();
		slider.eventReceiver = receiver;
		slider.functionName = function;
	}

	static GameObject LeagueButton(string name, GameObject parent, GameObject target, string function)
	{
		GameObject o = Button(name, parent, target, function);
		o.AddComponent<UIImageButton>().target = Obj("Background", o).AddComponent<UISlicedSprite>();
		return o;
	}

	static void MainMenuScene()
	{
		GameObject global = Obj("Global");
		global.AddComponent<AudioSource>().clip = new AudioClip("bg_effect");
		Globals globals = global.AddComponent<Globals>();
		globals.version = 5;
		for (int i = 0; i < 50; i++)
			globals.gameLeagueSpeed[i] = new Vector3(120f, 90f, 60f);

		GameObject root = Obj("UIRoot");
		root.AddComponent<GuiHelper>();
		GameObject menuObj = Obj("MainMenu", root);
		MainMenu menu = menuObj.AddComponent<MainMenu>();
		menu.mainMusic = menuObj.AddComponent<AudioSource>();
		UILabel version = Label("VersionLabel", root, "Version");
		version.gameObject.AddComponent<DebugHelper>().versionLabel = version;

		GameObject main = menu.MainMenuPanel = Obj("MainMenuPanel", root);
		Button("PlayButton", main, menuObj, "OnClick_Play");
		Button("OptionsButton", main, menuObj, "OnClick_Options");
		Button("MoreGamesButton", main, menuObj, "OnClick_MoreGame");

		// The game select buttons sit outside the five panels that MainMenu switches.
		GameObject select = Obj("GameSelectPanel", root);
		Button("LeagueModeButton", select, menuObj, "OnClick_Gspanel_League");
		Button("PracticeModeButton", select, menuObj, "OnClick_Gspanel_practice");
		Button("GameSelectBackButton", select, menuObj, "BackToMainMenu");

		GameObject options = menu.OptionsPanel = Obj("OptionsPanel", root, false);
		ControlOptions(options, menuObj);
		Slider("Slider_sen", options, menuObj, "OnSliderChangesen");
		Slider("Slider_music", options, menuObj, "OnSliderChangemusic");
		Slider("Slider_sfx", options, menuObj, "OnSliderChangesfx");
		Button("CreditsButton", options, menuObj, "OpenCredits");
		Button("OptionsBackButton", options, menuObj, "BackToMainMenu");

		menu.CreditsPanel = Obj("CreditsPanel", root, false);
		Label("CreditsText", menu.CreditsPanel, "Credits");
		Button("CreditsBackButton", menu.CreditsPanel, menuObj, "CreditsClose");

		GameObject league = menu.LeaguePanel = Obj("LeaguePanel", root, false);
		LigaSelectorHelper liga = league.AddComponent<LigaSelectorHelper>();
		liga.Liga01 = LeagueButton("NoviceButton", league, menuObj, "OnMode_Novice");
		liga.Liga02 = LeagueButton("TankerButton", league, menuObj, "OnMode_Tanker");
		liga.Liga03 = LeagueButton("DeliveryButton", league, menuObj, "OnMode_Delivery");
		liga.Liga04 = LeagueButton("LongButton", league, menuObj, "OnMode_Long");
		liga.Liga05 = LeagueButton("XXLButton", league, menuObj, "OnMode_XXL");
		foreach (string icon in new[] { "LockTankerImage", "LockDelivery", "LockLong", "LockXXL" })
			Obj(icon, league);
		Label("alsoFelirat", league, "");
		Button("LeagueBackButton", league, menuObj, "BackToGameSelector");

		GameObject levels = menu.LevelByLevelPanel = Obj("LevelByLevelPanel", root, false);
		menu.currleagueName = Label("LeagueName", levels, "");
		menu.currleagueDesc = Label("LeagueDescription", levels, "");
		menu.currLeagueImage = Obj("LeagueImage", levels).AddComponent<UISlicedSprite>();
		for (int i = 1; i <= 10; i++)
		{
			GameObject button = Button("Level" + i, levels, menuObj, "Level" + i + "Click");
			LevelByLevelButtonHelper helper = button.AddComponent<LevelByLevelButtonHelper>();
			helper.glock = Obj("lock", button);
			helper.gNum = Label("number", button, i.ToString()).gameObject;
			helper.gButtonBase = Obj("base", button);
			helper.gButtonPushed = Obj("pushed", button);
			helper.gStar0 = Obj("stars0", button);
			helper.gStar1 = Obj("stars1", button);
			helper.gStar2 = Obj("stars2", button);
			helper.gStar3 = Obj("stars3", button);
		}
		Button("LevelBackButton", levels, menuObj, "BackToMainLevelSelector");

		menu.Loadscreen = Obj("Loadscreen", root, false);
		Label("LoadscreenLabel", menu.Loadscreen, "Loading...");
		menu.DownloadPanel = Obj("DownloadPanel", root, false);
		Obj("DProgressBar", menu.DownloadPanel).AddComponent<UISlider>().sliderValue = 0f;
		menu.MessagePanel = Obj("MessagePanel", root, false);
		menu.MSGHelper = menu.MessagePanel.AddComponent<MessageBoxHelper>();
		menu.MSGHelper.textlabel = Label("MessageText", menu.MessagePanel, "");
		Button("MessageOkButton", menu.MessagePanel, menuObj, "MessagePanelClose");
	}

	static WheelCollider Wheel(string name, GameObject truck, float x, float z)
	{
		return At(Obj(name, truck), x, 0.5f, z).AddComponent<WheelCollider>();
	}

	static GameObject Light(string name, GameObject truck, float x)
	{
		GameObject o = At(Obj(name, truck), x, 1f, 5f);
		o.AddComponent<Renderer>().enabled = false;
		return o;
	}

	// The nose is at local -z: the scripts drive forward with negative torque (TorqueDir -1).
	static GameObject Truck(string name, GameObject parent, GameMain main)
	{
		GameObject truck = Obj(name, parent);
		truck.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
		truck.AddComponent<Rigidbody>();
		truck.AddComponent<AudioSource>().clip = new AudioClip("engine");
		Box(truck, 2.5f, 3f, 10f).GetComponent<BoxCollider>().center = new Vector3(0f, 1.5f, 0f);
		CarControll car = truck.AddComponent<CarControll>();
		car.GearRatio = new float[] { 4f, 2.5f, 1.5f };
		car.MaxEngineRPM = 1000f;
		car.cutRpm = 1200f;
		car.revcutRpm = 400f;
		car.FrontLeftWheel = Wheel("FrontLeftWheel", truck, -1.1f, -3.5f);
		car.FrontRightWheel = Wheel("FrontRightWheel", truck, 1.1f, -3.5f);
		car.BackLeftWheel = Wheel("BackLeftWheel", truck, -1.1f, 3.5f);
		car.BackRightWheel = Wheel("BackRightWheel", truck, 1.1f, 3.5f);
		car.BrakeLightLeft1 = Light("BrakeLightLeft", truck, -1f);
		car.BrakeLightRight1 = Light("BrakeLightRight", truck, 1f);
		carCollisonHelper hits = truck.AddComponent<carCollisonHelper>();
		hits.gMain = main;
		hits.fem_kontenerHit = new AudioClip("container_hit");
		hits.bolyaHit = new AudioClip("bollard_hit");
		hits.woodHit = new AudioClip("wood_hit");
		hits.hordoHit = new AudioClip("barrel_hit");
		hits.epuletHit = new AudioClip("building_hit");
		hits.betonutterelo = new AudioClip("sign_hit");
		hits.kocsiHit = new AudioClip("vehicle_hit");
		Box(At(Obj("FrontCollider", truck), 0f, 1f, -4.5f), 2f, 1f, 1f, true);
		Box(At(Obj("BackCollider", truck), 0f, 1f, 4.5f), 2f, 1f, 1f, true);
		car.ColliderHelperObject = Box(At(Obj("ColliderHelper", truck), 0f, 1.5f, 0f), 2.4f, 2f, 9.6f, true);
		Cameras(truck);
		return truck;
	}

	static GameObject Camera(string name, GameObject parent, float x, float y, float z)
	{
		GameObject o = At(Obj(name, parent), x, y, z);
		o.AddComponent<Camera>();
		o.AddComponent<BlurEffect>();
		return o;
	}

	static void Cameras(GameObject truck)
	{
		// The chase and top-down cameras sit beside the truck, under its parent.
		GameObject holder = truck.transform.parent ? truck.transform.parent.gameObject : null;
		Camera("tetokamera", truck, 0f, 4f, -2f);
		Camera("3rdpersonkamera", holder, 0f, 8f, -10f).AddComponent<CameraAttacher>().target = truck.transform;
		Camera("topdownkamera", holder, 0f, 25f, -20f).AddComponent<CameraHelper>().targeti = truck.transform;
		Camera("tolatoCam", truck, 0f, 3f, 6f);
		Camera("tolatoCam2", truck, 0f, 2f, 5.5f);
	}

	static GameObject Player()
	{
		At(Box(Obj("Road"), 200f, 1f, 400f), 0f, -0.5f, 0f);
		GameMain main = Obj("Player").AddComponent<GameMain>();
		main.StartLevel = new AudioClip("start_level");
		main.EndLevel = new AudioClip("end_level");
		Hud(Obj("HudCamera")).AddComponent<Camera>();
		Obj("Tolatas_audio").AddComponent<AudioSource>().clip = new AudioClip("reverse_beeper");
		Box(At(Obj("triggerSTART"), 0f, 1.5f, 0f), 8f, 3f, 14f, true);
		return main.gameObject;
	}

	// Levels 5 and 10 of each league are reverse parking; the target lies 40 m ahead of the spawn.
	static void LevelScene(int liga, int level)
	{
		GameMain main = Player().GetComponent<GameMain>();
		main.LevelIsReverseParking = level % 5 == 0;
		main.PlayerCar = Truck(TruckNames[liga - 1], null, main);
		main.levelTargetObj = Box(At(Obj("ParkingTarget"), 0f, 0.5f, 40f), 5f, 2f, 14f, true);
		main.levelTargetObj.AddComponent<TargetColliderHelper>();
		string[] obstacles = { "shipping_container", "bolya", "wooden_box", "rusted_barrel", "forklift", "iranymutato", "warehouse", "beton_centre" };
		for (int i = 0; i < obstacles.Length; i++)
			Box(At(Obj(obstacles[i]), i % 2 == 0 ? -15f : 15f, 1f, 10f + 8f * i), 3f, 2f, 3f);
	}

	static void PracticeScene()
	{
		GameMain main = Player().GetComponent<GameMain>();
		Box(At(Obj("triggerHALFWAY"), 0f, 1.5f, 150f), 8f, 3f, 14f, true);
		GameObject[] trucks = new GameObject[5];
		for (int i = 0; i < 5; i++)
			trucks[i] = Truck("truck" + (i + 1), Obj("trucks" + (i + 1), null, false), main);
		main.truck1 = trucks[0];
		main.truck2 = trucks[1];
		main.truck3 = trucks[2];
		main.truck4 = trucks[3];
		main.truck5 = trucks[4];
	}

	// A HUD control that sends one message when pressed and another when let go.
	static GameObject Held(string name, GameObject parent, string pressed, string released, float x, float y)
	{
		GameObject o = At(Box(Obj(name, parent), 0.1f, 0.1f, 0.1f), x, y, 5f);
		Message(o, null, pressed, Trigger.OnPressTrue);
		Message(o, null, released, Trigger.OnPressFalse);
		return o;
	}

	// The steering wheel sits where GameMain expects its centre for the layout and hand.
	static void HudScene(bool left, string layout)
	{
		string s = left ? "_l" : "";
		GameObject menu = Hud(Obj(left ? "IngameMenuLeft" : "IngameMenuRight"));
		float wheelX = left ? (layout == "" ? 0.13f : 0.115f) : (layout == "_normal" || layout == "_16per10" ? 0.85f : 0.87f);
		float pedalX = left ? 0.8f : 0.2f;
		Button("cameraSelector" + s, menu, null, "OnChangeCamera");
		Button("pauseButton" + s, menu, null, "PauseButtonClicked");
		Held("gaspedal" + s, menu, "GasPressed", "GasReleased", pedalX + 0.1f, 0.2f);
		Held("brakepedal" + s, menu, "BrakePressed", "BrakeReleased", pedalX - 0.1f, 0.2f);
		Button("StopEngineButton" + s, menu, null, "StopEngine");
		Button("TapToContinue" + s, menu, null, "TapToContinue");
		Button("TapToContinue2" + s, menu, null, "TapToContinue");
		GameObject gear = Held("Sebvalto" + s, menu, "SebvOnPress", "SebvOnRelease", pedalX, 0.4f);
		sebvaltoHelp shift = gear.AddComponent<sebvaltoHelp>();
		shift.forwardImage = Obj("forward", gear);
		shift.reverseImage = Obj("reverse", gear);
		GameObject wheel = At(Box(Obj("kormany", menu), 0.2f, 0.3f, 1f), wheelX, 0.17f, 5f);
		Message(wheel, null, "KormanyPressed", Trigger.OnPressTrue);
		Message(wheel, null, "KormanyReleased", Trigger.OnPressFalse);
		Label("cameraCount" + s, menu, "1");
		Label("TimeLabel" + s, menu, "00:00:00");
		Label("bestTime" + s, menu, "00:00:00");
	}

	static GameObject LevelStartPanel()
	{
		GameObject panel = Hud(Obj("LevelStartPanel"));
		Label("TitleLabel", panel, "");
		Label("MessageLabel", panel, "");
		Label("StartButtonLabel", Button("StartlButton", panel, null, "Button_StartLevel"), "");
		return panel;
	}

	static GameObject PausePanel()
	{
		GameObject panel = Hud(Obj("PausePanel"));
		Button("CancelButton", panel, null, "Button_Cancel");
		Button("RestartButton", panel, null, "Button_Restart");
		Button("ReturnToMainMenu", panel, null, "Button_ReturnToMain");
		ControlOptions(panel, null);
		return panel;
	}

	static GameObject RaceOverPanel()
	{
		GameObject panel = Hud(Obj("RaceOverPanel"));
		RaceOverPanelHandler handler = panel.AddComponent<RaceOverPanelHandler>();
		handler.RestartButton = Button("RaceRestartButton", panel, null, "Button_Restart2");
		handler.RestartButton2 = Button("RaceMainMenuButton", panel, null, "Button_ReturnToMain");
		handler.TimeLabel = Label("LapTimeLabel", panel, "");
		handler.NewRecordLabel = Label("NewRecordLabel", panel, "");
		handler.BestTimeLabel = Label("BestLapLabel", panel, "");
		return panel;
	}

	static GameObject FinishPanel()
	{
		GameObject panel = Hud(Obj("FinishPanel"));
		FinishPanelHandler handler = panel.AddComponent<FinishPanelHandler>();
		handler.OkButton = Button("OkButton", panel, null, "Button_Ok");
		handler.RestartButton = Button("FinishRestartButton", panel, null, "Button_Restart2");
		handler.RestartButton2 = Button("FinishRestartButton2", panel, null, "Button_Restart2");
		handler.LeagueButton = Button("LeaguesButton", panel, null, "Button_Leagues");
		handler.NextLevelButton = Button("NextLevelButton", panel, null, "Button_NextLevel");
		handler.SuccesStringLabel = Label("SuccessLabel", panel, "");
		finishPanelHelper stars = panel.AddComponent<finishPanelHelper>();
		stars.img0 = Obj("stars0", panel);
		stars.img1 = Obj("stars1", panel);
		stars.img2 = Obj("stars2", panel);
		stars.img3 = Obj("stars3", panel);
		return panel;
	}
}
