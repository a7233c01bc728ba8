/*
 * Sets up the end-of-level panel: it points every button's UIButtonMessage at the given object,
 * then picks the visible buttons and the message from the outcome and the level.
 */
using UnityEngine;

public class FinishPanelHandler : MonoBehaviour {
	public GameObject OkButton;
	public GameObject RestartButton;
	public GameObject RestartButton2;
	public GameObject LeagueButton;
	public GameObject NextLevelButton;
	public UILabel SuccesStringLabel;
	bool bNeedUpdate = false;

	/// <summary>
	/// Success below level 10 shows restart, league and next-level. Success at level 10 or above
	/// shows OK and the second restart button. Failure shows restart and league.
	/// </summary>
	public void SetUpdate(bool succes, int level, GameObject gMainObject)
	{
		OkButton.GetComponent<UIButtonMessage>().target = gMainObject;
		RestartButton.GetComponent<UIButtonMessage>().target = gMainObject;
		RestartButton2.GetComponent<UIButtonMessage>().target = gMainObject;
		LeagueButton.GetComponent<UIButtonMessage>().target = gMainObject;
		NextLevelButton.GetComponent<UIButtonMessage>().target = gMainObject;
		
		if(succes)
		{
			if(level < 10)
			{
				OkButton.SetActive(false);
				RestartButton.SetActive(true);
				SuccesStringLabel.text = "Good job!   Let's move on!";
				LeagueButton.SetActive(true);
				NextLevelButton.SetActive(true);
				RestartButton2.SetActive(false);
			}else
			{
				SuccesStringLabel.text = "Well done, truck driver! You've completed this league!";
				OkButton.SetActive(true);
				RestartButton2.SetActive(true);
				RestartButton.SetActive(false);
				LeagueButton.SetActive(false);
				NextLevelButton.SetActive(false);
			}
		}else
		{
			SuccesStringLabel.text = "You can do better!   Let's try it again!";
			OkButton.SetActive(false);
			RestartButton.SetActive(true);
			LeagueButton.SetActive(true);
			NextLevelButton.SetActive(false);
			RestartButton2.SetActive(false);
		}
		
	}
}
