/*
 * Fills in the race-over panel. It points both restart buttons at the given main object, then
 * writes the lap time, a new-record notice and the best time, using that object's GameMain to
 * format both times.
 */
using UnityEngine;

public class RaceOverPanelHandler : MonoBehaviour
{
	public GameObject RestartButton;

	public GameObject RestartButton2;

	public UILabel TimeLabel;

	public UILabel NewRecordLabel;

	public UILabel BestTimeLabel;

	private bool bNeedUpdate;

	public void SetUpdate(GameObject gMainObject, float lapTime, float bestTime, bool isNewRecord)
	{
		// gMainObject receives both buttons' messages and must carry a GameMain, which is fetched
		// twice to format the times.
		this.RestartButton.GetComponent<UIButtonMessage>().target = gMainObject;
		this.RestartButton2.GetComponent<UIButtonMessage>().target = gMainObject;
		this.TimeLabel.text = gMainObject.GetComponent<GameMain>().GetFormattedTime(lapTime);
		if (isNewRecord)
		{
			this.NewRecordLabel.text = "New Record!";
		}
		else
		{
			// Without a record the label is blanked, so an earlier notice does not linger.
			this.NewRecordLabel.text = string.Empty;
		}
		this.BestTimeLabel.text = "All time best: " + gMainObject.GetComponent<GameMain>().GetFormattedTime(bestTime);
	}
}
