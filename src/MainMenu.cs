/*
 * Drives the main menu as a small state machine over an integer menu state, showing one panel per
 * state and passing the chosen league, level and settings to a shared Globals component found in
 * Start. Button handlers only change the state or Globals values. OnGUI then applies the state to
 * the panels, refreshes the options, league and level widgets, and raises load flags. LateUpdate
 * acts on those flags: it opens the level selector once league assets report loaded, or it loads
 * the game scene. A league pick first starts an asset download through Globals, while practice
 * mode skips the download and level choice and loads one fixed scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainMenu : MonoBehaviour
{
	/// <summary>
	/// Set once the banner request has run in Update. It is set even when no network was found, so
	/// the banner is attempted only once while this stays true.
	/// </summary>
	public bool bAdmobCreated;
	private double AdmobBannerChkTime = 0.0;

	/// <summary>
	/// Looked up in Start from the object named "Global". Most handlers below read or write it
	/// without a null check, so they rely on Start having found it.
	/// </summary>
	public Globals mGlobals;

	public GameObject MainMenuPanel;
	public GameObject LeaguePanel;
	public GameObject OptionsPanel;
	public GameObject CreditsPanel;
	public GameObject LevelByLevelPanel;
	public GameObject Loadscreen;
	
	public GameObject DownloadPanel;
	public GameObject MessagePanel;
	public MessageBoxHelper MSGHelper;
	
	public UILabel currleagueDesc;
	public UILabel currleagueName;
	public UISlicedSprite currLeagueImage;
	
	/// <summary>
	/// Values are stored as plain ints in CurrentMenuState and compared after casting, so the
	/// numbers here must stay in step with every switch and comparison below.
	/// </summary>
	enum	GameMenuState
	{
		MAIN_MENU = 0,
		GAME_SELECT = 1,
		LEAGUE_PANEL = 2,
		OPTIONS = 3,
		CREDITS = 4,
		LEVEL_BY_LEVEL = 5,
		PRACTICE = 6
    }

    public int CurrentMenuState;
    /// <summary>
    /// Starts at -1, which matches no state, so the first UpdateGuiState call always applies the
    /// panel layout for the starting state.
    /// </summary>
    public int OldCurrentMenuState = -1;

    /// <summary>
    /// Load pipeline: a handler sets bEnableLoadscreen, OnGUI turns it into one of the Displayed
    /// flags while showing the load screen, a later OnGUI call turns that into bLoadgame or
    /// bLoadpractice, and LateUpdate loads the scene while those stay set.
    /// </summary>
    bool bEnableLoadscreen = false;
    bool bLoadLevelDisplayed = false;
	bool bLoadpracticeDisplayed = false;
    bool bLoadgame = false;
	bool bLoadpractice = false;
	/// <summary>
	/// Set when a league download is started. LateUpdate clears it and opens the level selector
	/// once Globals reports the assets loaded.
	/// </summary>
	public bool ligaButtonPressed = false;
	
    /// <summary>
    /// Level numbers are zero-padded to two digits, so GetLevelName(3, 7) gives "liga3_level07".
    /// LateUpdate uses this as the scene name to load.
    /// </summary>
    public string GetLevelName(int liga, int level)
    {
        return string.Format("liga{0}_level{1:00}", liga, level);
    }

    void Start()
    {
        CurrentMenuState = (int)GameMenuState.MAIN_MENU;
		
		GameObject globalObj = GameObject.Find("Global");
		if(globalObj)
		{
			mGlobals = globalObj.GetComponent<Globals>();
		}
		if(mGlobals)
		{
			Debug.Log("screenResulution:"+Screen.width.ToString() +"-"+ Screen.height.ToString());
			// The cast before dividing keeps this a float ratio; integer division would give 1 for
			// most landscape screens.
			float AspectRatio = (float)Screen.width/Screen.height;
			Debug.Log("AspectRatio:"+AspectRatio);
			
			// At most one of the three Globals flags ends up true. For example, 1920x1080 gives
			// about 1.78 and sets bIphone5, 960x640 gives 1.5 and sets bNormal, and 1280x800 gives
			// 1.6 and sets b16per10. A ratio of 1024x768 (about 1.33), or any ratio between 1.61
			// and 1.7, clears all three.
			if(AspectRatio > 1.7f)
			{
				mGlobals.bIphone5 = true;
			    mGlobals.bNormal = false;
			    mGlobals.b16per10 = false;
			}
			else
			if(AspectRatio >= 1.5f && AspectRatio <= 1.51f)
			{
			    mGlobals.bNormal = true;
			    mGlobals.bIphone5 = false;
			    mGlobals.b16per10 = false;
			}
			else
			if(AspectRatio > 1.51f && AspectRatio <= 1.61f)
			{
			    mGlobals.bNormal = false;
			    mGlobals.bIphone5 = false;
			    mGlobals.b16per10 = true;
			}
			else
			{
			    mGlobals.bNormal = false;
			    mGlobals.bIphone5 = false;
			    mGlobals.b16per10 = false;
			}
			
			// Returning from a level reopens the level selector for the league stored in Globals.
			// UpdateLevelByLevelSelectorScreen resets the level to 1 and reruns that league's mode
			// handler, which in league mode starts its asset download again.
			if(mGlobals.bNextlevelreturn)
			{
				CurrentMenuState = (int)GameMenuState.LEVEL_BY_LEVEL;
		        UpdateLevelByLevelSelectorScreen();
			}
			
			// Checked after the level return, so if both flags are set the league panel wins. Only
			// this flag is cleared here.
			if(mGlobals.bNextLigaReturn)
			{			    
		        CurrentMenuState = (int)GameMenuState.LEAGUE_PANEL;
				UpdateLeagueSelector();
				mGlobals.bNextLigaReturn= false;
			}
			
			// Hands this scene's download and message widgets to Globals so it can show them while
			// this menu is loaded.
			mGlobals.DownloadScreen = DownloadPanel;
			mGlobals.MessagePanel = MessagePanel;
			mGlobals.msgHelper = MSGHelper;
			mGlobals.IsMainMenu = true;
		}
	}
	public void MessagePanelClose()
	{
		mGlobals.GlobalMessagePanelClose();
	}

	
	public AudioSource mainMusic; //bind it from editor
	
	// Update is called once per frame
	void Update () 
	{
		if(mainMusic && mGlobals)
		{
			// MusicValue is kept on a 0 to 100 scale by the music slider handler, so dividing by
			// 100 gives the 0 to 1 range that AudioSource.volume takes; for example, 35 gives
			// 0.35.
			mainMusic.volume = mGlobals.MusicValue/100f;
		}

	    if (!bAdmobCreated) 
	    {
	        Debug.Log("[MAIN MENU] OpenGoogleAd update function");
	        
	        if (mGlobals && mGlobals.CheckNet())
	        {
	           // The banner is only requested when Globals reports a network connection.
	           AdMobAndroid.createBanner( AdMobAndroidAd.smartBanner, AdMobAdPlacement.BottomCenter );
	        }
	        bAdmobCreated = true;
	    }


		// On Android the back button is reported as Escape, so pressing it anywhere in this menu
		// quits the application.
		if (Input.GetKeyDown(KeyCode.Escape)) 
		{
		    Application.Quit();
		}
	}
	
	/// <summary>
	/// Toggles between quality levels 3 and 1. At level 3 it drops to 1; at any other level,
	/// including 0 or 2, it goes to 3.
	/// </summary>
	private void DisableShadow()
	{
		    int currentQualityLevel = QualitySettings.GetQualityLevel();
			if(currentQualityLevel == 3)
			    QualitySettings.SetQualityLevel(1);
			else
			    QualitySettings.SetQualityLevel(3);	
	}
	
	/// <summary>
	/// Opens the store page and sends the click event only when Globals was found.
	/// </summary>
	private void OnClick_MoreGame()
	{
		if(mGlobals)
		{
			Application.OpenURL("https://play.google.com/store/apps/developer?id=Quaderio+Productions");	
			
			mGlobals.SendFlurryEvent("moregames_click", null);
		}
	}
	
	
	private void OnClick_Options()
	{
		  CurrentMenuState = (int)GameMenuState.OPTIONS;
	}
	
	private void OnClick_Play()
	{
		CurrentMenuState = (int)GameMenuState.GAME_SELECT;
	}
	
	/// <summary>
	/// Both this handler and the practice handler open the same league panel. Only
	/// bPracticeModeEnabled tells the later OnMode handlers whether to download league assets or to
	/// load the practice scene.
	/// </summary>
	private void OnClick_Gspanel_League()
	{
		CurrentMenuState = (int)GameMenuState.LEAGUE_PANEL;

		mGlobals.bPracticeModeEnabled = false;
		if(mGlobals)
		{
			Dictionary<string,string> myParam = new Dictionary<string,string>();
			// The event carries a control key, which is "accelerator" when
			// player_EnableAccelerator is set and "manual" otherwise, and a hand key taken from
			// player_leftControl.
			string myType = "manual";
			if(mGlobals.player_EnableAccelerator)
				myType = "accelerator";
			string myHand = "left";
			if(mGlobals.player_leftControl)
				myHand = "right";
			myParam.Add("control",myType);
			myParam.Add("hand",myHand);
			
			mGlobals.SendFlurryEvent("driverleague_click", myParam);
		}
	}
	
	/// <summary>
	/// Sends the same event parameters as the league handler, but reports them under "play_click"
	/// and switches practice mode on.
	/// </summary>
	private void OnClick_Gspanel_practice()
	{
		CurrentMenuState = (int)GameMenuState.LEAGUE_PANEL;
		
		mGlobals.bPracticeModeEnabled = true;
		if(mGlobals)
		{
			Dictionary<string,string> myParam = new Dictionary<string,string>();
			string myType = "manual";
			if(mGlobals.player_EnableAccelerator)
				myType = "accelerator";
			string myHand = "left";
			if(mGlobals.player_leftControl)
				myHand = "right";
			myParam.Add("control",myType);
			myParam.Add("hand",myHand);
			
			mGlobals.SendFlurryEvent("play_click", myParam);
		}
	}
	
	
	/// <summary>
	/// Called after a level is chosen. The menu state stays LEVEL_BY_LEVEL, so OnGUI sets
	/// bLoadLevelDisplayed rather than the practice flag, and the scene loads in LateUpdate once
	/// assets are loaded.
	/// </summary>
	private void LoadleagueGame()
	{
		LevelByLevelPanel.SetActive(false);
		bEnableLoadscreen = true;
		// Placeholder {1} takes the league and {0} the level, so league 2, level 5 gives
		// "truck2_level_5_start".
		string myEventName = string.Format("truck{1}_level_{0}_start",mGlobals.CurreltLevel, mGlobals.CurrentLiga);
		mGlobals.SendFlurryEvent(myEventName, null);
	}
	
	/// <summary>
	/// Each LevelNClick handler follows the same pattern: it ignores the click if isLockedLevel
	/// reports the level locked in the current league; otherwise it stores the level number in
	/// Globals and starts loading it.
	/// </summary>
	private void Level10Click()
	{
		if(isLockedLevel(10))
		    return;

	    mGlobals.CurreltLevel = 10;
	    LoadleagueGame();
	}
	
	private void Level9Click()
	{
	    if(isLockedLevel(9))
		    return;
	    
		mGlobals.CurreltLevel = 9;
	    
	    LoadleagueGame();
	}
	private void Level8Click()
	{
		if(isLockedLevel(8))
		    return;
		
	    mGlobals.CurreltLevel = 8;
	    
	    LoadleagueGame();
	}
	private void Level7Click()
	{
		if(isLockedLevel(7))
		    return;
		
	    mGlobals.CurreltLevel = 7;
	    
	    LoadleagueGame();
	}
	private void Level6Click()
	{
		if(isLockedLevel(6))
		    return;
		
	    mGlobals.CurreltLevel = 6;
	    
	    LoadleagueGame();
	}
	private void Level5Click()
	{
		if(isLockedLevel(5))
		    return;
		
	    mGlobals.CurreltLevel = 5;
	    
	    LoadleagueGame();
	}
	private void Level4Click()
	{
		if(isLockedLevel(4))
		    return;
		
		mGlobals.CurreltLevel = 4;
	    
	    LoadleagueGame();
	}
	private void Level3Click()
	{
		if(isLockedLevel(3))
		    return;
		
		mGlobals.CurreltLevel = 3;
	    
	    LoadleagueGame();
	}
	private void Level2Click()
	{
		if(isLockedLevel(2))
		    return;
		
	    mGlobals.CurreltLevel = 2;
	    
	    LoadleagueGame();
	}
	/// <summary>
	/// Level 1 goes through the same check, so it is only playable when gameLeague holds 1 in the
	/// first column for the current league.
	/// </summary>
	private void Level1Click()
	{
		if(isLockedLevel(1))
		    return;
		    
		mGlobals.CurreltLevel = 1;
	    
	    LoadleagueGame();
	}
	/// <summary>
	/// Clears player_EnableAccelerator; UpdateOptionsGui shows the result on the next OnGUI call.
	/// </summary>
	private void KormanyOn()
	{
		mGlobals.player_EnableAccelerator = false;
	}
	
	private void AcceleratorOn()
	{
		mGlobals.player_EnableAccelerator = true;
	}
	
	/// <summary>
	/// Credits are reached from options, and CreditsClose returns to OPTIONS rather than to the
	/// main menu.
	/// </summary>
	private void OpenCredits()
	{
		CurrentMenuState = (int)GameMenuState.CREDITS;
	}
	
	
	private void OptionsClose()
	{
		CurrentMenuState = (int)GameMenuState.MAIN_MENU;
	}
	
	private void CreditsClose()
	{
		CurrentMenuState = (int)GameMenuState.OPTIONS;
	}
	
	
	/// <summary>
	/// player_leftControl false selects right-hand controls, and UpdateOptionsGui lights the
	/// matching switch.
	/// </summary>
	private void RightContollOn()
	{
		mGlobals.player_leftControl = false;
	}
	
	private void LeftControlOn()
	{
		mGlobals.player_leftControl = true;
	}
	
	/// <summary>
	/// Called from Start when returning from a level. It resets the level to 1 and reruns the mode
	/// handler of the league stored in Globals, so the labels and download match that league. A
	/// league outside 1 to 5 changes nothing.
	/// </summary>
	private void UpdateLevelByLevelSelectorScreen()
	{
	    switch(mGlobals.CurrentLiga)
		{
			case 1:
			mGlobals.CurreltLevel = 1;
		        OnMode_Novice();
		        break;
		    case 2:
		    mGlobals.CurreltLevel = 1;
		        OnMode_Tanker();
		        break;
		    case 3:
		    mGlobals.CurreltLevel = 1;
		        OnMode_Delivery();
		        break;
			case 4:
			mGlobals.CurreltLevel = 1;
		        OnMode_Long();
		        break;
			case 5:
			mGlobals.CurreltLevel = 1;
		        OnMode_XXL();
		        break;
		}	
	}
	
		/// <summary>
		/// Handles the Novice league button. The Tanker, Delivery, Long and XXL handlers below
		/// differ only in league number, bundle address, texts, sprite and event name.
		/// </summary>
		private void OnMode_Novice()
	{
	    // Clicks are ignored while a message box is open or a download has begun, so only one
	    // league download is started at a time and the league number is not changed under it.
	    if(mGlobals.bMessagePanelOpened )
	        return;
		if(mGlobals.bAssetsBeginLoading)
		    return;

		mGlobals.CurrentLiga = 1;
		
		// In league mode this sets the bundle address and then asks Globals to load assets for
		// league 1; LateUpdate moves to the level selector once they are loaded. The labels and
		// sprite describe the chosen truck on the level panel.
		if(!mGlobals.bPracticeModeEnabled)
		{
			mGlobals.url = "https://bundles.example/liga01.unity3d";
		    mGlobals.loadWWWAssets(1);
		    ligaButtonPressed = true;
		    currleagueDesc.text = "Speedy is the the ideal truck for beginners. Not a long one, 2 axis and 6 wheels only. This is the best way to learn how to drive and park a normal size truck.";
		    currleagueName.text = "Novice league - select your level to play";
		    currLeagueImage.spriteName = "truck_small_speedy";
		}
		else
		{
			// OnGUI reads PRACTICE to raise the practice load flag instead of the league level flag.
			CurrentMenuState = (int)GameMenuState.PRACTICE;
			// Takes the same steps as LoadleagueGame, but the state is PRACTICE, so OnGUI and
			// LateUpdate load the fixed practice scene instead of a league level.
			LevelByLevelPanel.SetActive(false);
			bEnableLoadscreen = true;
			// Setting the Displayed flag here makes the next OnGUI call raise bLoadpractice at
			// once, in the same call that shows the load screen.
			bLoadpracticeDisplayed = true;
		}
		
		// Sent in both modes, once the guards pass.
		mGlobals.SendFlurryEvent("novice_truck", null);
	}
	
	/// <summary>
	/// League 2; the guards and the practice branch behave as in OnMode_Novice.
	/// </summary>
	private void OnMode_Tanker()
	{
	    if(mGlobals.bMessagePanelOpened )
	        return;
		if(mGlobals.bAssetsBeginLoading)
		    return;
		
		mGlobals.CurrentLiga = 2;
		
		if(!mGlobals.bPracticeModeEnabled)
		{
			mGlobals.url = "https://bundles.example/liga02.unity3d";
		    mGlobals.loadWWWAssets(2);
		    ligaButtonPressed = true;
		    currleagueDesc.text = "This is a tanker truck for fuel delivery. 3 axis and 10 wheels, but it's still easy to drive and park to any of the target points!";
		    currleagueName.text = "Tanker truck league - select your level to play";
		    currLeagueImage.spriteName = "truck_small_tanker";
		}
		else
		{
			CurrentMenuState = (int)GameMenuState.PRACTICE;
			LevelByLevelPanel.SetActive(false);
			bEnableLoadscreen = true;
			bLoadpracticeDisplayed = true;
		}
		
		mGlobals.SendFlurryEvent("tanker_truck", null);
	}
	
	/// <summary>
	/// League 5, the last one; its grey tint in UpdateLeagueSelector reads index 4 of
	/// loadedgameLeague, and its lock reads LeagueLock index 4.
	/// </summary>
	private void OnMode_XXL()
	{
	    if(mGlobals.bMessagePanelOpened )
	        return;
		if(mGlobals.bAssetsBeginLoading)
		    return;

		mGlobals.CurrentLiga = 5;
		
		if(!mGlobals.bPracticeModeEnabled)
		{
			mGlobals.url = "https://bundles.example/liga05.unity3d";
		    mGlobals.loadWWWAssets(5);
		    ligaButtonPressed = true;
		    currleagueDesc.text = "This is the longest truck you can choose in Truck Sim. This monster has 6 axis and not less than 22 wheels! Are you ready to drive and park this huge vehicle? We recommend it to really experienced and brave drivers!";
		    currleagueName.text = "XXL truck league - select your level to play";
		    currLeagueImage.spriteName = "truck_small_amahaxxl";
		}
		else
		{
			 CurrentMenuState = (int)GameMenuState.PRACTICE;
			LevelByLevelPanel.SetActive(false);
			bEnableLoadscreen = true;
			bLoadpracticeDisplayed = true;
		}
		
		mGlobals.SendFlurryEvent("xxl_truck", null);
	}
	
	/// <summary>
	/// League 4; its tint and lock use index 3.
	/// </summary>
	private void OnMode_Long()
	{
	    if(mGlobals.bMessagePanelOpened )
	        return;
		if(mGlobals.bAssetsBeginLoading)
		    return;
		    
		mGlobals.CurrentLiga = 4;
		
		if(!mGlobals.bPracticeModeEnabled)
		{
			mGlobals.url = "https://bundles.example/liga04.unity3d";
		    mGlobals.loadWWWAssets(4);
		    ligaButtonPressed = true;
		    currleagueDesc.text = "This truck is for more experienced drivers only. This is a classic truck with a 2-axis trailer attached. The whole vehicle is really long and can only be controlled with accuracy.";
		    currleagueName.text = "Long truck league - select your level to play";
		    currLeagueImage.spriteName = "truck_small_ququtrans";
		}
		else
		{
			CurrentMenuState = (int)GameMenuState.PRACTICE;
			LevelByLevelPanel.SetActive(false);
			bEnableLoadscreen = true;
			bLoadpracticeDisplayed = true;
		}
		
		mGlobals.SendFlurryEvent("long_truck", null);
	}
	
	/// <summary>
	/// League 3; its tint and lock use index 2.
	/// </summary>
	private void OnMode_Delivery()
	{
	    if(mGlobals.bMessagePanelOpened )
	        return;
		if(mGlobals.bAssetsBeginLoading)
		    return;

		mGlobals.CurrentLiga = 3;
		
		if(!mGlobals.bPracticeModeEnabled)
		{
			mGlobals.url = "https://bundles.example/liga03.unity3d";
		    mGlobals.loadWWWAssets(3);
		    ligaButtonPressed = true;
		    currleagueDesc.text = "This is a more serious truck for experienced drivers, with a 2-axis trailer attached to the main vehicle. Take into consideration that the cargo makes the vehicle longer and harder to park on tighter targets.";
		    currleagueName.text = "Delivery league - select your level to play";
		    currLeagueImage.spriteName = "truck_small_expressrunner";
		}
		else
		{
			CurrentMenuState = (int)GameMenuState.PRACTICE;
			LevelByLevelPanel.SetActive(false);
			bEnableLoadscreen = true;
			bLoadpracticeDisplayed = true;
		}
		
		mGlobals.SendFlurryEvent("delivery_truck", null);
	}
	
	/// <summary>
	/// Sensitivity is stored as the raw slider value in the 0 to 1 range, unlike music and effects,
	/// which are scaled to 0 to 100.
	/// </summary>
	void	OnSliderChangesen()
	{
		GameObject slidelObj = GameObject.Find("Slider_sen");
		if(slidelObj)
		{
			UISlider	pSlider = slidelObj.GetComponent<UISlider>();
			if(pSlider)
			{
				mGlobals.accSenssitivity = pSlider.sliderValue;
			}
		}
	}

	void	OnSliderChangemusic()
	{
		GameObject slidelObj = GameObject.Find("Slider_music");
		if(slidelObj)
		{
			UISlider	pSlider = slidelObj.GetComponent<UISlider>();
			if(pSlider)
			{
				// A slider at 0.35 stores 35. UpdateOptionsGui divides by 100 to put it back on
				// the slider, and Update divides by 100 for the music volume.
				mGlobals.MusicValue = pSlider.sliderValue * 100;
			}
		}
	}

	void	OnSliderChangesfx()
	{
		GameObject slidelObj = GameObject.Find("Slider_sfx");
		if(slidelObj)
		{
			UISlider	pSlider = slidelObj.GetComponent<UISlider>();
			if(pSlider)
			{
				mGlobals.SoundFxValue = pSlider.sliderValue * 100;
			}
		}
	}
		
	/// <summary>
	/// Settings changed in options are saved through Globals when returning to the main menu.
	/// </summary>
	void BackToMainMenu()
	{
	    CurrentMenuState = (int)GameMenuState.MAIN_MENU;
		if(mGlobals)
		{
			mGlobals.Save();
			Debug.Log("MAIN MENU: BACK TO MQIN MENU");
		}
	}
	
	void BackToGameSelector()
	{
	    CurrentMenuState = (int)GameMenuState.GAME_SELECT;
	}
	
	void BackToMainLevelSelector()
	{
	    CurrentMenuState = (int)GameMenuState.LEAGUE_PANEL;
	}
	
	/// <summary>
	/// Runs on every OnGUI call regardless of state. The updates below use GameObject.Find, which
	/// only sees active objects, so widgets on hidden panels are skipped.
	/// </summary>
	void OnGUI()
	{
		UpdateGuiState();
		UpdateOptionsGui();
		UpdateLevelByLevelSelector();
		UpdateLeagueSelector();
		// These checks run before the load screen block, so a Displayed flag set by that block
		// only becomes a load flag on a following OnGUI call.
		if(bLoadLevelDisplayed)
		     bLoadgame = true;
		     
		if(bLoadpracticeDisplayed)
		    bLoadpractice = true;
		     
		// Consumed once: this activates the load screen and picks which Displayed flag to set from
		// the state, the practice flag for PRACTICE and the level flag for any other state.
		if(bEnableLoadscreen)
		{
			
			bEnableLoadscreen = false;
		
			Loadscreen.SetActive(true);
			
			if(CurrentMenuState == (int)GameMenuState.PRACTICE)
		     	   bLoadpracticeDisplayed = true;
		    else
		        bLoadLevelDisplayed = true;
		}
	}
	
	/// <summary>
	/// Both load branches repeat every frame while their flag stays set, until the scene change
	/// replaces this menu.
	/// </summary>
	void LateUpdate()
	{
	    // Completes a league pick: the level selector opens only after Globals reports the
	    // downloaded assets loaded.
	    if(mGlobals && ligaButtonPressed && mGlobals.bAssetsLoaded)
		{
			CurrentMenuState = (int)GameMenuState.LEVEL_BY_LEVEL;
			ligaButtonPressed = false;
		}
	    
	    if(bLoadgame)
		{
		       // The name is stored in Globals every frame, but Application.LoadLevel is only
		       // called once bAssetsLoaded is true.
		       string ln = GetLevelName(mGlobals.CurrentLiga, mGlobals.CurreltLevel);
		       if(mGlobals)
		            mGlobals.ActualLevelName = ln;
		       if(mGlobals.bAssetsLoaded)
		            Application.LoadLevel(ln);
		}
		
		if(bLoadpractice)
		{
		        // Practice always loads this one scene, whichever league was picked.
		        Application.LoadLevel("TruckParking_Level01");
		       if(mGlobals)
		            mGlobals.ActualLevelName = "TruckParking_Level01";
		}
	
	}
	
	/// <summary>
	/// Pushes the Globals settings onto the options widgets, so they show the stored values
	/// whenever the options panel is visible.
	/// </summary>
	void UpdateOptionsGui()
	{
		if(mGlobals)
		{
			// Both branches do the same thing: the accelerator switch shows
			// player_EnableAccelerator and the other switch shows its negation, so exactly one
			// appears on.
			if(mGlobals.player_EnableAccelerator)
			{
				GameObject swichObj = GameObject.Find("acceleratorOnOF");
				if(swichObj)
				{
					SwichImage mySwichImage = swichObj.GetComponent<SwichImage>();
					mySwichImage.swichOn(mGlobals.player_EnableAccelerator);
				}
				
				GameObject swichObj2 = GameObject.Find("kormanyOnOf");
				if(swichObj2)
				{
					SwichImage mySwichImage = swichObj2.GetComponent<SwichImage>();
					mySwichImage.swichOn(!mGlobals.player_EnableAccelerator);
				}
			}
			else
			if(!mGlobals.player_EnableAccelerator)
			{
				GameObject swichObj = GameObject.Find("acceleratorOnOF");
				if(swichObj)
				{
					SwichImage mySwichImage = swichObj.GetComponent<SwichImage>();
					mySwichImage.swichOn(mGlobals.player_EnableAccelerator);
				}
				
				GameObject swichObj2 = GameObject.Find("kormanyOnOf");
				if(swichObj2)
				{
					SwichImage mySwichImage = swichObj2.GetComponent<SwichImage>();
					mySwichImage.swichOn(!mGlobals.player_EnableAccelerator);
				}
			}
			
			// The left and right switches mirror player_leftControl in the same way.
			GameObject leftControl = GameObject.Find("LeftControl");
			if(leftControl)
			{
				SwichImage mySwichImage = leftControl.GetComponent<SwichImage>();
					mySwichImage.swichOn(mGlobals.player_leftControl);
			}
			GameObject rightControl = GameObject.Find("RightControl");
			if(rightControl)
			{
				SwichImage mySwichImage = rightControl.GetComponent<SwichImage>();
					mySwichImage.swichOn(!mGlobals.player_leftControl);
			}

			
			GameObject slidelObj = GameObject.Find("Slider_sen");
			if(slidelObj)
			{
				UISlider	pSlider = slidelObj.GetComponent<UISlider>();
				if(pSlider)
				{
					// Sensitivity is written back unscaled, while music and effects are divided by
					// 100 to return to the slider's 0 to 1 range.
					pSlider.sliderValue = mGlobals.accSenssitivity;
				}
			}
			slidelObj = GameObject.Find("Slider_music");
			if(slidelObj)
			{
				UISlider	pSlider = slidelObj.GetComponent<UISlider>();
				if(pSlider)
				{
					pSlider.sliderValue = mGlobals.MusicValue / 100;
				}
			}
			
			slidelObj = GameObject.Find("Slider_sfx");
			if(slidelObj)
			{
				UISlider	pSlider = slidelObj.GetComponent<UISlider>();
				if(pSlider)
				{
					pSlider.sliderValue = mGlobals.SoundFxValue / 100;
				}
			}
		}
	}
	
	/// <summary>
	/// Only acts while the league panel is the current state. It disables the league buttons while
	/// a download has begun, tints each league button, and shows or hides the lock icons.
	/// </summary>
	void UpdateLeagueSelector()
	{
	    if(mGlobals && CurrentMenuState == (int)GameMenuState.LEAGUE_PANEL)
		{
		    if(mGlobals.bAssetsBeginLoading == true && LeaguePanel != null)
	        {
	            LeaguePanel.GetComponent<LigaSelectorHelper>().DisableLigaButtons();
	        }
	        
	        if(mGlobals.bAssetsBeginLoading == false && LeaguePanel != null)
	        {
	            LeaguePanel.GetComponent<LigaSelectorHelper>().EnableLigaButtons();
	        }
	        
	        // loadedgameLeague is indexed by league number minus one (0 Novice, 1 Tanker, 2
	        // Delivery, 3 Long, 4 XXL). A value of 2, or practice mode, draws the button white;
	        // any other value greys it to 0.4.
	        if(mGlobals.loadedgameLeague[1] != 2 && !mGlobals.bPracticeModeEnabled)
	        {
	                GameObject TankerButton = GameObject.Find("TankerButton");
	                if(TankerButton)
    			    {
    				    UIImageButton mybutton = TankerButton.GetComponent<UIImageButton>();
    				    if(mybutton)
    				    {
    					    UIWidget mywidget =  mybutton.target;
    						if(mywidget)
    						{
    							mywidget.color = new Color(0.4f,0.4f,0.4f,1);
    						}
    						
    				    }
    			    }
	        }
	        else
	        {
	                GameObject TankerButton = GameObject.Find("TankerButton");
	                if(TankerButton)
    			    {
    				    UIImageButton mybutton = TankerButton.GetComponent<UIImageButton>();
    				    if(mybutton)
    				    {
    					    UIWidget mywidget =  mybutton.target;
    						if(mywidget)
    						{
    							mywidget.color = Color.white;
    						}
    						
    				    }
    			    }
	        }
	        
	        if(mGlobals.loadedgameLeague[0] != 2 && !mGlobals.bPracticeModeEnabled)
	        {
	                GameObject NoviceButton = GameObject.Find("NoviceButton");
	                if(NoviceButton)
    			    {
    				    UIImageButton mybutton = NoviceButton.GetComponent<UIImageButton>();
    				    if(mybutton)
    				    {
    					    UIWidget mywidget =  mybutton.target;
    						if(mywidget)
    						{
    							mywidget.color = new Color(0.4f,0.4f,0.4f,1);
    						}
    						
    				    }
    			    }
	        }
	        else
	        {
	                GameObject NoviceButton = GameObject.Find("NoviceButton");
	                if(NoviceButton)
    			    {
    				    UIImageButton mybutton = NoviceButton.GetComponent<UIImageButton>();
    				    if(mybutton)
    				    {
    					    UIWidget mywidget =  mybutton.target;
    						if(mywidget)
    						{
    							mywidget.color = Color.white;
    						}
    						
    				    }
    			    }
	        }
	        
	        if(mGlobals.loadedgameLeague[2] != 2 && !mGlobals.bPracticeModeEnabled)
	        {
	                GameObject DeliveryButton = GameObject.Find("DeliveryButton");
	                if(DeliveryButton)
    			    {
    				    UIImageButton mybutton = DeliveryButton.GetComponent<UIImageButton>();
    				    if(mybutton)
    				    {
    					    UIWidget mywidget =  mybutton.target;
    						if(mywidget)
    						{
    							mywidget.color = new Color(0.4f,0.4f,0.4f,1);
    						}
    						
    				    }
    			    }
	        }
	        else
	        {
	                GameObject DeliveryButton = GameObject.Find("DeliveryButton");
	                if(DeliveryButton)
    			    {
    				    UIImageButton mybutton = DeliveryButton.GetComponent<UIImageButton>();
    				    if(mybutton)
    				    {
    					    UIWidget mywidget =  mybutton.target;
    						if(mywidget)
    						{
    							mywidget.color = Color.white;
    						}
    						
    				    }
    			    }
	        }
	        
	        if(mGlobals.loadedgameLeague[3] != 2 && !mGlobals.bPracticeModeEnabled)
	        {
	                GameObject LongButton = GameObject.Find("LongButton");
	                if(LongButton)
    			    {
    				    UIImageButton mybutton = LongButton.GetComponent<UIImageButton>();
    				    if(mybutton)
    				    {
    					    UIWidget mywidget =  mybutton.target;
    						if(mywidget)
    						{
    							mywidget.color = new Color(0.4f,0.4f,0.4f,1);
    						}
    						
    				    }
    			    }
	        }
	        else
	        {
	                GameObject LongButton = GameObject.Find("LongButton");
	                if(LongButton)
    			    {
    				    UIImageButton mybutton = LongButton.GetComponent<UIImageButton>();
    				    if(mybutton)
    				    {
    					    UIWidget mywidget =  mybutton.target;
    						if(mywidget)
    						{
    							mywidget.color = Color.white;
    						}
    						
    				    }
    			    }
	        }
	        
	        if(mGlobals.loadedgameLeague[4] != 2 && !mGlobals.bPracticeModeEnabled)
	        {
	                GameObject XXLButton = GameObject.Find("XXLButton");
	                if(XXLButton)
    			    {
    				    UIImageButton mybutton = XXLButton.GetComponent<UIImageButton>();
    				    if(mybutton)
    				    {
    					    UIWidget mywidget =  mybutton.target;
    						if(mywidget)
    						{
    							mywidget.color = new Color(0.4f,0.4f,0.4f,1);
    						}
    						
    				    }
    			    }
	        }
	        else
	        {
	                GameObject XXLButton = GameObject.Find("XXLButton");
	                if(XXLButton)
    			    {
    				    UIImageButton mybutton = XXLButton.GetComponent<UIImageButton>();
    				    if(mybutton)
    				    {
    					    UIWidget mywidget =  mybutton.target;
    						if(mywidget)
    						{
    							mywidget.color = Color.white;
    						}
    						
    				    }
    			    }
	        }
	        //////// szinezes vege
	        
	        if(mGlobals.LeagueLock[1] == 1 || mGlobals.bPracticeModeEnabled)
		    {   // nincs lock
		          
				  {
		             // LeagueLock indices 1 to 4 cover Tanker, Delivery, Long and XXL, and Novice
		             // has no lock check. A value of exactly 1, or practice mode, hides the lock
		             // icon and enables the button collider; any other value shows the icon and
		             // disables the collider.
		             GameObject Lockicon = GameObject.Find("LockTankerImage");
				     if(Lockicon)
				         Lockicon.SetActive(false);
				     
				     GameObject TankerBt = GameObject.Find("TankerButton");
				     // Colliders are only changed when no download has begun; during a download
				     // they keep whatever state they already had.
				     if(TankerBt && !mGlobals.bAssetsBeginLoading)
				         TankerBt.GetComponent<BoxCollider>().enabled = true;
				  }
				     
		    }
			else
			{   // van lock
		          
				  {
		             GameObject Lockicon = GameObject.Find("LockTankerImage");
				     if(Lockicon)
				         Lockicon.SetActive(true);
				          
				     GameObject TankerBt = GameObject.Find("TankerButton");
				     if(TankerBt && !mGlobals.bAssetsBeginLoading)
				         TankerBt.GetComponent<BoxCollider>().enabled = false;
				  }
				     
		    }
		    
		    
		      if(mGlobals.LeagueLock[2] == 1 || mGlobals.bPracticeModeEnabled)
		    {   // nincs lock
		          
				  {
		             GameObject Lockicon = GameObject.Find("LockDelivery");
				     if(Lockicon)
				         Lockicon.SetActive(false);
				     
				     GameObject DeliveryBt = GameObject.Find("DeliveryButton");
				     if(DeliveryBt && !mGlobals.bAssetsBeginLoading)
				         DeliveryBt.GetComponent<BoxCollider>().enabled = true;
				  }
				     
		    }
			else
			{   // van lock
		          
				  {
		             GameObject Lockicon = GameObject.Find("LockDelivery");
				     if(Lockicon)
				         Lockicon.SetActive(true);
				          
				     GameObject DeliveryBt = GameObject.Find("DeliveryButton");
				     if(DeliveryBt && !mGlobals.bAssetsBeginLoading)
				         DeliveryBt.GetComponent<BoxCollider>().enabled = false;
				  }
				     
		    }
		    
		      if(mGlobals.LeagueLock[3] == 1 || mGlobals.bPracticeModeEnabled)
		    {   // nincs lock
		          
				  {
		             GameObject Lockicon = GameObject.Find("LockLong");
				     if(Lockicon)
				         Lockicon.SetActive(false);
				     
				     GameObject LongBt = GameObject.Find("LongButton");
				     if(LongBt && !mGlobals.bAssetsBeginLoading)
				         LongBt.GetComponent<BoxCollider>().enabled = true;
				  }
				     
		    }
			else
			{   // van lock
		          
				  {
		             GameObject Lockicon = GameObject.Find("LockLong");
				     if(Lockicon)
				         Lockicon.SetActive(true);
				          
				     GameObject LongBt = GameObject.Find("LongButton");
				     if(LongBt && !mGlobals.bAssetsBeginLoading)
				         LongBt.GetComponent<BoxCollider>().enabled = false;
				  }
				     
		    }
		    
		      if(mGlobals.LeagueLock[4] == 1 || mGlobals.bPracticeModeEnabled)
		    {   // nincs lock
		          
				  {
		             GameObject Lockicon = GameObject.Find("LockXXL");
				     if(Lockicon)
				         Lockicon.SetActive(false);
				     
				     GameObject XXLBt = GameObject.Find("XXLButton");
				     if(XXLBt && !mGlobals.bAssetsBeginLoading)
				         XXLBt.GetComponent<BoxCollider>().enabled = true;
				  }
				     
		    }
			else
			{   // van lock
		          
				  {
		             GameObject Lockicon = GameObject.Find("LockXXL");
				     if(Lockicon)
				         Lockicon.SetActive(true);
				          
				     GameObject XXLBt = GameObject.Find("XXLButton");
				     if(XXLBt && !mGlobals.bAssetsBeginLoading)
				         XXLBt.GetComponent<BoxCollider>().enabled = false;
				  }
				     
		    }
		      
		}
	}
	
	/// <summary>
	/// Refreshes the ten buttons "Level1" to "Level10" while the level selector is shown, reading
	/// lock and star data for the current league from Globals.
	/// </summary>
	void UpdateLevelByLevelSelector()
	{
	    if(mGlobals)
		{
		    if(CurrentMenuState == (int)GameMenuState.LEVEL_BY_LEVEL)
			{
				for (int i = 0; i < 10; ++i)
				{
					string str = string.Format("Level{0}", i + 1);
					GameObject o = GameObject.Find(str);
					if(o)
					{
						bool bCurrentLevel = false;
						bool bShowLocked = true;
						LevelByLevelButtonHelper myBtnHelper = o.GetComponent<LevelByLevelButtonHelper>();
						// The row is the league minus one and the column is the zero-based level.
						// Only a stored 1 shows the level as open, which matches isLockedLevel.
						int mylockval = mGlobals.gameLeague[mGlobals.CurrentLiga-1, i];
						if(mylockval == 1)
						   bShowLocked = false;
					
					    // With CurreltLevel 3, the button "Level3" (i = 2) is marked current.
					    if(i == mGlobals.CurreltLevel -1)
						    bCurrentLevel = true;
						 int myStarNum = mGlobals.gameLeagueStar[mGlobals.CurrentLiga-1,i];
					     myBtnHelper.setLevelByLevelButtonState(bShowLocked, bCurrentLevel, myStarNum);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Reads the same table as the level buttons: league 2, level 4 reads gameLeague[1, 3]. Both
	/// CurrentLiga and levelNum count from 1. Any value other than 1 counts as locked, and the
	/// click handlers then ignore the click.
	/// </summary>
	bool isLockedLevel(int levelNum)
	{
		int mylockval = mGlobals.gameLeague[mGlobals.CurrentLiga-1, levelNum-1];
		if(mylockval == 1)
		   return false;
		else
		   return true;
	}
	
	
	
	/// <summary>
	/// Applies a state change to the panels once, when CurrentMenuState differs from the last
	/// applied value; repeated calls with the same state do nothing.
	/// </summary>
	void UpdateGuiState ()
	{
	    
	    if(OldCurrentMenuState != CurrentMenuState)
		{
			switch(CurrentMenuState)
			{
				case (int)GameMenuState.MAIN_MENU:
		             MainMenuPanel.SetActive(true);
		             LeaguePanel.SetActive(false);
		             OptionsPanel.SetActive(false);
		             CreditsPanel.SetActive(false);
		             LevelByLevelPanel.SetActive(false);
		        break;
		    	// Game select turns off all five panels managed here, as PRACTICE does below.
		    	case (int)GameMenuState.GAME_SELECT:
		             MainMenuPanel.SetActive(false);
		             LeaguePanel.SetActive(false);
		             OptionsPanel.SetActive(false);
		             CreditsPanel.SetActive(false);
		             LevelByLevelPanel.SetActive(false);
		        break;
		    case (int)GameMenuState.CREDITS:
		             MainMenuPanel.SetActive(false);
		             LeaguePanel.SetActive(false);
		             OptionsPanel.SetActive(false);
		             LevelByLevelPanel.SetActive(false);
		             CreditsPanel.SetActive(true);
		        break;
		    case (int)GameMenuState.LEAGUE_PANEL:
		             MainMenuPanel.SetActive(false);
		             OptionsPanel.SetActive(false);
		             CreditsPanel.SetActive(false);
		             LevelByLevelPanel.SetActive(false);
		             LeaguePanel.SetActive(true);
		        break;
		    case (int)GameMenuState.LEVEL_BY_LEVEL:
		             MainMenuPanel.SetActive(false);
		             LeaguePanel.SetActive(false);
		             OptionsPanel.SetActive(false);
		             CreditsPanel.SetActive(false);
		             LevelByLevelPanel.SetActive(true);
		        break;
		   
		   	case (int)GameMenuState.OPTIONS:
		             MainMenuPanel.SetActive(false);
		             LeaguePanel.SetActive(false);
		             CreditsPanel.SetActive(false);
		             LevelByLevelPanel.SetActive(false);
		             OptionsPanel.SetActive(true);
		        break;
		   // Practice hides every panel, leaving the load screen that OnGUI activates as the
		   // visible layer.
		   case (int)GameMenuState.PRACTICE:
		             MainMenuPanel.SetActive(false);
		             LeaguePanel.SetActive(false);
		             CreditsPanel.SetActive(false);
		             LevelByLevelPanel.SetActive(false);
		             OptionsPanel.SetActive(false);
		        break;   
			}
			// Recorded after the switch, so a state value with no case is still marked as applied
			// and leaves the panels as they were.
			OldCurrentMenuState = CurrentMenuState;
		}
	}
}
