/*
 * Runs a forward/reverse toggle button. A press followed by a release sends OnSebvTouched to the
 * receiver and flips the direction, and OnGUI shows the image that matches the direction.
 */
using UnityEngine;

public class sebvaltoHelp : MonoBehaviour
{
	private bool bForward = true;

	private bool bPress;

	public GameObject reverseImage;

	public GameObject forwardImage;

	public GameObject receiver;

	private void Start()
	{
		// The button starts on the forward image, matching bForward's initial true.
		this.reverseImage.SetActive(false);
		this.forwardImage.SetActive(true);
	}

	private void Update()
	{
	}

	private void SebvOnRelease()
	{
		// A release counts only after a press, so a stray release does nothing.
		if (this.bPress)
		{
			this.bPress = false;
			// Without a receiver the press is consumed but the direction stays unchanged.
			if (this.receiver)
			{
				this.receiver.SendMessage("OnSebvTouched", SendMessageOptions.DontRequireReceiver);
				if (this.bForward)
				{
					this.bForward = false;
				}
				else
				{
					this.bForward = true;
				}
			}
		}
	}

	private void SebvOnPress()
	{
		this.bPress = true;
	}

	private void OnGUI()
	{
		// The images are set again on every OnGUI call, not only when the direction flips.
		if (this.bForward)
		{
			this.reverseImage.SetActive(false);
			this.forwardImage.SetActive(true);
		}
		else
		{
			this.reverseImage.SetActive(true);
			this.forwardImage.SetActive(false);
		}
	}
}
