/*
 * Keeps one persistent game-wide object that holds progress, settings and download state for five
 * leagues of ten levels each. Awake makes it the only instance, sets default progress, then lets
 * Load overwrite that from a binary file; Save writes the same fields in the same order on every
 * pause and resume. Each frame, Update recomputes which levels unlock from the star table and
 * refreshes a cached WiFi check every five seconds. loadWWWAssets and its coroutine fetch a shared
 * asset bundle per league and report status through a label and a message panel, while the ad
 * methods show interstitials at most once a minute.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using System.Collections.Generic;


public class Globals : MonoBehaviour {
	
	public bool player_EnableAccelerator;
	public bool player_leftControl;
	
	
	private static Globals instance = null;
	public static string VersionString = "1.10";

	public bool bNextlevelreturn = false;
	public bool bNextLigaReturn = false;
	
	public  bool bAssetsBeginLoading = false;
	public bool bPracticeModeEnabled = false;
	
	public int version;
	AssetBundle bundle;
	public string ActualLevelName;
	public bool bAppCracked;
	public bool bAssetsLoaded = false;
	string currentAssetsUrl;

	
	public string flurry_overall;
	public string flurry_parkPercent;
	public string flurry_collison;
	
	public string networkErrorString;
	public GameObject DownloadScreen;
	public GameObject MessagePanel;public MessageBoxHelper msgHelper;
	UILabel alsoFelirat = null;
	float DownloadPercent = 0;
	public bool bMessagePanelOpened = false;
	public AudioSource bgEffect;
	
	float admobTimer = 0;
	
	public  bool	IsMainMenu = true;
	public 	bool	bIphone5 = false;
	public bool bNormal = false;
	public bool b16per10 = false;
	
	void didFailToLoadInterstitialEvent(string error, Chartboost.CBManager.CBImpressionError eCode)
	{
	    Debug.Log("CB [didFailToLoadInterstitialEvent]: " + error + ", CBImpressionError: " + eCode);
	}
	void didCloseInterstitialEvent(string error) 
	{
		Chartboost.CBBinding.cacheInterstitial(null);
	    Debug.Log("CB [didCloseInterstitialEvent]: " + error);
	}
	void didCacheInterstitialEvent(string error)
	{
	    Debug.Log("[didCacheInterstitialEvent]: " + error);
	}
	void didShowInterstitialEvent(string error)
	{
	    Debug.Log("CB [didShowInterstitialEvent]: " + error);
	}
	
	/// <summary>
	/// Both are 1-based; SetStars and GetSpeedStar subtract 1 to index the tables.
	/// </summary>
	public int CurrentLiga = 1;
	public int CurreltLevel = 1;
	
	/// <summary>
	/// Per level: 0 means locked and 1 means unlocked.
	/// </summary>
	public int[,] gameLeague = new int[5,10];
	/// <summary>
	/// Per league: 2 means its assets were downloaded; loadWWWAssets and IELoadAssets index it with
	/// liga - 1.
	/// </summary>
	public int[] loadedgameLeague = new int[5];
	
	
	
	public int[,] gameLeagueStar = new int[5,10];
	public int[,] gameLeagueStarPractice = new int[5,10];
	public int[] LeagueLock = new int[5];
	/// <summary>
	/// One entry per level, flattened as 10 * league + level (both 0-based), with x, y and z used
	/// by GetSpeedStar as the time limits for 1, 2 and 3 stars.
	/// </summary>
	public Vector3[] gameLeagueSpeed = new Vector3[50];
	
	public float SoundFxValue = 80;
	public float MusicValue = 80;
	
	public float accSenssitivity = 0.5f;
	
	public string url = "https://assets.example/resources/allResources.unity3d";
	
	
	public int currloadingLiga = -1;
	
	
	
	void Load()
	{
		try
		{
			FileInfo playerDataFile = GetPlayerDataFileInfo();
			
			if(playerDataFile.Exists)
			{
				using(BinaryReader r = new BinaryReader(playerDataFile.OpenRead()))
				{	
					
					string savedVersion = r.ReadString();
					// On a version mismatch, nothing is read, so the defaults from Awake stay and
					// the file is left as it is.
					if(savedVersion == VersionString)
					{
						CurrentLiga = r.ReadInt32();
						// This slot holds CurreltLevel as written by Save; it is read and dropped
						// so that the reads after it stay aligned.
						r.ReadInt32();
						
						player_EnableAccelerator = r.ReadBoolean();
						SoundFxValue = r.ReadSingle();
						MusicValue = r.ReadSingle();
						player_leftControl = r.ReadBoolean();
						
						for(int i=0; i < 5; i ++)
						{
							for(int j=0; j < 10; j ++)
							{
								gameLeague[i,j] = r.ReadInt32();
							}
						}
						
						for(int i=0; i < 5; i ++)
						{
							for(int j=0; j < 10; j ++)
							{
								gameLeagueStar[i,j] = r.ReadInt32();
							}
						}
						for(int i=0; i < 5; i ++)
						{
							LeagueLock[i] = r.ReadInt32();
							
							loadedgameLeague[i] = r.ReadInt32();
						}
					}
					r.Close();
				}
			}
			else Save();
		}
		catch (Exception globalException)
		{
			Debug.LogWarning("Load Error:"+globalException.Message);
		}
		
	}
	public void Save()
	{
	
		try
		{
			
			FileInfo playerDataFile = GetPlayerDataFileInfo();
			
			if(playerDataFile.Exists)
			{
				// FileInfo.OpenWrite does not truncate an existing file, so deleting it first
				// keeps a shorter write from leaving old trailing bytes.
				playerDataFile.Delete();
			}
			
			
			using(BinaryWriter w = new BinaryWriter(playerDataFile.OpenWrite()))
			{
				// Field order must match Load exactly, because the reader has no field markers.
				w.Write(VersionString);
				w.Write(CurrentLiga);
				w.Write(CurreltLevel);
				w.Write(player_EnableAccelerator);
				w.Write(SoundFxValue);
				w.Write(MusicValue);
				w.Write(player_leftControl);
				for(int i=0; i < 5; i ++)
				{
					for(int j=0; j < 10; j ++)
					{
						w.Write(gameLeague[i,j]);
						
						
					}
				}
				
				for(int i=0; i < 5; i ++)
				{
					for(int j=0; j < 10; j ++)
					{
						w.Write(gameLeagueStar[i,j]);
					}
				}
				for(int i=0; i < 5; i ++)
				{
					w.Write(LeagueLock[i]);
					w.Write(loadedgameLeague[i]);
				}
				w.Flush();
				w.Close();
			}
		}
		catch (Exception globalException)
		{
			Debug.LogWarning("Save Error:"+globalException.Message);
		}

		
	}
	private static FileInfo GetPlayerDataFileInfo()
	{
		
		string filePathAndName = Application.persistentDataPath+"/TruckSim.dat";
		Debug.Log(filePathAndName);
		return new FileInfo(filePathAndName);
	}
	
	void OnEnable()
	{
		// Handlers are added here and removed in OnDisable in matching pairs, so callbacks stop
		// once the object is disabled.
		Chartboost.CBBinding.init("CHARTBOOST_APP_ID", "CHARTBOOST_APP_SIGNATURE");
		Chartboost.CBManager.didFailToLoadInterstitialEvent += didFailToLoadInterstitialEvent;
		Chartboost.CBManager.didCloseInterstitialEvent += didCloseInterstitialEvent;
		Chartboost.CBManager.didCacheInterstitialEvent += didCacheInterstitialEvent;
		Chartboost.CBManager.didShowInterstitialEvent += didShowInterstitialEvent;
		
	}
	
	void OnDisable()
	{
		Chartboost.CBManager.didFailToLoadInterstitialEvent -= didFailToLoadInterstitialEvent;
		Chartboost.CBManager.didCloseInterstitialEvent -= didCloseInterstitialEvent;
		Chartboost.CBManager.didCacheInterstitialEvent -= didCacheInterstitialEvent;
		Chartboost.CBManager.didShowInterstitialEvent -= didShowInterstitialEvent;
		
	}
	
	public void SendFlurryEvent(string eventName,Dictionary<string, string> dict) 
	{
		Debug.Log("***** Reporting flurry event: " + eventName);
		if (dict != null) 
		{
			// A null dictionary switches to the overload that sends no parameters.
			FlurryAndroid.logEvent(eventName,dict,false);
		} 
		else 
		{
			FlurryAndroid.logEvent(eventName,   false);
		}
	}
	public float LoadBestTime(string truckName)
	{
		// Each truck name is its own PlayerPrefs key; 0 comes back when no time was saved.
		return PlayerPrefs.GetFloat(truckName, 0);
	}
	public void SaveBestTime(string truckName, float time)
	{
		PlayerPrefs.SetFloat(truckName, time);
	}

	bool bNetAvailable = true;
	
	public bool CheckNet()
	{
		// Returns the cached value from Awake or the last five-second check in Update, not a fresh
		// query.
		return bNetAvailable;
	}
	
	bool _CheckNet()
	{
		Debug.Log ("******* Checking The Net *******");
		// Only WiFi counts as available; any other reachability gives false.
		if (iPhoneSettings.internetReachability == iPhoneNetworkReachability.ReachableViaWiFiNetwork)
		{
			return true;
		}
		return false;
	}
	public string GetVersionString() {
		return VersionString;
	}
	
	IEnumerator IELoadAssets(int liga)
	{
		
		currloadingLiga = liga;
		
		bAssetsBeginLoading = true;
		
		// The label is handed to the download so its text can carry status; the coroutine resumes
		// only when the download coroutine has finished.
		yield return StartCoroutine(AssetBundleManager.downloadAssetBundle(url, 5, alsoFelirat));
		
		
		
		bundle = AssetBundleManager.getAssetBundle(url, version);
		bAssetsLoaded = true;
		
		currentAssetsUrl = url;
		// Any label text other than the ready message is surfaced in the message box, so status
		// text set during the download reaches the player.
		if ( alsoFelirat != null && !alsoFelirat.text.Contains("Select your truck to play")) {
			ShowMessageBox( alsoFelirat.text);
		}
		if (DownloadScreen)
		{
			DownloadScreen.SetActive(false);
			// The league is recorded as downloaded only when a download screen is assigned.
			loadedgameLeague[liga-1] = 2;
		}
		
		bAssetsBeginLoading = false;
		currloadingLiga = -1;
	}
	
	public void loadWWWAssets(int liga)
	{
		
		GameObject labelObject = GameObject.Find("alsoFelirat");
		if (labelObject!=null)
		{
			alsoFelirat = labelObject.GetComponent<UILabel>();
		}
		
		
		bool net = false;
		if (iPhoneSettings.internetReachability == iPhoneNetworkReachability.ReachableViaWiFiNetwork) net = true;
		
		
		
		// A league already marked as 2 re-downloads without a network check or download screen
		// when the bundle is no longer cached.
		if (loadedgameLeague[liga - 1] == 2)
		{
			//Already have the assets...Load the files
			if(bAssetsLoaded)
			{	
				// Both branches drop the bundle loaded earlier before looking up the one needed
				// now.
				AssetBundleManager.Unload(currentAssetsUrl, 5, true);
				bAssetsLoaded = false;
			}
			
			bundle = AssetBundleManager.getAssetBundle(url, 5);
			if (!bundle)
			{
				StartCoroutine(IELoadAssets(liga));
			}
			else
			{
				if ( alsoFelirat != null) alsoFelirat.text = "Select your truck to play";
			}
		}
		else
		{			
			if(bAssetsLoaded)
			{	
				AssetBundleManager.Unload(currentAssetsUrl, 5, true);
				bAssetsLoaded = false;
			}
			
			bundle = AssetBundleManager.getAssetBundle(url, 5);
			if (!bundle)
			{
				if (net)
				{
					if (DownloadScreen)
						DownloadScreen.SetActive(true);
					
					StartCoroutine(IELoadAssets(liga));
					
					
					
					
				}
				else
				{
										// Without WiFi, nothing is downloaded and the player only
										// sees this message.
										ShowMessageBox("No Internet access! Please try again later.");
				}
			}
			else
			{
				if ( alsoFelirat != null) alsoFelirat.text = "Select your truck to play";
			}
		}
	}

		void ShowMessageBox(string txt)
	{
		if (MessagePanel)
		{
			// The flag mirrors the panel state so other code can tell whether the panel is open.
			bMessagePanelOpened = true;
			MessagePanel.SetActive(true);
			msgHelper.SetText(txt);
		}
	}
	public void GlobalMessagePanelClose()
	{
			if (MessagePanel)
		{
			bMessagePanelOpened = false;
			msgHelper.SetText("");
			MessagePanel.SetActive(false);
		}
	}
	void Awake () {
		
		
		// The WiFi check runs even on a duplicate that is about to be destroyed.
		bNetAvailable = _CheckNet();

		// A second copy, such as one from reloading the starting scene, destroys itself so the
		// first instance and its progress stay in charge.
		if(instance != null && instance != this) 
		{
			GameObject.Destroy(gameObject);
			return;
		}
		
		instance = this;
		GameObject.DontDestroyOnLoad(gameObject);
		
		
			// Defaults are set before Load so they remain when the file is missing or from another
			// version.
			for(int i=0; i < 5; i ++)
			{
				for(int j=0; j < 10; j ++)
				{
					gameLeague[i,j] = 0;
				}
			}
			
			for(int i=0; i < 5; i ++)
			{
				for(int j=0; j < 10; j ++)
				{
					gameLeagueStar[i,j] = 0;
				}
			}
			for(int i=0; i < 5; i ++)
			{
				LeagueLock[i] = 0;
				loadedgameLeague[i] = 0;
			}
			LeagueLock[0] = 1;
			LeagueLock[1] = 1;
			LeagueLock[2] = 1;
			LeagueLock[3] = 1;
			LeagueLock[4] = 1;
			
			
			gameLeague[0,0] = 1;
			gameLeague[1,0] = 1;
			gameLeague[2,0] = 1;
			gameLeague[3,0] = 1;
			gameLeague[4,0] = 1;
	
	Load ();
		
		
		
	
		
		bgEffect = transform.GetComponent<AudioSource>();
	}

	void OnApplicationPause(bool pause)
	{
		if (pause) 
		{ 
			
			
		} 
		else 
		{
			
			Debug.Log("APPRESUME");
			SendFlurryEvent("app_resume",null);
			if (bAssetsBeginLoading)
			{
				// Setting bAssetsLoaded makes loadWWWAssets unload the current bundle before
				// retrying the download that was cut off by the pause.
				if (currloadingLiga!=-1)
				{
					bAssetsLoaded = true;
					loadWWWAssets(currloadingLiga);
				}
			}
		}
		// Progress is written on both pause and resume.
		Save();

	}
	// Use this for initialization
	void Start () {
		AdMobAndroid.init("ADMOB_PUBLISHER_ID");
		// Interstitials are requested only when WiFi was seen at Awake.
		if (CheckNet())
		{
			AdMobAndroid.requestInterstital("ADMOB_INTERSTITIAL_ID");
		}
		FlurryAndroid.onStartSession("FLURRY_API_KEY",false,false);
		
		Chartboost.CBBinding.init("CHARTBOOST_APP_ID", "CHARTBOOST_APP_SIGNATURE");
		if (CheckNet())
		{
			Chartboost.CBBinding.cacheInterstitial(null);
			AdMobAndroid.requestInterstital("ADMOB_INTERSTITIAL_ID");
		}
		SendFlurryEvent("app_launch",null);
	}
	
	public void SetStars(int starNum)
	{
		// Keeps the best result: a lower star count never replaces a higher one.
		if (gameLeagueStar[CurrentLiga-1,CurreltLevel-1] <= starNum)
		{
			gameLeagueStar[CurrentLiga-1,CurreltLevel-1] = starNum;
		}
		
	}

	public int GetSpeedStar(int elTime)
	{
		
		// Example: league 2, level 3 gives 10 * 1 + 2 = 12.
		int sid = 10* (CurrentLiga-1) + (CurreltLevel-1);
		
		int time1 = (int)gameLeagueSpeed[sid].x;
		int time2 = (int)gameLeagueSpeed[sid].y; 
		int time3 = (int)gameLeagueSpeed[sid].z; 
		
		
		Debug.Log(CurrentLiga.ToString()+";"+CurreltLevel.ToString()+";"+sid.ToString() +";"+ elTime.ToString()+";"+time1.ToString()+";"+time2.ToString()+";"+time3.ToString());
		// With limits x = 90, y = 60, z = 45, a time of 40 gives 3 stars, 50 gives 2, 70 gives 1
		// and 100 gives 0.
		if (elTime > time3)
		{
			if (elTime > time2)
			{
				if (elTime > time1)
				{
					return 0;
				}
				else
					return 1;
			}
			else
				return 2;
		}
		else
			return 3;
	}

	/// <summary>
	/// Runs every frame. A level unlocks once the previous one has at least 2 stars. Unlocking level
	/// 9 also unlocks level 10. The first failing level stops the unlocking of later leagues, yet
	/// leagues already flagged are never relocked.
	/// </summary>
	void UpdateFlags()
	{
		bool bAllUnlockedSoFar = true;
		for (int i = 0 ; i <5;i++)
		{
			if (bAllUnlockedSoFar)
			{
				LeagueLock[i] = 1;
			}
			
			for (int j = 0 ; j <10;j++)
			{
				// Example: stars 3 then 1 in a league unlock level index 1 from the 3, but index 2
				// stays locked and clears the flag, so the next league is not set to unlocked by
				// this loop.
				if (( gameLeague[i,j] == 0) && (j>0))
				{
					if (gameLeagueStar[i,j-1] >= 2)
					{
						gameLeague[i,j] = 1;
						if (j == 8)
							gameLeague[i,j+1] = 1;
					}
					else
					{
						bAllUnlockedSoFar = false;
					}
				}
			}
		}
		
	}
	public void EnableAllLevel()
	{
		gameLeague[0,0] = 1;
		gameLeague[0,1] = 1;
		gameLeague[0,2] = 1;
		gameLeague[0,3] = 1;
		gameLeague[0,4] = 1;
		gameLeague[0,5] = 1;
		gameLeague[0,6] =1;
		gameLeague[0,7] = 1;
		gameLeague[0,8] = 1;
		gameLeague[0,9] = 1;

		gameLeague[1,0] = 1;
		gameLeague[1,1] = 1;
		gameLeague[1,2] = 1;
		gameLeague[1,3] = 1;
		gameLeague[1,4] = 1;
		gameLeague[1,5] = 1;
		gameLeague[1,6] =1;
		gameLeague[1,7] = 1;
		gameLeague[1,8] = 1;
		gameLeague[1,9] = 1;
		
		gameLeague[2,0] = 1;
		gameLeague[2,1] = 1;
		gameLeague[2,2] = 1;
		gameLeague[2,3] = 1;
		gameLeague[2,4] = 1;
		gameLeague[2,5] = 1;
		gameLeague[2,6] =1;
		gameLeague[2,7] = 1;
		gameLeague[2,8] = 1;
		gameLeague[2,9] = 1;
		
		gameLeague[3,0] = 1;
		gameLeague[3,1] = 1;
		gameLeague[3,2] = 1;
		gameLeague[3,3] = 1;
		gameLeague[3,4] = 1;
		gameLeague[3,5] = 1;
		gameLeague[3,6] =1;
		gameLeague[3,7] = 1;
		gameLeague[3,8] = 1;
		gameLeague[3,9] = 1;
		
		gameLeague[4,0] = 1;
		gameLeague[4,1] = 1;
		gameLeague[4,2] = 1;
		gameLeague[4,3] = 1;
		gameLeague[4,4] = 1;
		gameLeague[4,5] = 1;
		gameLeague[4,6] =1;
		gameLeague[4,7] = 1;
		gameLeague[4,8] = 1;
		gameLeague[4,9] = 1;	
	}
	

	float NetCheckTime = 0;
		void Update()
		{
			UpdateFlags();
			
			if(bgEffect)
				bgEffect.volume = SoundFxValue; 
				
				
		// Example: at 60 frames per second, about 300 frames pass between WiFi checks.
		if (NetCheckTime < 5.0f)
		{
			NetCheckTime +=Time.deltaTime;
		}
		else
		{
			NetCheckTime = 0;
			bNetAvailable = _CheckNet();
		}
			
	}

	public void StartBgEffect()
	{
		if(bgEffect)
			bgEffect.Play();
	}
	public void StopBgEffect()
	{
		if(bgEffect)
			bgEffect.Stop();
	}
	
	float interstitialTimer = 0;
	
	public void ShowAdmobInterstitial()
	{	
		// Rounding up lets a timer of 59.01 seconds count as 60.
		int tim = Mathf.CeilToInt(interstitialTimer);
		if (tim < 60)
			return;
		
		if (CheckNet() == false) return;
		
		// The timer resets only when an ad is about to be shown, not when the time or network
		// check fails.
		interstitialTimer = 0;
		Debug.Log("************* [ShowAdmobInterstitial]");
		
		if(AdMobAndroid.isInterstitalReady()) 
		{
			AdMobAndroid.displayInterstital();
			AdMobAndroid.requestInterstital("ADMOB_INTERSTITIAL_ID");
		}
		else
		{
			// Chartboost is the fallback when no AdMob interstitial is ready.
			Chartboost.CBBinding.showInterstitial(null);
		}
		
	}
	
	void OnGUI()
	{
		if(!bAssetsLoaded)
		{	
			// The bar is looked up by name on each GUI call and filled from the manager's download
			// progress.
			GameObject progressBarObject = GameObject.Find("DProgressBar");
			if (progressBarObject!=null)
			{
				UISlider progressBar = progressBarObject.GetComponent<UISlider>();
				progressBar.sliderValue = AssetBundleManager.GetDownloadPercent();
			}
		}
	}
	
	void FixedUpdate()
	{
		// Inside FixedUpdate, Time.deltaTime returns the fixed step, so the timer follows game
		// time in physics steps.
		interstitialTimer += Time.deltaTime;
	}
}
