/*
 * Sets a label's text, and does nothing when no label is assigned.
 */
using UnityEngine;

public class MessageBoxHelper : MonoBehaviour
{
	public UILabel textlabel;

	public void SetText(string txt)
	{
		if (textlabel)
		{
			textlabel.text = txt;
		}
	}
}
