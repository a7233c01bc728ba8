/*
 * Runs one level of a truck driving and parking game as a Unity component that takes its shared
 * settings from the Globals object named "Global". Awake picks and loads the left and right HUD
 * scenes for the screen layout. Start finds the cameras, routes the HUD buttons' UIButtonMessage
 * targets to this object and chooses the player car. Once the start button is pressed, Update
 * turns pedal and steering-wheel input into CarControll calls and advances the run timer. Pause,
 * finish and loading panels are requested through flags that OnGUI acts on once, and LateUpdate
 * then loads the next level or the main menu.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameMain : MonoBehaviour {
	/// <summary>
	/// initBanner sets this after its first call even when no banner was created, so only one
	/// attempt is made per level.
	/// </summary>
	public bool bAdmobCreated;
	private double AdmobBannerChkTime;

	private bool bNeedGuiSwap;
	private bool bGuiLoaded;
	
	/// <summary>
	/// StartLevel and EndLevel are played at the tetoCam object's position with volume
	/// MusicValue/100.
	/// </summary>
	public AudioClip StartLevel;
	public AudioClip EndLevel;
	
	public bool bReverseParking;
	public bool bCarNoseEnter;
	
	/// <summary>
	/// Set by Button_NextLevel; LateUpdate reads it to load the next level instead of returning to
	/// "mainMenu".
	/// </summary>
	public bool bNextLevel;
	public float AcceleratorValue;
	public bool bEnableAccelerator = true;
	public int dDeviceOrientetion = 1;
	
	public bool bGasPressed;
	/////Timer
	public bool bEnableTimer;
	/// <summary>
	/// Timer state saved by PauseButtonClicked and restored by Button_Cancel.
	/// </summary>
	bool bTimerEnabledBeforePause;
	/// <summary>
	/// StartLap ends a lap only while this is true, and it clears the flag whenever a lap starts or
	/// ends.
	/// </summary>
	public bool bHalfwayDone;
	/// <summary>
	/// Copied from mGlobal.accSenssitivity in Awake.
	/// </summary>
	public double LowPassKernelWidthInSeconds = 1;
	/// <summary>
	/// Elapsed seconds of the current run. It counts up from 0 in Update while bEnableTimer is set
	/// and feeds the time label, star rating and lap record.
	/// </summary>
	public double restSeconds;
	/// <summary>
	/// Best lap for the current car, loaded by car name in Start; OpenFinishWindow treats 0 as no
	/// record yet.
	/// </summary>
	private float bestLapTime;	
	/// <summary>
	/// Parking target. Its BoxCollider bounds define the area that accuracy is measured against,
	/// and its name is matched against the collider passed to CheckTwoRectUnion.
	/// </summary>
	public GameObject levelTargetObj;
	/// <summary>
	/// Sent as "collision_num" with the restart analytics events.
	/// </summary>
	public int faultPoints;

	/// <summary>
	/// Parking accuracy from 0 to 100; Update shows the stop-engine button only when it is at least
	/// 80.
	/// </summary>
	private int currAccuracymeter;
	////////////////Camera
	private int CurrCamera = 1;
	/// <summary>
	/// Camera index saved when reverse mode forces camera 5, so turning reverse off can restore it.
	/// </summary>
	private int OldCameraCount = 1;
	
	/// <summary>
	/// Camera index mapping used by OnChangeCamera and OnResetCamera: 1 thirdPersonCam, 2 tetoCam,
	/// 3 tolatoCam, 4 topDownCam, 5 tolatoCam2.
	/// </summary>
	public Camera thirdPersonCam;
	public Camera tetoCam;
	public Camera topDownCam;
	public Camera HudCamera;
	public Camera tolatoCam;
	
	public Camera tolatoCam2;
	/// <summary>
	/// Camera GameObjects found by name in Start; their BlurEffect components are toggled whenever
	/// a panel opens or closes.
	/// </summary>
	GameObject thirdPersonCamObj;
	GameObject tetoCamObj;
	GameObject topDownCamObj;
	GameObject tolatoCamObj;
	
	GameObject tolatoCamObj2;
	
	///End kameraks
    
	public GameObject SteeringWheel;
	public GameObject PlayerCar;
	
	/// <summary>
	/// Pedal states set by the Gas/Brake press and release messages; UpdatePedals reads them every
	/// frame while they are held.
	/// </summary>
	bool GasPedalPressed = false;
	bool BrakePedalPressed = false;
	
	/// <summary>
	/// Reverse mode. When true UpdatePedals sets TorqueDir to 1, otherwise to -1, and OnSebvTouched
	/// shows the reverse camera and plays the reversing sound.
	/// </summary>
	bool sebvButtonON = false;
	/// <summary>
	/// mousePos is the screen position and realPos the viewport position (0 to 1 on each axis) of
	/// the latest touch that hit the "kormany" collider.
	/// </summary>
	public Vector3 mousePos;
	public Vector3 realPos;
	/// <summary>
	/// Previous viewport sample; the wheel angle change is measured between this and realPos.
	/// </summary>
	public Vector3 oldrealPos;
	public Vector3 realPosKormany;
	public bool bKormanyPressed;
	
	public Quaternion OrigRotation;
	public Globals mGlobal;
	public GameObject PausePanel;
	public GameObject FinishPanel;
	
	public GameObject IngameMenuObj;
	public GameObject IngameMenuLeftObj;
	public GameObject IngameMenuRightObj;
	public GameObject LevelStartPanel;
	
	public GameObject  CameraCount;
	public GameObject TimeLabel;
	public GameObject accuracy;
	public GameObject bestTime;
	
	/// <summary>
	/// Viewport position of the wheel centre. InitIngameGuiElement overwrites x and y with fixed
	/// fractions for each layout, and only x and y are used in the angle maths.
	/// </summary>
	public Vector3 kormanyCenter;
	/// <summary>
	/// Diagnostic text copied into a "DebugLabel" UILabel by OnGUI when such a label exists.
	/// </summary>
	public String debugTxt;
	/// <summary>
	/// Current wheel angle in degrees; UpdatePressedSteeringWheel keeps it near plus or minus
	/// fullRot.
	/// </summary>
	float steerAlpha;
	
	public bool MoveForward = true;
	public bool bLeftRot = false;
	/// <summary>
	/// While true, FixedUpdate recomputes accuracy; FixedUpdate clears it once the car has left
	/// both target colliders.
	/// </summary>
	public bool bEnableTargetCheck;
	public Collider targetCollider;
	public string currentColliderName;
	
	public GameObject StopEngineButton;
	
	public GameObject TapToContinueButton;
	public GameObject TapToContinueButton2;
	
	public GameObject StopEngineButton_l;
	public GameObject TapToContinueButton_l;
	public GameObject TapToContinueButton2_l;

	public GameObject StopEngineButton_r;
	public GameObject TapToContinueButton_r;
	public GameObject TapToContinueButton2_r;
	
	public GameObject LoadingScreen;
	
	/// <summary>
	/// Once true, Update stops reading driving input and StartLap does nothing.
	/// </summary>
	public bool bGameEnd;
	public bool bPractice;
	
	public bool LevelIsReverseParking;
	
	
	/// <summary>
	/// Each bEnable... flag is a one-shot request that OnGUI acts on and then clears, and each
	/// ...Opened flag stops the same panel being created twice.
	/// </summary>
	private bool bEnableOpenPauseWindow;
	private bool bPauseWindowOpened;
	private bool bEnableOpenLevelFinishWindow;
	
	private bool bFinishWindowOpened;
	
	private bool bLoadingScreenOpened;
	private bool bEnableLoadingScreen;

	/// <summary>
	/// Set by Button_StartLevel; Update does nothing until then.
	/// </summary>
	private bool bPressedGameStartButton;

	/// <summary>
	/// Practice-mode trucks, chosen by mGlobal.CurrentLiga from 1 to 5 in Awake and Start.
	/// </summary>
	public GameObject truck1;
	public GameObject truck2;
	public GameObject truck3;
	public GameObject truck4;
	public GameObject truck5;
	
	/// <summary>
	/// While true, the next OnSebvTouched call only clears this flag instead of toggling reverse
	/// mode; it is set around HUD rebuilding.
	/// </summary>
	private bool bStart;
	/// <summary>
	/// Update handles driving input only while this is true.
	/// </summary>
	private bool bGuiSwappedOk = true;
	/// <summary>
	/// Wheel angle in degrees that maps to steerButtons of 1, so steerButtons 0.5 shows the wheel
	/// turned 270 degrees.
	/// </summary>
	private float fullRot = 540f;
	/// <summary>
	/// Index of the touch that last hit the wheel; -1 until one does.
	/// </summary>
	public int currTouchCount = -1;
	public float distMod = 1.1f;
	
	/// <summary>
	/// Loads the HUD scenes that match the device layout flags, checked in the order bIphone5,
	/// bNormal, b16per10, then the default. Every branch also copies the accelerator settings and
	/// clears bNextlevelreturn and IsMainMenu. In practice mode it activates the truck for the
	/// current league, and it then starts the background effect.
	/// </summary>
	private void Awake() {
		GameObject globObj =  GameObject.Find("Global");
		if(globObj != null) {
			mGlobal = globObj.GetComponent<Globals>();
		}
		// The four branches differ only in the scene names they load additively.
		if(mGlobal != null) {		
			if(mGlobal.bIphone5) {
				Application.LoadLevelAdditive("ingame_menu_right_ipod5");
				Application.LoadLevelAdditive("ingame_menu_left_ipod5");
				Debug.Log("Application.LoadLevelAdditive iphone5 gui");
				
				
				bEnableAccelerator = mGlobal.player_EnableAccelerator;
				LowPassKernelWidthInSeconds = mGlobal.accSenssitivity;
				
				mGlobal.bNextlevelreturn = false;
				
				mGlobal.IsMainMenu = false;
			}else if(mGlobal.bNormal) {
			
				Application.LoadLevelAdditive("ingame_menu_right_normal");
				Application.LoadLevelAdditive("ingame_menu_left_normal");
				Debug.Log("Application.LoadLevelAdditive normal gui");
				
				
				bEnableAccelerator = mGlobal.player_EnableAccelerator;
				LowPassKernelWidthInSeconds = mGlobal.accSenssitivity;
				
				mGlobal.bNextlevelreturn = false;
				
				mGlobal.IsMainMenu = false;
			}
			else if(mGlobal.b16per10) {
			
				Application.LoadLevelAdditive("ingame_menu_right_16per10");
				Application.LoadLevelAdditive("ingame_menu_left_16per10");
				Debug.Log("Application.LoadLevelAdditive normal gui");
				
				
				bEnableAccelerator = mGlobal.player_EnableAccelerator;
				LowPassKernelWidthInSeconds = mGlobal.accSenssitivity;
				
				mGlobal.bNextlevelreturn = false;
				
				mGlobal.IsMainMenu = false;
			}
			else {
				Debug.Log("Application.LoadLevelAdditive standard gui");
				Application.LoadLevelAdditive("ingame_menu_right");
				Application.LoadLevelAdditive("ingame_menu_left");
				
				bEnableAccelerator = mGlobal.player_EnableAccelerator;
				LowPassKernelWidthInSeconds = mGlobal.accSenssitivity;
				
				mGlobal.bNextlevelreturn = false;
				
				mGlobal.IsMainMenu = false;
			}
		}
		
		if(mGlobal != null) {
			// A CurrentLiga outside 1 to 5 activates no truck.
			if(mGlobal.bPracticeModeEnabled) {
				switch(mGlobal.CurrentLiga) {
					case 1:
						if(truck1 != null) {
							// The parent is activated too, because a child stays inactive in the
							// hierarchy while its parent is inactive.
							truck1.transform.parent.gameObject.SetActive(true);
							truck1.SetActive(true);
						}
						break;
					case 2:
						if(truck2 != null) {
							truck2.transform.parent.gameObject.SetActive(true);
							truck2.SetActive(true);
						}
						break;
					case 3:
						if(truck3 != null) {
							truck3.transform.parent.gameObject.SetActive(true);
							truck3.SetActive(true);
						}
						break;
					case 4:
						if(truck4 != null) {
							truck4.transform.parent.gameObject.SetActive(true);
							truck4.SetActive(true);
						}
						break;
					case 5:
						if(truck5 != null) {
							truck5.transform.parent.gameObject.SetActive(true);
							truck5.SetActive(true);
						}
						break;
				}
			}
		
			mGlobal.StartBgEffect();
		}
	}
	
	/// <summary>
	/// Makes the HUD for the chosen side (player_leftControl) current. It activates that HUD, looks
	/// up its labels, points the shared button fields at that side's buttons and sets the wheel
	/// centre. It reads mGlobal directly and relies on SetIngameMenuLeft and SetIngameMenuRight
	/// having filled the _l and _r fields.
	/// </summary>
	void InitIngameGuiElement()
	{
		if(mGlobal.player_leftControl) {
				IngameMenuObj = IngameMenuLeftObj;
				IngameMenuObj.SetActive(true);
				
				// The HUD is activated first because GameObject.Find only returns active objects,
				// so these labels would not be found inside an inactive HUD.
				CameraCount = GameObject.Find("cameraCount_l");
				TimeLabel = GameObject.Find("TimeLabel_l");
				bestTime = GameObject.Find("bestTime_l");
				
				StopEngineButton = StopEngineButton_l;
				TapToContinueButton = TapToContinueButton_l;
				TapToContinueButton2  = TapToContinueButton2_l;
			}
			else {
				
				IngameMenuObj = IngameMenuRightObj;
				IngameMenuObj.SetActive(true);
				CameraCount = GameObject.Find("cameraCount");
				TimeLabel = GameObject.Find("TimeLabel");
				bestTime = GameObject.Find("bestTime");
				
				StopEngineButton = StopEngineButton_r;
				TapToContinueButton = TapToContinueButton_r;
				TapToContinueButton2  = TapToContinueButton2_r;
			}
			
		GameObject HudCameraObj =  GameObject.Find("HudCamera");
		if(HudCameraObj != null) {
			HudCamera = HudCameraObj.GetComponent<Camera>();
		}
		
		SteeringWheel = GameObject.Find("kormany");
		if(SteeringWheel != null) {
			
			// Routes the wheel's button messages to this object, so KormanyPressed and
			// KormanyReleased here can receive the wheel's press and release.
			UIButtonMessage[] components = SteeringWheel.GetComponents<UIButtonMessage>();
			foreach (UIButtonMessage c in components)
				c.target = gameObject;
		}
			
			
			if(SteeringWheel != null) {
				OrigRotation = SteeringWheel.transform.localRotation;
				
				// The world position only supplies z. Example: in the iPhone 5 left layout the
				// centre becomes (0.115, 0.17), which is 11.5% of the width from the left and 17%
				// of the height from the bottom, in the same viewport space as realPos.
				kormanyCenter = SteeringWheel.transform.position;
				
				// Each layout uses a left-side x near 0.12 and a right-side x near 0.86, with the
				// same y of 0.17.
				if(mGlobal.bIphone5) {
					kormanyCenter.x = 0.115f;
					kormanyCenter.y = 0.17f;
					
					if(mGlobal != null) {
						if(mGlobal.player_leftControl == false) {
							kormanyCenter.x = 0.87f;
							kormanyCenter.y = 0.17f;
						}
					}
				}else if(mGlobal.bNormal) {
					kormanyCenter.x = 0.115f;
					kormanyCenter.y = 0.17f;
					
					if(mGlobal != null) {
						if(mGlobal.player_leftControl == false) {
							kormanyCenter.x = 0.85f;
							kormanyCenter.y = 0.17f;
						}
					}
				}
				else if(mGlobal.b16per10) {
					kormanyCenter.x = 0.115f;
					kormanyCenter.y = 0.17f;
					
					if(mGlobal != null) {
						if(mGlobal.player_leftControl == false) {
							kormanyCenter.x = 0.85f;
							kormanyCenter.y = 0.17f;
						}
					}
				}
				else {
					kormanyCenter.x = 0.13f;
					kormanyCenter.y = 0.17f;
					
					if(mGlobal != null) {
						if(mGlobal.player_leftControl == false) {
							kormanyCenter.x = 0.87f;
							kormanyCenter.y = 0.17f;
						}
					}
				}
			}
	}

	public void initBanner() {
		if(!bAdmobCreated) {
			Debug.Log("[GAME MAIN] Create Admob");
			
			if(mGlobal != null) {
				if(mGlobal.CheckNet()) {
					// A smart banner at the top centre is requested only when mGlobal exists and
					// CheckNet reports a connection.
					AdMobAndroid.createBanner(AdMobAndroidAd.smartBanner, AdMobAdPlacement.TopCenter);
				}
			}
			
			bAdmobCreated = true;
		}
	}
	
	
	void OnBannerClicked() {
    }
	
	void OnBannerLoaded() {
    }
   
	// Use this for initialization
	void Start () {
		// Start sets up the level in a fixed order: banner, camera lookup, loading and start
		// panels, HUD wiring, player car, best time, blur, start-panel text, start sound and
		// finally the active camera.
		initBanner();
		
		thirdPersonCamObj = GameObject.Find("3rdpersonkamera");
		tetoCamObj = GameObject.Find("tetokamera");
		topDownCamObj = GameObject.Find("topdownkamera");	
		tolatoCamObj = GameObject.Find("tolatoCam");	
		tolatoCamObj2 = GameObject.Find("tolatoCam2");	
		
		
		// The loading screen is created now, and OnGUI activates it later. LateUpdate waits for it
		// to be active in the hierarchy before it changes scene.
		LoadingScreen =  (GameObject) Instantiate(Resources.Load("prefabs/LoadingScreen"));
		
		
		
		// The start panel must exist before its buttons and labels are looked up by name further
		// down.
		LevelStartPanel = (GameObject) Instantiate(Resources.Load("prefabs/LevelStartPanel"));
		
    	
    	if(thirdPersonCamObj != null) {
			thirdPersonCam = thirdPersonCamObj.GetComponent<Camera>();
		}
    	
    	if(tetoCamObj != null) {
			tetoCam = tetoCamObj.GetComponent<Camera>();
		}
		
		if(topDownCamObj != null) {
			topDownCam = topDownCamObj.GetComponent<Camera>();
		}
		
		
		if(tolatoCamObj != null) {
			tolatoCam = tolatoCamObj.GetComponent<Camera>();
		}
		
		if(tolatoCamObj2 != null) {
			tolatoCam2 = tolatoCamObj2.GetComponent<Camera>();
		}
		
		

		// tetoCam is enabled here, but OnResetCamera at the end of Start applies CurrCamera (1 at
		// first), which switches to the third-person camera.
		if(tetoCam != null) {
			tetoCam.enabled = true;
		}
		
    	if(topDownCam != null) {
			topDownCam.enabled = false;
		}
		
		if(thirdPersonCam != null) {
			thirdPersonCam.enabled = false;
		}
		
		if(tolatoCam != null) {
			tolatoCam.enabled = false;
		}
		
		if(tolatoCam2 != null) {
			tolatoCam2.enabled = false;
		}
		
		///SebvAlto
		bStart = true;
		
		
		// Both HUDs are wired while active, and each method deactivates its own HUD at the end.
		// bStart is true during this, so an OnSebvTouched call it triggers only clears bStart.
		SetIngameMenuLeft();
		SetIngameMenuRight();
		
		
		// Runs after both HUDs are wired, because it copies the _l or _r button references they
		// set.
		InitIngameGuiElement();
		
		bStart = false;
		
		
		///end sebv alto
		
		if(PlayerCar == null || mGlobal.bPracticeModeEnabled) {
			// In practice mode the league's truck replaces any car already assigned; otherwise an
			// unassigned car is looked up as "truck_speedy".
			if(mGlobal != null) {
				if(mGlobal.bPracticeModeEnabled) {
					switch(mGlobal.CurrentLiga) {
						case 1:
							if(truck1 != null) {
								PlayerCar = truck1;
							}
							break;
						case 2:
							if(truck2 != null) {
								PlayerCar = truck2;
							}
							break;
						case 3:
							if(truck3 != null) {
								PlayerCar = truck3;
							}
							break;
						case 4:
							if(truck4 != null) {
								PlayerCar = truck4;
							}
							break;
						case 5:
							if(truck5 != null) {
								PlayerCar = truck5;
							}
							break;
					}
				}
				else {
					PlayerCar = GameObject.Find("truck_speedy");
				}
			}
			else {
				PlayerCar = GameObject.Find("truck_speedy");
			}
		}

		// From here PlayerCar is dereferenced, so one of the lookups above must have produced a
		// car.
		Debug.Log("*********************************** Car name: " + PlayerCar.name);
		if(mGlobal != null) {
			// Best times are stored per car name, so each practice truck keeps its own record.
			bestLapTime = mGlobal.LoadBestTime(PlayerCar.name);
			if(bestTime != null) {
				bestTime.GetComponent<UILabel>().text = GetFormattedTime(bestLapTime);
			}
		}
		
		
		// The HUD stays hidden and the cameras blurred until Button_StartLevel is pressed.
		IngameMenuObj.SetActive(false);
		
		if(tetoCamObj != null) {
			tetoCamObj.GetComponent<BlurEffect>().enabled = true;
		}
		
		
		if(topDownCamObj != null) {
			topDownCamObj.GetComponent<BlurEffect>().enabled = true;
		}
		
		
		if(thirdPersonCamObj != null) {
			thirdPersonCamObj.GetComponent<BlurEffect>().enabled = true;
		}
		
		if(tolatoCam != null) {
			tolatoCam.gameObject.GetComponent<BlurEffect>().enabled = true;
		}
		
		if(tolatoCam2 != null) {
			tolatoCam2.gameObject.GetComponent<BlurEffect>().enabled = true;
		}
		
		if(LevelStartPanel != null) {
			// These lookups search the whole scene by name, so the start panel's object names must
			// be unique.
			GameObject startButton = GameObject.Find("StartlButton");
			if(startButton != null) {
				UIButtonMessage[] components = startButton.GetComponents<UIButtonMessage>();
				foreach (UIButtonMessage c in components)
					c.target = gameObject;
			}
			
			GameObject messageLabel = GameObject.Find("MessageLabel");
			if(messageLabel != null) {
				// A reverse-parking level gets its message first, then league mode, and practice
				// mode gets the racing text.
				if(LevelIsReverseParking) {
					messageLabel.GetComponent<UILabel>().text = "Park the truck in reverse. Park the truck inside the white rectangular area.";
				}
				else if(!mGlobal.bPracticeModeEnabled) {
					messageLabel.GetComponent<UILabel>().text = "Park the truck inside the white rectangular area. Try to avoid collision with any of the obstacles.";
				}
				else {
					messageLabel.GetComponent<UILabel>().text = "We closed this quarter of the city and made a time racing track just for you! Try any trucks, and run the fastest lap on this track! Have fun, be the fastest urban time racer!";
				}
			}
			
			GameObject titleLabel = GameObject.Find("TitleLabel");
			if(titleLabel != null) {
				if(!mGlobal.bPracticeModeEnabled) {
					if(LevelIsReverseParking) {
						titleLabel.GetComponent<UILabel>().text = "Reverse Parking!";
					}
					else {
						titleLabel.GetComponent<UILabel>().text = "Welcome in the Parking League!";
					}
				}
				else {
					titleLabel.GetComponent<UILabel>().text = "Welcome in the city, driver!";
				}
			}
			
			GameObject startButtonLabel = GameObject.Find("StartButtonLabel");
			if(startButtonLabel != null) {
				if(!mGlobal.bPracticeModeEnabled) {
					startButtonLabel.GetComponent<UILabel>().text = "Start your engine!";
				}
				else {
					startButtonLabel.GetComponent<UILabel>().text = "Have Fun!";
				}
			}
		}
		
		
		
		
		// The start clip plays only when both the clip and the tetoCam object exist. Example:
		// MusicValue 80 plays it at volume 0.8.
		if(StartLevel == null) {
			Debug.Log("StartLevel == null");
		}
		else if(tetoCamObj == null) {
			Debug.Log("tetoCamObj == null");
		}
		else {
			AudioSource.PlayClipAtPoint(StartLevel, tetoCamObj.transform.position, mGlobal.MusicValue/100f);
			
		}
		
		OnResetCamera();
	}

	/// <summary>
	/// Start-panel button handler. It shows the HUD, removes the blur, opens the Update gate and
	/// hides the start panel.
	/// </summary>
	void Button_StartLevel() {
		if(IngameMenuObj != null) {
			IngameMenuObj.SetActive(true);
			if(tetoCamObj != null) {
				tetoCamObj.GetComponent<BlurEffect>().enabled = false;
			}
			
			if(topDownCamObj != null) {
				topDownCamObj.GetComponent<BlurEffect>().enabled = false;
			}
			
			
			if(thirdPersonCamObj != null) {
				thirdPersonCamObj.GetComponent<BlurEffect>().enabled = false;
			}
			
			if(tolatoCam != null) {
			tolatoCam.gameObject.GetComponent<BlurEffect>().enabled = false;
			}
			
			if(tolatoCam2 != null) {
				tolatoCam2.gameObject.GetComponent<BlurEffect>().enabled = false;
			}
			
		}
	
		bPressedGameStartButton = true;
		
		LevelStartPanel.SetActive(false);
	}

	/// <summary>
	/// Wheel press handler. It enables steering on the car and samples the touch at once, so
	/// realPos is current. Copying realPos into oldrealPos makes the first angle change zero, and
	/// the wheel does not jump to the finger.
	/// </summary>
	void KormanyPressed () {
		
		if(PlayerCar != null) {
			CarControll Car = PlayerCar.GetComponent<CarControll>();
			if(Car != null) {
				Car.bUseSteer = true;
				
				HandleTouchInHud(true);
				oldrealPos = realPos;
				
			}
		}
		bKormanyPressed = true;
		
	}

	/// <summary>
	/// Wheel release handler. It hands steering back to the car, and UpdatePressedSteeringWheel
	/// then mirrors the car's steerButtons onto the wheel.
	/// </summary>
	void KormanyReleased(){
		if(PlayerCar != null) {
			CarControll Car = PlayerCar.GetComponent<CarControll>();
			if(Car != null) {
				Car.bUseSteer = false;
			}
		}
		bKormanyPressed = false;
	}

	// Update is called once per frame
	void Update () {
		// Driving input runs only after the start button is pressed, before the game ends and
		// while the GUI swap flag allows it.
		if(bPressedGameStartButton) {
			if(!bGameEnd && bGuiSwappedOk) {
				
				// The stop-engine button appears at 80% accuracy and disappears again below it,
				// re-checked every frame.
				if(currAccuracymeter >= 80) {
					if(StopEngineButton != null) {
						StopEngineButton.SetActive(true);
					}
				}
				else {
					if(StopEngineButton != null) {
						StopEngineButton.SetActive(false);
					}
				}
				
				// Pedals are applied before touches are sampled, and the wheel is updated from the
				// touch position sampled in this frame.
				UpdatePedals();
				HandleTouchInHud(false);
				
				// In accelerator mode the wheel only displays the car's steering; in wheel mode
				// the finger's rotation drives the car.
				if(mGlobal != null) {
					if(mGlobal.player_EnableAccelerator) {
						UpdateSteeringWheel();
					}
					else {
						UpdatePressedSteeringWheel();
					}
				}
				
				if(bEnableTimer) {
					
                    // Frame time is added, so the timer counts elapsed time and pauses only by
                    // clearing bEnableTimer.
                    restSeconds += Time.deltaTime;
				}
			}
		}
	}
	
	/// <summary>
	/// Samples touches that began or moved this frame. Each is raycast from the HUD camera, and
	/// only a hit on the "kormany" collider updates the stored positions. When several touches hit
	/// the wheel, the last one in index order wins. The parameter is not read.
	/// </summary>
	void HandleTouchInHud(bool getTouch) {
		String touchedButtonName = String.Empty;
		
		if(HudCamera != null) {
			// Touches that did not begin or move, such as a finger held still, leave the stored
			// position unchanged.
			for(int i = 0; i < Input.touchCount; i++) {
				if(Input.GetTouch(i).phase == TouchPhase.Began) {
					
					Ray r = HudCamera.ScreenPointToRay(Input.GetTouch(i).position);
					RaycastHit rhit;
					
				
					if(Physics.Raycast(r, out rhit)) {
						if(rhit.collider != null) {
							
							// The raycast reports the first collider along the ray, so a collider
							// in front of the wheel hides it from this check.
							touchedButtonName = rhit.collider.transform.gameObject.name;
							if(touchedButtonName == "kormany") {
								currTouchCount = i;
								
								mousePos= new Vector3(Input.GetTouch(i).position.x, Input.GetTouch(i).position.y, 0);
								if(HudCamera != null) {
									// Example: on a 1280x720 full-screen HUD camera, a touch at
									// (640, 360) gives realPos (0.5, 0.5).
									realPos = HudCamera.ScreenToViewportPoint(mousePos) ;
								}
							}
						}
					}
				
				}
				
				if(Input.GetTouch(i).phase == TouchPhase.Moved) {
					
					Ray r = HudCamera.ScreenPointToRay(Input.GetTouch(i).position);
					RaycastHit rhit;
					
				
					if(Physics.Raycast(r, out rhit)) {
						if(rhit.collider != null) {
							
							touchedButtonName = rhit.collider.transform.gameObject.name;
							if(touchedButtonName == "kormany") {
								currTouchCount = i;
								
								mousePos= new Vector3(Input.GetTouch(i).position.x, Input.GetTouch(i).position.y, 0);
								if(HudCamera != null) {
									realPos = HudCamera.ScreenToViewportPoint(mousePos) ;
								}
							}
						}
					}
				
				}
			}
		}
		// debugTxt is rewritten on every call, and UpdatePressedSteeringWheel may replace it in
		// the same frame.
		debugTxt = String.Format("x:{0},y{1}--x:{2},y{3}--x:{4},y{5}", mousePos.x, mousePos.y ,
															realPos.x, realPos.y ,
															kormanyCenter.x, kormanyCenter.y 
		);
		
	}
	
	/// <summary>
	/// Wheel mode. It turns the finger's rotation around kormanyCenter into a wheel angle and
	/// passes it to the car as steerButtons. When the wheel is not held, it takes the angle back
	/// from the car instead.
	/// </summary>
	void UpdatePressedSteeringWheel() { 
		
		if(SteeringWheel == null) {
			return;
		}
		
		
		
		if(bKormanyPressed) {
			// Both vectors point from the finger to the centre; that flips their direction but
			// leaves the rotation between them the same.
			Vector3 tmpVector = kormanyCenter - oldrealPos;
			Vector3 tmpVector2 = kormanyCenter - realPos;
			// Dividing radians by Deg2Rad gives degrees, so each angle lies between -180 and 180.
			float Alpha1 = Mathf.Atan2(tmpVector2.y, tmpVector2.x)/ Mathf.Deg2Rad;
			float Alpha2 = Mathf.Atan2(tmpVector.y, tmpVector.x)/ Mathf.Deg2Rad;
			// When the finger crosses the negative x side, one angle is near +180 and the other
			// near -180, so 360 is added to the negative one. Example: old vector (-1, -0.01)
			// gives about -179.4 and new (-1, 0.01) gives about 179.4; Alpha2 becomes 180.6, and
			// delta is 1.2 instead of -358.8.
			if (tmpVector2.y > 0 && tmpVector.y < 0 && tmpVector2.x < 0 && tmpVector.x < 0 ) 
				Alpha2 = 360 + Alpha2; 
			if (tmpVector.y > 0 && tmpVector2.y < 0 && tmpVector2.x < 0 && tmpVector.x < 0 ) 
				Alpha1 = 360 + Alpha1; 
			
			// delta is the old angle minus the new one, so a finger moving clockwise in viewport
			// space gives a positive delta and raises steerAlpha.
			float delta = Alpha2 - Alpha1;
			if(delta > 360.0f)
				delta -= 360.0f;
				
			if(delta < -360.0f)
				delta += 360.0f;
			
			// The change is added only while the angle is within the limit, and an angle past it
			// is snapped back on the next frame. Example: 538 plus 5 gives 543, and the next frame
			// sets 540.
			if(Mathf.Abs(fullRot) >= Mathf.Abs(steerAlpha)) {
				steerAlpha += delta;
			}
			else if(steerAlpha < 0) {
				steerAlpha = -fullRot;
			}
			else {
				steerAlpha = fullRot;
			}
			
						
			debugTxt = String.Format(" Alpha1 {0}, Alpha2 {1}, delta {2},steerAlpha {3}", Alpha1,Alpha2,delta,steerAlpha);
			
			oldrealPos = realPos;
			
			// The wheel is rotated by the negative angle about its local forward axis.
			SteeringWheel.transform.localRotation =  Quaternion.AngleAxis(-steerAlpha, Vector3.forward);
			
			CarControll Car = PlayerCar.GetComponent<CarControll>();
			// Normalises to the car's steering input. Example: 540 gives 1 and -270 gives -0.5,
			// and an angle briefly past the limit gives slightly more than 1.
			Car.steerButtons = steerAlpha / fullRot;

		}else {
			// When the wheel is not held, it shows the car's current steerButtons, so any change
			// the car makes appears on the wheel and the next press starts from that angle.
			CarControll Car = PlayerCar.GetComponent<CarControll>();
			steerAlpha = Car.steerButtons * fullRot;
			
			SteeringWheel.transform.localRotation =  Quaternion.AngleAxis(-steerAlpha, Vector3.forward);
		}
			
	}
	
	/// <summary>
	/// Accelerator mode. The wheel only displays the car's steering. Example: steerButtons -0.25
	/// gives steerAlpha -135, and the wheel turns +135 degrees about its forward axis.
	/// </summary>
	void UpdateSteeringWheel() {
		if(PlayerCar != null) {
			CarControll Car = PlayerCar.GetComponent<CarControll>();
			
			steerAlpha = Car.steerButtons * fullRot;
			
			SteeringWheel.transform.localRotation = 
									Quaternion.AngleAxis(-steerAlpha, Vector3.forward);
		}
	}
	
	/// <summary>
	/// Calls Gas and Brake every frame while their pedals are held, both in the same frame if both
	/// are down. TorqueDir is set every frame from the reverse flag.
	/// </summary>
	void UpdatePedals() {
		if(PlayerCar != null) {
			if(GasPedalPressed == true) {
					PlayerCar.GetComponent<CarControll>().Gas();
			}
			if(BrakePedalPressed == true) {
				PlayerCar.GetComponent<CarControll>().Brake();
			}
			
			if(sebvButtonON) {
				PlayerCar.GetComponent<CarControll>().TorqueDir =  1;
			}
			else  {
				PlayerCar.GetComponent<CarControll>().TorqueDir =  -1;
			}
		}
	}
	
	/// <summary>
	/// Lap gate. The first call starts the timer from zero. A later call finishes the lap only if
	/// bHalfwayDone is set and is ignored otherwise. Finishing stops the timer, ends the game,
	/// shows the rotating top-down camera, stops the truck and requests the finish window.
	/// </summary>
	public void StartLap() {
		Debug.Log("************StartLap******************** bGameEnd: " + bGameEnd);
		if(bGameEnd == true) {
			return;
		}
		
		// A new lap always starts from 0 seconds and needs the halfway flag set again before it
		// can finish.
		if(!bEnableTimer) {
			restSeconds = 0;
			
			bHalfwayDone = false;
			
			bEnableTimer = true;
		}
		else {
			if(bHalfwayDone) {
				Debug.Log("Lap Time: " + GetFormattedTime((float)restSeconds));
				
				bEnableTimer = false;
			
				bGameEnd = true;
				
				bHalfwayDone = false;
				
				if(topDownCam != null) {
					topDownCam.enabled = true;
					topDownCam.GetComponent<CameraHelper>().bEnableRotation = true;
				}
				
				if(PlayerCar != null) {
					PlayerCar.GetComponent<CarControll>().StopTractor();
				}
				
				
				
				// TapToContinue plays the end clip and queues the finish window for the next OnGUI
				// call.
				TapToContinue();
			}
		}
	}
	
	
	/// <summary>
	/// Wires the left-hand HUD (objects ending in "_l"). It routes each control's button messages
	/// to this object, hides the stop and continue buttons and gives the gear control's helper this
	/// object as receiver. It then deactivates the whole HUD.
	/// </summary>
	void SetIngameMenuLeft() {
		
		Debug.Log("SetIngameMenuLeft");
		IngameMenuLeftObj = GameObject.Find("IngameMenuLeft");
		if(IngameMenuLeftObj != null) {
			Debug.Log("IngameMenuLeftObj valid");
		}
		else {
			Debug.Log("IngameMenuLeftObj not valid");
		}
		
		
		// Controls that are missing are skipped, so a layout can leave any of them out.
		GameObject cameraSelector = GameObject.Find("cameraSelector_l");
			if(cameraSelector != null) {
					
				UIButtonMessage[] components = cameraSelector.GetComponents<UIButtonMessage>();
				foreach (UIButtonMessage c in components)
					c.target = gameObject;
					
			}
			
		
		
			GameObject pauseButton = GameObject.Find("pauseButton_l");
			if(pauseButton != null) {
					
				UIButtonMessage[] components = pauseButton.GetComponents<UIButtonMessage>();
				foreach (UIButtonMessage c in components)
					c.target = gameObject;
			}
			
		
		
		
		
		GameObject gaspedal = GameObject.Find("gaspedal_l");
		if(gaspedal != null) {
				UIButtonMessage[] components = gaspedal.GetComponents<UIButtonMessage>();
				foreach (UIButtonMessage c in components)
					c.target = gameObject;
			}
			
			
		
		
		GameObject brakepedal = GameObject.Find("brakepedal_l");
		if(brakepedal != null) {
				UIButtonMessage[] components = brakepedal.GetComponents<UIButtonMessage>();
				foreach (UIButtonMessage c in components)
					c.target = gameObject;
			}
			
		
		
		///// SebvAlto
			///StopEngineButton
		
		StopEngineButton_l = GameObject.Find("StopEngineButton_l");
		if(StopEngineButton_l != null) {
				UIButtonMessage[] components = StopEngineButton_l.GetComponents<UIButtonMessage>();
				foreach (UIButtonMessage c in components)
					c.target = gameObject;
				// The stop and continue buttons start hidden; Update and StopEngine show them
				// later through the shared fields.
				StopEngineButton_l.SetActive(false);
			}
		///TapToContinueButton
		TapToContinueButton_l = GameObject.Find("TapToContinue_l");
		if(TapToContinueButton_l != null) {
				UIButtonMessage[] components = TapToContinueButton_l.GetComponents<UIButtonMessage>();
				foreach (UIButtonMessage c in components)
					c.target = gameObject;
				TapToContinueButton_l.SetActive(false);
			}
		
		TapToContinueButton2_l = GameObject.Find("TapToContinue2_l");
		if(TapToContinueButton2_l != null) {
				UIButtonMessage[] components = TapToContinueButton2_l.GetComponents<UIButtonMessage>();
				foreach (UIButtonMessage c in components)
					c.target = gameObject;
				TapToContinueButton2_l.SetActive(false);
			}
		
		
		GameObject Sebvalto = GameObject.Find("Sebvalto_l");
		if(Sebvalto != null) {
				sebvaltoHelp helper = Sebvalto.GetComponent<sebvaltoHelp>();
				helper.receiver = gameObject;
			}
			
		
		// IngameMenuLeftObj is dereferenced here, so the left HUD scene loaded in Awake has to
		// contain "IngameMenuLeft".
		IngameMenuLeftObj.SetActive(false);
	}
	
	/// <summary>
	/// Right-hand counterpart of SetIngameMenuLeft, using the same object names without the "_l"
	/// suffix.
	/// </summary>
	void SetIngameMenuRight() {
		
		
		IngameMenuRightObj = GameObject.Find("IngameMenuRight");
		if(IngameMenuRightObj != null) {
			Debug.Log("IngameMenuRightObj valid");
		}
		else {
			Debug.Log("IngameMenuRightObj not valid");
		}
		
		
		GameObject cameraSelector = GameObject.Find("cameraSelector");
			if(cameraSelector != null) {
					
				UIButtonMessage[] components = cameraSelector.GetComponents<UIButtonMessage>();
				foreach (UIButtonMessage c in components)
					c.target = gameObject;
			}
			
		
		
			GameObject pauseButton = GameObject.Find("pauseButton");
			if(pauseButton != null) {
					
				UIButtonMessage[] components = pauseButton.GetComponents<UIButtonMessage>();
				foreach (UIButtonMessage c in components)
					c.target = gameObject;
			}
			
		
		
		
		
		GameObject gaspedal = GameObject.Find("gaspedal");
		if(gaspedal != null) {
				UIButtonMessage[] components = gaspedal.GetComponents<UIButtonMessage>();
				foreach (UIButtonMessage c in components)
					c.target = gameObject;
			}
			
			
		
		
		GameObject brakepedal = GameObject.Find("brakepedal");
		if(brakepedal != null) {
				UIButtonMessage[] components = brakepedal.GetComponents<UIButtonMessage>();
				foreach (UIButtonMessage c in components)
					c.target = gameObject;
			}
			
		
		
		///// SebvAlto
			///StopEngineButton
		
		StopEngineButton_r = GameObject.Find("StopEngineButton");
		if(StopEngineButton_r != null) {
				UIButtonMessage[] components = StopEngineButton_r.GetComponents<UIButtonMessage>();
				foreach (UIButtonMessage c in components)
					c.target = gameObject;
				StopEngineButton_r.SetActive(false);
			}
		///TapToContinueButton
		TapToContinueButton_r = GameObject.Find("TapToContinue");
		if(TapToContinueButton_r != null) {
				UIButtonMessage[] components = TapToContinueButton_r.GetComponents<UIButtonMessage>();
				foreach (UIButtonMessage c in components)
					c.target = gameObject;
				TapToContinueButton_r.SetActive(false);
			}
		
		TapToContinueButton2_r = GameObject.Find("TapToContinue2");
		if(TapToContinueButton2_r != null) {
				UIButtonMessage[] components = TapToContinueButton2_r.GetComponents<UIButtonMessage>();
				foreach (UIButtonMessage c in components)
					c.target = gameObject;
				TapToContinueButton2_r.SetActive(false);
			}
		
		
		GameObject Sebvalto = GameObject.Find("Sebvalto");
		if(Sebvalto != null) {
				sebvaltoHelp helper = Sebvalto.GetComponent<sebvaltoHelp>();
				helper.receiver = gameObject;
			}
			
		
		IngameMenuRightObj.SetActive(false);
	}
	


	
	
	/// <summary>
	/// Toggles reverse mode. Turning it on saves the current camera, forces camera 5 (tolatoCam2)
	/// and plays the reversing sound. Turning it off restores the saved camera and stops the sound.
	/// Example: from camera 3, on stores 3 and sets 5, and off sets 3 and enables tolatoCam.
	/// </summary>
	void OnSebvTouched() {
		
		// A call made while bStart is set is swallowed once, which keeps HUD rebuilding from
		// toggling reverse mode.
		if(!bStart) {
			if(sebvButtonON == true) {
				sebvButtonON = false;
				CurrCamera= OldCameraCount;
			
				OnResetCamera();
				
				GameObject audioObj = GameObject.Find("Tolatas_audio");
				if(audioObj != null) {
					AudioSource audio = audioObj.GetComponent<AudioSource>();
					audio.Stop();
				}
				
			}
			else {
				// Only tolatoCam2 is left enabled, so exactly one of the five cameras renders.
				if(tetoCam != null) {
				tetoCam.enabled = false;
				}
				
				if(topDownCam != null) {
					topDownCam.enabled = false;
				}
				
				if(thirdPersonCam != null) {
					thirdPersonCam.enabled = false;
				}
				
				if(tolatoCam != null) {
					tolatoCam.enabled = false;
				}
				
				if(tolatoCam2 != null) {
					tolatoCam2.enabled = true;
				}
				
				sebvButtonON = true;
				OldCameraCount = CurrCamera;
				CurrCamera= 5;
				
				
				
				GameObject audioObj = GameObject.Find("Tolatas_audio");
				if(audioObj != null) {
					AudioSource audio = audioObj.GetComponent<AudioSource>();
					audio.Play();
				}
				
			}
		}else {
			bStart = false;
		}
				
	}
	
	
	void OnChangeCamera() {
		// Camera changes are ignored while reverse mode holds camera 5.
		if(CurrCamera != 5) {
			CurrCamera++;
			
			// The index wraps after 3, so the button cycles 1, 2, 3, 1 (third person, tetoCam,
			// tolatoCam), and each branch enables exactly one camera.
			if(CurrCamera > 3) {
				CurrCamera = 1;
			}
			
			if(CurrCamera == 2) {
				if(tetoCam != null) {
				tetoCam.enabled = true;
				}
				
				if(topDownCam != null) {
					topDownCam.enabled = false;
				}
				
				if(thirdPersonCam != null) {
					thirdPersonCam.enabled = false;
				}
				
				if(tolatoCam != null) {
					tolatoCam.enabled = false;
				}
				
				if(tolatoCam2 != null) {
					tolatoCam2.enabled = false;
				}
			}
			
			if(CurrCamera == 1) {
				if(tetoCam != null) {
				tetoCam.enabled = false;
				}
				
				if(topDownCam != null) {
					topDownCam.enabled = false;
				}
				
				if(thirdPersonCam != null) {
					thirdPersonCam.enabled = true;
				}
				
				if(tolatoCam != null) {
					tolatoCam.enabled = false;
				}
				
				if(tolatoCam2 != null) {
					tolatoCam2.enabled = false;
				}
			}
			
			if(CurrCamera == 4) {
				if(tetoCam != null) {
				tetoCam.enabled = false;
				}
				
				if(topDownCam != null) {
					topDownCam.enabled = true;
				}
				
				if(thirdPersonCam != null) {
					thirdPersonCam.enabled = false;
				}
				
				if(tolatoCam != null) {
					tolatoCam.enabled = false;
				}
				
				if(tolatoCam2 != null) {
					tolatoCam2.enabled = false;
				}
			}
			
			if(CurrCamera == 5) {
				if(tetoCam != null) {
				tetoCam.enabled = false;
				}
				
				if(topDownCam != null) {
					topDownCam.enabled = false;
				}
				
				if(thirdPersonCam != null) {
					thirdPersonCam.enabled = false;
				}
				
				if(tolatoCam != null) {
					tolatoCam.enabled = false;
				}
				
				if(tolatoCam2 != null) {
					tolatoCam2.enabled = true;
				}
			}
			
			if(CurrCamera == 3) {
				if(tetoCam != null) {
				tetoCam.enabled = false;
				}
				
				if(topDownCam != null) {
					topDownCam.enabled = false;
				}
				
				if(thirdPersonCam != null) {
					thirdPersonCam.enabled = false;
				}
				
				if(tolatoCam != null) {
					tolatoCam.enabled = true;
				}
				
				if(tolatoCam2 != null) {
					tolatoCam2.enabled = false;
				}
			}
		}
	}

	/// <summary>
	/// Enables only the camera that CurrCamera names, using the same mapping as OnChangeCamera
	/// without changing the index.
	/// </summary>
	void OnResetCamera() {
			if(CurrCamera == 2) {
				if(tetoCam != null) {
				tetoCam.enabled = true;
				}
				
				if(topDownCam != null) {
					topDownCam.enabled = false;
				}
				
				if(thirdPersonCam != null) {
					thirdPersonCam.enabled = false;
				}
				
				if(tolatoCam != null) {
					tolatoCam.enabled = false;
				}
				
				if(tolatoCam2 != null) {
					tolatoCam2.enabled = false;
				}
			}
			
			if(CurrCamera == 1) {
				if(tetoCam != null) {
				tetoCam.enabled = false;
				}
				
				if(topDownCam != null) {
					topDownCam.enabled = false;
				}
				
				if(thirdPersonCam != null) {
					thirdPersonCam.enabled = true;
				}
				
				if(tolatoCam != null) {
					tolatoCam.enabled = false;
				}
				
				if(tolatoCam2 != null) {
					tolatoCam2.enabled = false;
				}
			}
			
			if(CurrCamera == 4) {
				if(tetoCam != null) {
				tetoCam.enabled = false;
				}
				
				if(topDownCam != null) {
					topDownCam.enabled = true;
				}
				
				if(thirdPersonCam != null) {
					thirdPersonCam.enabled = false;
				}
				
				if(tolatoCam != null) {
					tolatoCam.enabled = false;
				}
				
				if(tolatoCam2 != null) {
					tolatoCam2.enabled = false;
				}
			}
			
			if(CurrCamera == 5) {
				if(tetoCam != null) {
				tetoCam.enabled = false;
				}
				
				if(topDownCam != null) {
					topDownCam.enabled = false;
				}
				
				if(thirdPersonCam != null) {
					thirdPersonCam.enabled = false;
				}
				
				if(tolatoCam != null) {
					tolatoCam.enabled = false;
				}
				
				if(tolatoCam2 != null) {
					tolatoCam2.enabled = true;
				}
			}
			
			if(CurrCamera == 3) {
				if(tetoCam != null) {
				tetoCam.enabled = false;
				}
				
				if(topDownCam != null) {
					topDownCam.enabled = false;
				}
				
				if(thirdPersonCam != null) {
					thirdPersonCam.enabled = false;
				}
				
				if(tolatoCam != null) {
					tolatoCam.enabled = true;
				}
				
				if(tolatoCam2 != null) {
					tolatoCam2.enabled = false;
				}
			}
		
	}
	
	/// <summary>
	/// Builds the pause panel once per request from OnGUI. It hides the HUD, blurs every camera,
	/// instantiates a new PausePanel and routes its buttons to this object.
	/// </summary>
	void OpenPausePanel () {
		if(bEnableOpenPauseWindow == true) {
			if(IngameMenuObj != null) {
					IngameMenuObj.SetActive(false);
					if(tetoCamObj != null) {
						tetoCamObj.GetComponent<BlurEffect>().enabled = true;
					}
					
					if(topDownCamObj != null) {
						topDownCamObj.GetComponent<BlurEffect>().enabled = true;
					}
					
					
					if(thirdPersonCamObj != null) {
						thirdPersonCamObj.GetComponent<BlurEffect>().enabled = true;
					}
					
					if(tolatoCam != null) {
						tolatoCam.gameObject.GetComponent<BlurEffect>().enabled = true;
					}
					
					if(tolatoCam2 != null) {
						tolatoCam2.gameObject.GetComponent<BlurEffect>().enabled = true;
					}
			}
			
			// A new panel is instantiated on every pause, and Button_Cancel destroys it.
			PausePanel = (GameObject) Instantiate(Resources.Load("prefabs/PausePanel"));
			
			
		
			if(PausePanel != null) {
				
				// These buttons are found by scene-wide name, so only one pause panel should exist
				// at a time.
				GameObject cancelButton = GameObject.Find("CancelButton");
				if(cancelButton != null) {
					UIButtonMessage buttonMessage = cancelButton.GetComponent<UIButtonMessage>();
					buttonMessage.target = gameObject;
					
				}
					
					 
					GameObject restartButton = GameObject.Find("RestartButton");
					if(restartButton != null) {
						UIButtonMessage buttonMessage = restartButton.GetComponent<UIButtonMessage>();
						buttonMessage.target = gameObject;
						
					}
						  
						GameObject mainMenuButton = GameObject.Find("ReturnToMainMenu");
						if(mainMenuButton != null) {
							UIButtonMessage buttonMessage = mainMenuButton.GetComponent<UIButtonMessage>();
							buttonMessage.target = gameObject;
							
						}
						
							GameObject acceleratorOnOF = GameObject.Find("acceleratorOnOF");
							if(acceleratorOnOF != null) {
								UIButtonMessage buttonMessage = acceleratorOnOF.GetComponent<UIButtonMessage>();
								buttonMessage.target = gameObject;
								
							}
							
							GameObject kormanyOnOf = GameObject.Find("kormanyOnOf");
							if(kormanyOnOf != null) {
								UIButtonMessage buttonMessage = kormanyOnOf.GetComponent<UIButtonMessage>();
								buttonMessage.target = gameObject;
								
							}
							
							GameObject leftControl = GameObject.Find("LeftControl");
							if(leftControl != null) {
								UIButtonMessage buttonMessage = leftControl.GetComponent<UIButtonMessage>();
								buttonMessage.target = gameObject;
								
							}
							
							GameObject rightControl = GameObject.Find("RightControl");
							if(rightControl != null) {
								UIButtonMessage buttonMessage = rightControl.GetComponent<UIButtonMessage>();
								buttonMessage.target = gameObject;
								
							}
							
							GameObject shadowOn = GameObject.Find("shadowOn");
							if(shadowOn != null) {
								UIButtonMessage buttonMessage = shadowOn.GetComponent<UIButtonMessage>();
								buttonMessage.target = gameObject;
								
							}
						
					
			}
		
		}
	}
	
	/// <summary>
	/// Pause button handler. It saves and stops the timer, stops the truck, shows an interstitial,
	/// sends analytics and stops the reversing sound. The panel itself opens on the next OnGUI
	/// call.
	/// </summary>
	void PauseButtonClicked () {
		
		// Saved so that Button_Cancel resumes a running timer but leaves a stopped one stopped.
		bTimerEnabledBeforePause = bEnableTimer;
		bEnableTimer = false;
		
		
		
		// Clearing bPauseWindowOpened lets OnGUI open the panel again even if the game was paused
		// before.
		bEnableOpenPauseWindow = true;
		bPauseWindowOpened = false;
		
		if(PlayerCar != null) {
			PlayerCar.GetComponent<CarControll>().StopTractor();
		}
		
		if(mGlobal != null) {
			Debug.Log("PAUDSE");
			mGlobal.ShowAdmobInterstitial();
			
			mGlobal.SendFlurryEvent("game_paused", null);
		}

		GameObject audioObj = GameObject.Find("Tolatas_audio");
		if(audioObj != null) {
			AudioSource audio = audioObj.GetComponent<AudioSource>();
			audio.Stop();
		}
	}

	
	/// <summary>
	/// Closes the pause panel. It shows the HUD, removes the blur, destroys the panel, restarts the
	/// truck and resumes the reversing sound if reverse mode is on.
	/// </summary>
	void Button_Cancel() {
		
		
		
		if(IngameMenuObj != null) {
			IngameMenuObj.SetActive(true);
			if(tetoCamObj != null) {
				tetoCamObj.GetComponent<BlurEffect>().enabled = false;
			}
			
			if(topDownCamObj != null) {
				topDownCamObj.GetComponent<BlurEffect>().enabled = false;
			}
			
			
			if(thirdPersonCamObj != null) {
				thirdPersonCamObj.GetComponent<BlurEffect>().enabled = false;
			}
			
			if(tolatoCam != null) {
			tolatoCam.gameObject.GetComponent<BlurEffect>().enabled = false;
			}
			
			if(tolatoCam2 != null) {
				tolatoCam2.gameObject.GetComponent<BlurEffect>().enabled = false;
			}
		}
		
		// PausePanel is set to null so OnGUI stops calling UpdateOptionsGui for the destroyed
		// panel.
		Destroy(PausePanel);
		PausePanel = null;
		
		if(PlayerCar != null) {
			PlayerCar.GetComponent<CarControll>().StartTractor();
		}
		
		if(sebvButtonON == true) {
			GameObject audioObj = GameObject.Find("Tolatas_audio");
			if(audioObj != null) {
				AudioSource audio = audioObj.GetComponent<AudioSource>();
				audio.Play();
			}
		}
		
		// Resuming runs the timer on from its current value only if it ran before the pause.
		bEnableTimer = bTimerEnabledBeforePause;			
	}

	/// <summary>
	/// Loads the scene named by mGlobal.ActualLevelName, which Button_NextLevel sets before the
	/// loading screen appears.
	/// </summary>
	void LoadNextLevel() {
		if(mGlobal != null) {
			
			Application.LoadLevel(mGlobal.ActualLevelName);
		}
	}

	/// <summary>
	/// Pause-panel restart. It destroys any open panel, asks for the current level to be reloaded,
	/// restores the HUD and sends analytics. The code after the reload request still runs in this
	/// call.
	/// </summary>
	void Button_Restart() {
		
		if(PausePanel != null) {
			Destroy(PausePanel);
		}
		if(FinishPanel != null) {
			Destroy(FinishPanel);	
		}
		
		
		if(mGlobal != null) {
			Application.LoadLevel(mGlobal.ActualLevelName);
		}
		if(IngameMenuObj != null) {
			IngameMenuObj.SetActive(true);
			if(tetoCamObj != null) {
				tetoCamObj.GetComponent<BlurEffect>().enabled = false;
			}
			
			if(topDownCamObj != null) {
				topDownCamObj.GetComponent<BlurEffect>().enabled = false;
			}
			
			
			if(thirdPersonCamObj != null) {
				thirdPersonCamObj.GetComponent<BlurEffect>().enabled = false;
			}
			
			if(tolatoCam != null) {
			tolatoCam.gameObject.GetComponent<BlurEffect>().enabled = false;
			}
			
			if(tolatoCam2 != null) {
				tolatoCam2.gameObject.GetComponent<BlurEffect>().enabled = false;
			}
		}
		
		
		if(mGlobal != null) {
			// League restarts report the last stars, accuracy and collision count; practice
			// restarts send the event without parameters.
			if(!mGlobal.bPracticeModeEnabled) {
				var parameters = new Dictionary<string, string>();
				parameters.Add("overall", mGlobal.flurry_overall);
				parameters.Add("parking_percent", mGlobal.flurry_parkPercent);
				parameters.Add("collision_num", String.Format("{0}", faultPoints));
				mGlobal.SendFlurryEvent("pause_restart", parameters);
				
			}
			else {
					mGlobal.SendFlurryEvent("pause_restart", null);
			}
			
			Debug.Log("RESTART");
			mGlobal.ShowAdmobInterstitial();
		}
		
	}
	
	/// <summary>
	/// Finish-panel restart. Unlike Button_Restart, it always sends the result parameters and then
	/// also sends a level-start event.
	/// </summary>
	void Button_Restart2() {
		
		if(PausePanel != null) {
			Destroy(PausePanel);
		}
		if(FinishPanel != null) {
			Destroy(FinishPanel);
		}
		
		if(mGlobal != null) {
			Application.LoadLevel(mGlobal.ActualLevelName);
		}
		if(IngameMenuObj != null) {
			
			IngameMenuObj.SetActive(true);
			if(tetoCamObj != null) {
				tetoCamObj.GetComponent<BlurEffect>().enabled = false;
			}
			
			if(topDownCamObj != null) {
				topDownCamObj.GetComponent<BlurEffect>().enabled = false;
			}
			
			
			if(thirdPersonCamObj != null) {
				thirdPersonCamObj.GetComponent<BlurEffect>().enabled = false;
			}
			
			if(tolatoCam != null) {
			tolatoCam.gameObject.GetComponent<BlurEffect>().enabled = false;
			}
			
			if(tolatoCam2 != null) {
				tolatoCam2.gameObject.GetComponent<BlurEffect>().enabled = false;
			}
		}
		
		if(mGlobal != null) {
			
				var parameters = new Dictionary<string, string>();
				parameters.Add("overall", mGlobal.flurry_overall);
				parameters.Add("parking_percent", mGlobal.flurry_parkPercent);
				parameters.Add("collision_num", String.Format("{0}", faultPoints));
				
				mGlobal.SendFlurryEvent("finish_restart", parameters);
			
			Debug.Log("RESTART2");
			mGlobal.ShowAdmobInterstitial();
			
			// The league goes in {1} and the level in {0}. Example: level 3 of league 2 gives
			// "truck2_level_3_start".
			string eventname = String.Format("truck{1}_level_{0}_start", mGlobal.CurreltLevel, mGlobal.CurrentLiga);
			mGlobal.SendFlurryEvent(eventname, null);
		}
		
	}
	
	/// <summary>
	/// Builds a scene name with the level padded to two digits. Example: (2, 7) gives
	/// "liga2_level07" and (2, 10) gives "liga2_level10".
	/// </summary>
	public string GetLevelName(int liga, int level) {
		return String.Format("liga{0}_level{1:00}", liga, level);
	}

	/// <summary>
	/// Advances to the next level only while the current one is below 10; at level 10 it does
	/// nothing. The scene change itself happens in LateUpdate once OnGUI has shown the loading
	/// screen.
	/// </summary>
	void Button_NextLevel() {
		if(mGlobal.CurreltLevel < 10) { //10=level number
			if(PausePanel != null) {
				Destroy(PausePanel);
			}
			if(FinishPanel != null) {
				Destroy(FinishPanel);	
			}
			
			// The level number and scene name are updated before loading, so LoadNextLevel and the
			// start event use the new level.
			mGlobal.CurreltLevel++;
			string levelname = GetLevelName(mGlobal.CurrentLiga, mGlobal.CurreltLevel);
			mGlobal.ActualLevelName = levelname;
			
			// bNextLevel tells LateUpdate to load ActualLevelName rather than "mainMenu".
			bEnableLoadingScreen = true;
			bNextLevel = true;
			
			if(tetoCamObj != null) {
				tetoCamObj.GetComponent<BlurEffect>().enabled = true;
			}
			
			if(topDownCamObj != null) {
				topDownCamObj.GetComponent<BlurEffect>().enabled = true;
			}
			
			
			if(thirdPersonCamObj != null) {
				thirdPersonCamObj.GetComponent<BlurEffect>().enabled = true;
			}
			
			if(tolatoCam != null) {
				tolatoCam.gameObject.GetComponent<BlurEffect>().enabled = true;
			}
			
			var parameters = new Dictionary<string, string>();
			parameters.Add("overall", mGlobal.flurry_overall);
			parameters.Add("parking_percent", mGlobal.flurry_parkPercent);
			
			mGlobal.SendFlurryEvent("finish_next", parameters);
		}
	} 
	
	/// <summary>
	/// Back to the league menu. It hides the finish panel, blurs the cameras and requests the
	/// loading screen without bNextLevel, so LateUpdate loads "mainMenu". bNextLigaReturn is set
	/// for the menu to read.
	/// </summary>
	void Button_Leagues() {
		mGlobal.bNextLigaReturn = true;
		
		if(FinishPanel != null) {
			FinishPanel.SetActive(false);
		}
		
		bEnableLoadingScreen = true;
		
		if(tetoCamObj != null) {
					tetoCamObj.GetComponent<BlurEffect>().enabled = true;
				}
				
				if(topDownCamObj != null) {
					topDownCamObj.GetComponent<BlurEffect>().enabled = true;
				}
				
				
				if(thirdPersonCamObj != null) {
					thirdPersonCamObj.GetComponent<BlurEffect>().enabled = true;
				}
				
				if(tolatoCam != null) {
					tolatoCam.gameObject.GetComponent<BlurEffect>().enabled = true;
				}
				
				if(tolatoCam2 != null) {
					tolatoCam2.gameObject.GetComponent<BlurEffect>().enabled = true;
				}
				
				var parameters = new Dictionary<string, string>();
				parameters.Add("overall", mGlobal.flurry_overall);
				parameters.Add("parking_percent", mGlobal.flurry_parkPercent);
				
				
				mGlobal.SendFlurryEvent("finish_back", parameters);
				
				// The level resets to 1 after the analytics event has been sent.
				mGlobal.CurreltLevel = 1;
	}
	
	void Button_Ok() {
		Button_Leagues();
	}
	
	/// <summary>
	/// Pause-panel return to the main menu, by the same loading-screen route as Button_Leagues:
	/// bNextLevel stays false, so LateUpdate loads "mainMenu".
	/// </summary>
	void Button_ReturnToMain() {
		
		if(PausePanel!= null) {
			PausePanel.SetActive(false);
		}
		
		
		
		bEnableLoadingScreen = true;
		
		mGlobal.SendFlurryEvent("pause_mainmenu", null);
		
		Debug.Log("RETURN TO MAIN");
		mGlobal.CurreltLevel = 1;
	}
	
	/// <summary>
	/// Stop-engine button handler, available at 80% accuracy or more. It ends the game, plays the
	/// end clip, swaps the stop button for the two continue buttons, shows the rotating top-down
	/// camera and stops the truck. The timer keeps running until TapToContinue stops it.
	/// </summary>
	void StopEngine() {
		
		GameObject audioObj = GameObject.Find("Tolatas_audio");
		if(audioObj != null) {
			AudioSource audio = audioObj.GetComponent<AudioSource>();
			audio.Stop();
		}
		
		AudioSource.PlayClipAtPoint(EndLevel, tetoCamObj.transform.position, mGlobal.MusicValue/100f);
		
		// Setting bGameEnd stops Update from reading driving input or changing the stop button.
		bGameEnd = true;
		
		StopEngineButton.SetActive(false);
		TapToContinueButton.SetActive(true);
		TapToContinueButton2.SetActive(true);
		
		if(tetoCam != null) {
			tetoCam.enabled = false;
		}
		
		if(thirdPersonCam != null) {
			thirdPersonCam.enabled = false;
		}
		
		
		// Only tetoCam and thirdPersonCam are turned off here before the top-down camera is
		// enabled.
		if(topDownCam != null) {
			topDownCam.enabled = true;
			topDownCam.GetComponent<CameraHelper>().bEnableRotation = true;
		}
		
		if(PlayerCar != null) {
			PlayerCar.GetComponent<CarControll>().StopTractor();
		}
		
	}
	
	/// <summary>
	/// Builds the result panel once per request. In league mode it rates the elapsed time in stars,
	/// saves them and unlocks the next level at 2 or more. In practice mode it shows the lap time
	/// and saves a new best lap.
	/// </summary>
	void OpenFinishWindow () {
		// OnGUI marks the window opened only after this call returns, so the check here still
		// passes on the first call.
		if(bEnableOpenLevelFinishWindow == true && bFinishWindowOpened == false) {
			if(IngameMenuObj != null) {
					IngameMenuObj.SetActive(false);
					if(tetoCamObj != null) {
						tetoCamObj.GetComponent<BlurEffect>().enabled = true;
					}
					
					if(topDownCamObj != null) {
						topDownCamObj.GetComponent<BlurEffect>().enabled = true;
					}
					
					
					if(thirdPersonCamObj != null) {
						thirdPersonCamObj.GetComponent<BlurEffect>().enabled = true;
					}
					
					if(tolatoCam != null) {
						tolatoCam.gameObject.GetComponent<BlurEffect>().enabled = true;
					}
					
					if(tolatoCam2 != null) {
						tolatoCam2.gameObject.GetComponent<BlurEffect>().enabled = true;
					}
			}
			
			// A league level shows the finish panel with the stars its time earned; 2 stars unlock the next level.
			if(mGlobal != null && !mGlobal.bPracticeModeEnabled) {
				FinishPanel = (GameObject) Instantiate(Resources.Load("prefabs/FinishPanel"));
				// The time is cut to whole seconds before rating, so 59.9 s is rated as 59.
				int stars = mGlobal.GetSpeedStar((int)restSeconds);
				mGlobal.SetStars(stars);
				mGlobal.flurry_overall = String.Format("{0}", stars);
				mGlobal.flurry_parkPercent = String.Format("{0}", currAccuracymeter);
				mGlobal.Save();
				// The panel gets this object so that its buttons can call Button_NextLevel,
				// Button_Restart2 or Button_Leagues here.
				FinishPanel.GetComponent<FinishPanelHandler>().SetUpdate(stars >= 2, mGlobal.CurreltLevel, gameObject);
				FinishPanel.GetComponent<finishPanelHelper>().swichImage(stars);
				return;
			}
			
			// The practice-mode result panel.
			FinishPanel = (GameObject) Instantiate(Resources.Load("prefabs/RaceOverPanel"));
			
		
			if(FinishPanel != null) {
				
				bool bNewTimeLapRecord = false;
				if(mGlobal != null) {
					Debug.Log("Current lap: " + (float)restSeconds + ", Best lap: " + bestLapTime);
					// A lap counts as a record when it is faster or when no best time exists yet.
					// Example: best 65.2 and lap 61.8 saves 61.8 for this car.
					if(bestLapTime > (float)restSeconds || bestLapTime == 0) {
						bestLapTime = (float)restSeconds;
						mGlobal.SaveBestTime(PlayerCar.name, bestLapTime);
						bNewTimeLapRecord = true;
					}
				}
			
				FinishPanel.GetComponent<RaceOverPanelHandler>().SetUpdate(gameObject, (float)restSeconds, bestLapTime, bNewTimeLapRecord);
					
			}
		
		}
	}
	
	/// <summary>
	/// Plays the end clip, stops the timer and queues the finish window for OnGUI, which keeps the
	/// panel from being created more than once.
	/// </summary>
	void TapToContinue() {
		
		AudioSource.PlayClipAtPoint(EndLevel, tetoCamObj.transform.position, mGlobal.MusicValue/100f);
		
		bEnableTimer = false;
		
		bEnableOpenLevelFinishWindow = true;
		bFinishWindowOpened = false;
	}
	
	
	/// <summary>
	/// Pedal press and release messages from the HUD; UpdatePedals acts on these flags every frame.
	/// </summary>
	void GasPressed() {
		GasPedalPressed = true;
	}
	
	void GasReleased() {
		GasPedalPressed = false;
	}
	
	void BrakePressed() {
		BrakePedalPressed = true;
	}
	
	void BrakeReleased() {
		BrakePedalPressed = false;
	}
	
	
	
	public string GetFormattedTime(float time) {
		// Whole seconds, so 12.34 s shows as 00:12:34 (minutes:seconds:hundredths).
		int timeFloor = Mathf.FloorToInt(time);
		int s =  timeFloor % 60;
		// Minutes wrap at 60, so hours are dropped. Example: 3725.5 s gives minutes 62 % 60 = 2,
		// seconds 5 and hundredths 50, shown as "02:05:50".
		int m = timeFloor / 60 % 60;
		int mss = (int)(time * 100) % 100;
		return string.Format("{0:00}:{1:00}:{2:00}", m ,s ,mss);
	}
	
	/// <summary>
	/// Unity can call this several times per frame, so the pause, finish and loading requests are
	/// handled through one-shot flags. It also refreshes the camera number, the time label and the
	/// debug label, and keeps the pause panel's option switches in step.
	/// </summary>
	void OnGUI() {
		if(CameraCount != null) {
				CameraCount.GetComponent<UILabel>().text = String.Format("{0}", CurrCamera);
		}
				
		///TimeLabel
		int timeFloor = (int)restSeconds;
		// Same arithmetic as GetFormattedTime, applied to the double timer.
		int seconds =  timeFloor % 60;
		int minutes = timeFloor / 60 % 60;
		// Hundredths left after the whole seconds; e.g. 12.34 s gives 34.
		int miliseconds = (int)(restSeconds * 100) % 100;
		if(mGlobal != null && TimeLabel != null) {
			// A stopped timer shows zeros, including during a pause and after a finished lap.
			if(bEnableTimer) {
				TimeLabel.GetComponent<UILabel>().text = string.Format("{0:00}:{1:00}:{2:00}", minutes ,seconds ,miliseconds);
			}
			else {
				TimeLabel.GetComponent<UILabel>().text = "00:00:00";
			}
		}
		
		// The debug label is looked up by name on every call and is simply skipped when absent.
		GameObject go = GameObject.Find("DebugLabel");
		if(go != null) {
			UILabel label = go.GetComponent<UILabel>();
			label.text = debugTxt;
		}
		
		
		// The opened flag is set before OpenPausePanel, which still needs bEnableOpenPauseWindow
		// to be true; the request is cleared only after the call.
		if(bPauseWindowOpened == false) {
			if(bEnableOpenPauseWindow == true) {
				bPauseWindowOpened = true;
				OpenPausePanel();
				
				bEnableOpenPauseWindow = false;
			}
		}
		
		
		// bEnableOpenLevelFinishWindow is cleared after the call, so the finish window is built
		// only once per request.
		if(bFinishWindowOpened == false) {
			if(bEnableOpenLevelFinishWindow == true) {
				OpenFinishWindow();
				
				bFinishWindowOpened = true;
				bEnableOpenLevelFinishWindow = false;
			}
		}
		
		// The loading screen is re-activated on every call once requested, and
		// bLoadingScreenOpened hands control to LateUpdate.
		if(bEnableLoadingScreen == true) {
			LoadingScreen.SetActive(true);
			bLoadingScreenOpened = true; 
		}
		
		// The switches are refreshed while the pause panel exists, so option changes show on the
		// panel at once.
		if(PausePanel != null) {
			UpdateOptionsGui();
		}
	}
	
	
	
	/// <summary>
	/// Editor gizmo drawing the car's and target's footprints on the ground plane and the offset
	/// between their centres, from the same bounds as CheckTwoRectUnion.
	/// </summary>
	void OnDrawGizmosSelected() {
		float pad = 0.0f;
		if(levelTargetObj != null) {
			
			
			BoxCollider col1 = levelTargetObj.GetComponent<BoxCollider>();
			
			Bounds bounds1 = col1.bounds;
			
			
			
			BoxCollider col2 = PlayerCar.GetComponent<BoxCollider>();
			// The car's footprint comes from its CarControll helper collider when one is set,
			// otherwise from the car's own BoxCollider.
			GameObject carColliderHelperObj = PlayerCar.GetComponent<CarControll>().ColliderHelperObject;
			if(carColliderHelperObj != null) {
				col2 = carColliderHelperObj.GetComponent<BoxCollider>();
			}
			Bounds bounds2 = col2.bounds;
            Rect rect2 = new Rect(bounds2.center.x - bounds2.size.x / 2f,
                                 bounds2.center.z - bounds2.size.z / 2f,
                                 bounds2.size.x,
                                 bounds2.size.z);
			
			Gizmos.color = new Color(1, 0, 0);
			//Draw Car's collider rect:
            Gizmos.DrawLine(new Vector3(rect2.xMin, 0, rect2.yMin), new Vector3(rect2.xMax, 0, rect2.yMin));
            Gizmos.DrawLine(new Vector3(rect2.xMin, 0, rect2.yMax), new Vector3(rect2.xMax, 0, rect2.yMax));
            Gizmos.DrawLine(new Vector3(rect2.xMin, 0, rect2.yMin), new Vector3(rect2.xMin, 0, rect2.yMax));
            Gizmos.DrawLine(new Vector3(rect2.xMax, 0, rect2.yMin), new Vector3(rect2.xMax, 0, rect2.yMax));
			
			// With pad at 0 the target rectangle equals its bounds, and only its two edges at
			// minimum and maximum z are drawn.
			Rect rect3 = new Rect(bounds1.center.x - (bounds1.size.x + pad) / 2f,
             bounds1.center.z - (bounds1.size.z + pad) / 2f,
             bounds1.size.x + pad,
             bounds1.size.z + pad);
			
			//Draw LineParking collider rect:
            Gizmos.DrawLine(new Vector3(rect3.xMin, 0, rect3.yMin), new Vector3(rect3.xMax, 0, rect3.yMin));
            Gizmos.DrawLine(new Vector3(rect3.xMin, 0, rect3.yMax), new Vector3(rect3.xMax, 0, rect3.yMax));
			
			// World x and z become the 2D x and y, because only the ground plane matters here.
			Vector2 car = new Vector2(bounds2.center.x, bounds2.center.z);
			Vector2 parking = new Vector2(bounds1.center.x, bounds1.center.z);
			
			Vector2 delta = car - parking;
			
			Gizmos.DrawLine(new Vector3(parking.x, 0, parking.y), new Vector3(parking.x + delta.x, 0, parking.y + delta.y));
			
			Gizmos.color = new Color(10, 0, 1);
			Gizmos.DrawLine(new Vector3(rect2.xMin, 0, rect2.yMin), new Vector3(rect2.xMax, 0, rect2.yMin));
		}
	}
	
	/// <summary>
	/// Sets currAccuracymeter from the horizontal distance between the car's centre and the
	/// target's centre. Collider bounds are axis-aligned in world space, so a rotated target's area
	/// grows, and the car's heading and size do not count.
	/// </summary>
	public void CheckTwoRectUnion(Collider targetCollider) {
		// The parameter shadows the targetCollider field; only a collider whose name matches the
		// level target is measured.
		if(PlayerCar != null && targetCollider.name == levelTargetObj.name ) {
		
		
		
			BoxCollider col1 = levelTargetObj.GetComponent<BoxCollider>();
			
			
			Bounds bounds1 = col1.bounds;
			
			// The same collider choice as the gizmo, preferring the car's helper collider.
			BoxCollider col2 = PlayerCar.GetComponent<BoxCollider>();
			GameObject carColliderHelperObj = PlayerCar.GetComponent<CarControll>().ColliderHelperObject;
			if(carColliderHelperObj != null) {
				col2 = carColliderHelperObj.GetComponent<BoxCollider>();
			}
			Bounds bounds2 = col2.bounds;
			
			
			Vector2 car = new Vector2(bounds2.center.x, bounds2.center.z);
			Vector2 parking = new Vector2(bounds1.center.x, bounds1.center.z);
			
			Vector2 delta = car - parking;
			
			// Accuracy measures how far the car centre sits from the target centre relative to the
			// target's half-sizes.
			float target_w = bounds1.size.x / 2;
			float target_h = bounds1.size.z / 2;
			
			
			
			float accuracyx = (target_w - Mathf.Abs(delta.x)) / target_w;
			float accuracyy = (target_h - Mathf.Abs(delta.y)) / target_h;
			
			// Each axis scores 1 at the centre and 0 at the edge; the average is scaled by 110 and
			// then clamped. Example: target 4 by 10 and offset (0.5, 1.0) give 0.75 and 0.8, so
			// 0.775 x 110 = 85.25, enough for the stop button. A perfect centre gives 110, clamped
			// to 100.
			float acc_temp = (accuracyx + accuracyy) / 2 * 110;		//110
			
			if(acc_temp < 0) {
				acc_temp = 0;
			}
			if(acc_temp > 100) {
				acc_temp = 100;
			}
			
			
			
			
			// The cast truncates, so 85.25 is stored as 85.
			currAccuracymeter = (int)acc_temp;
		}		
	}
	

	/// <summary>
	/// Resets accuracy to 0, which also hides the stop-engine button on the next Update.
	/// </summary>
	public void ClearGuiPercent() {
		currAccuracymeter = 0;	
	}
	
	/// <summary>
	/// While a target check is active, accuracy is recomputed every physics step. When the car has
	/// left both target colliders, the check ends: the entry-order flags reset and accuracy drops
	/// to 0.
	/// </summary>
	void FixedUpdate()
	{
		// Checking is allowed by default, so levels without a TargetColliderHelper or that are not
		// reverse-parking always measure.
		bool bCanCheck = true;
		if(bEnableTargetCheck) {
			if(levelTargetObj != null) {
				TargetColliderHelper helper = levelTargetObj.GetComponent<TargetColliderHelper>();
				if(helper != null) {
					// In reverse-parking levels accuracy only updates if the back collider was
					// entered first, so a car driven in nose-first keeps its last value.
					if(LevelIsReverseParking) {
						if(!helper.bBackisFirst) {
							bCanCheck = false;
						}
					}
				}
			}
			
			if(bCanCheck) {
				CheckTwoRectUnion(targetCollider);
			}
		
		
			if(levelTargetObj != null) {
				TargetColliderHelper helper = levelTargetObj.GetComponent<TargetColliderHelper>();
				if(helper != null) {
					// Clearing the entry-order flags lets the next entry into the target decide
					// again which end went in first.
					if(!helper.FrontColliderIsEnter && !helper.BackColliderIsEnter) {
						helper.bBackisFirst = false;
						helper.bFrontisFirst = false;
						
						bEnableTargetCheck = false;
						currentColliderName = String.Empty;
						ClearGuiPercent();
					}
				}
				
			}
		}
	}
	/// <summary>
	/// After OnGUI has opened the loading screen, waits until the screen is active in the hierarchy
	/// before changing scene, so it is showing during the load.
	/// </summary>
	void LateUpdate() {
		
		if(bLoadingScreenOpened == true) {
			
			// bNextLevel is cleared before the start event and load, so this path sends its event
			// once.
			if(bNextLevel) {
				if(LoadingScreen.activeInHierarchy == true) {
					bNextLevel = false;
					
					
					string eventname = String.Format("truck{1}_level_{0}_start", mGlobal.CurreltLevel, mGlobal.CurrentLiga);
					mGlobal.SendFlurryEvent(eventname, null);
					
					LoadNextLevel();
				}
			}
			else {
				// Without a next-level request, the background effect is stopped and the main menu
				// is loaded.
				if(LoadingScreen.activeInHierarchy == true) {
				mGlobal.StopBgEffect();
				Application.LoadLevel("mainMenu");
				}
			}
		}
	}
	
	/// <summary>
	/// Sets the pause panel's switch images from the saved options: the accelerator switch shows
	/// player_EnableAccelerator and the wheel switch the opposite, with left and right handled the
	/// same way. Both accelerator branches do the same thing.
	/// </summary>
	void UpdateOptionsGui() {
		
		if(mGlobal != null) {
			if(mGlobal.player_EnableAccelerator) {
				GameObject acceleratorOnOF = GameObject.Find("acceleratorOnOF");
				if(acceleratorOnOF != null) {
					acceleratorOnOF.GetComponent<SwichImage>().swichOn(mGlobal.player_EnableAccelerator);
				}
				
				GameObject kormanyOnOf = GameObject.Find("kormanyOnOf");
				if(kormanyOnOf != null) {
					kormanyOnOf.GetComponent<SwichImage>().swichOn(!mGlobal.player_EnableAccelerator);
				}
			}
			else if(!mGlobal.player_EnableAccelerator) {
				GameObject acceleratorOnOF = GameObject.Find("acceleratorOnOF");
				if(acceleratorOnOF != null) {
					acceleratorOnOF.GetComponent<SwichImage>().swichOn(mGlobal.player_EnableAccelerator);
				}
				
				GameObject kormanyOnOf = GameObject.Find("kormanyOnOf");
				if(kormanyOnOf != null) {
					kormanyOnOf.GetComponent<SwichImage>().swichOn(!mGlobal.player_EnableAccelerator);
				}
			}
			
			// Left and right are always shown in opposite states, so exactly one appears on.
			GameObject leftControl = GameObject.Find("LeftControl");
			if(leftControl != null) {
				leftControl.GetComponent<SwichImage>().swichOn(mGlobal.player_leftControl);
			}
			
			GameObject rightControl = GameObject.Find("RightControl");
			if(rightControl != null) {
				rightControl.GetComponent<SwichImage>().swichOn(!mGlobal.player_leftControl);
			}
			
			// Keeps the local copy in step with the saved option.
			bEnableAccelerator = mGlobal.player_EnableAccelerator;
			
		}
		
		
		
		
	}
	
	/// <summary>
	/// Switches quality between levels 3 and 1: level 3 goes to 1, and any other level, such as 2,
	/// goes to 3. The true argument also applies the costly settings changes.
	/// </summary>
	void DisableShadow() {
		
		int CurrQuality = QualitySettings.GetQualityLevel();
		if(CurrQuality == 3) {
			QualitySettings.SetQualityLevel(1, true);
		}
		else {
			QualitySettings.SetQualityLevel(3, true);
		}
	}
	
	/// <summary>
	/// Selects wheel mode; Update then calls UpdatePressedSteeringWheel instead of
	/// UpdateSteeringWheel.
	/// </summary>
	void KormanyOn() {
		mGlobal.player_EnableAccelerator = false;
	}
	
	/// <summary>
	/// Selects accelerator mode, in which the wheel only mirrors the car's steering.
	/// </summary>
	void AcceleratorOn() {
		mGlobal.player_EnableAccelerator = true;
	}
	
	///Sebvalto
	void RightContollOn() {
		// Acts only on a real side change. Reverse mode is saved, and bStart swallows any gear
		// toggle caused by the rebuild. The side setting is flipped before InitIngameGuiElement,
		// because that method picks the HUD from it.
		if(mGlobal.player_leftControl == true) {
			bool savedSebvButtonON = sebvButtonON;
			bStart = true;
			mGlobal.player_leftControl = false;
			
			// Rebuilding activates the new side's HUD and points the shared button fields and
			// wheel centre at it.
			InitIngameGuiElement();
			
			// The new HUD is hidden again at once; Button_Cancel later shows whichever HUD
			// IngameMenuObj now names.
			IngameMenuObj.SetActive(false);
			
			
			// Restoring the saved value keeps reverse mode unchanged across the swap.
			sebvButtonON = savedSebvButtonON;
			bStart = false;
		}
	}
	
	/// <summary>
	/// Mirror of RightContollOn that switches the HUD to the left side.
	/// </summary>
	void LeftControlOn() {
		if(mGlobal.player_leftControl == false) {
			bool savedSebvButtonON = sebvButtonON;
			bStart = true;
			mGlobal.player_leftControl = true;
			
			InitIngameGuiElement();
			
			IngameMenuObj.SetActive(false);
			
			
			sebvButtonON = savedSebvButtonON;
			bStart = false;
		}
	}
}
