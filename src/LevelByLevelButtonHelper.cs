/*
 * Drives one level button's visuals from three values: lock state, pressed state and star count.
 * Each frame Update shows either the lock or the number, the base or the pushed sprite, and the
 * one star object matching starNum.
 */
using UnityEngine;

public class LevelByLevelButtonHelper : MonoBehaviour {
	
	//Set this in inspector
	public bool bEnableLevel = false;
	public bool bActive = false;
	public int starNum=0;
	
	//Set this in prefab
	public GameObject glock;
	public GameObject gNum;
	public GameObject gButtonBase;
	public GameObject gButtonPushed;
	public GameObject gStar0;
	public GameObject gStar1;
	public GameObject gStar2;
	public GameObject gStar3;
	
	// Use this for initialization
	void Start () {
		
		
	}
	
	// Update is called once per frame
	void Update () {
	if (bEnableLevel)
		{
			glock.SetActive(false);
			gNum.SetActive(true);
		}
		else
		{
			glock.SetActive(true);
			gNum.SetActive(false);
		}
		
		if (bActive)
		{
			gButtonBase.SetActive(false);
			gButtonPushed.SetActive(true);
		}
		else
		{
			gButtonBase.SetActive(true);
			gButtonPushed.SetActive(false);
		}
		// A star count outside 0 to 3 matches no case and leaves the star objects as they were.
		switch(starNum)
		{
		case 0:
			gStar0.SetActive(true);
			gStar1.SetActive(false);
			gStar2.SetActive(false);
			gStar3.SetActive(false);
			break;
		case 1:
			
			gStar0.SetActive(false);
			gStar1.SetActive(true);
			gStar2.SetActive(false);
			gStar3.SetActive(false);
			break;
		case 2:
			
			gStar0.SetActive(false);
			gStar1.SetActive(false);
			gStar2.SetActive(true);
			gStar3.SetActive(false);
			break;
		case 3:
			
			gStar0.SetActive(false);
			gStar1.SetActive(false);
			gStar2.SetActive(false);
			gStar3.SetActive(true);
			break;
		}
		
		
	}
	/// <summary>
	/// The lock flag is inverted into bEnableLevel, and Update is called at once so the button
	/// changes in the same frame.
	/// </summary>
	public void setLevelByLevelButtonState(bool _Lock,bool _Active,int _star)
	{
		bEnableLevel = !_Lock;
		bActive = _Active;
		starNum = _star;
		
		Update();
		
	}
}
