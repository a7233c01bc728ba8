/*
 * Shows exactly one of four images, chosen by num from 0 to 3. Any other number leaves all four
 * images as they were.
 */
using UnityEngine;

public class finishPanelHelper : MonoBehaviour
{
	public GameObject img0;

	public GameObject img1;

	public GameObject img2;

	public GameObject img3;

	public void swichImage(int num)
	{
		// Each case sets all four images so the previous one is hidden; for example, swichImage(2)
		// shows img2 and hides img0, img1 and img3.
		switch (num)
		{
		case 0:
			this.img0.SetActive(true);
			this.img1.SetActive(false);
			this.img2.SetActive(false);
			this.img3.SetActive(false);
			break;
		case 1:
			this.img0.SetActive(false);
			this.img1.SetActive(true);
			this.img2.SetActive(false);
			this.img3.SetActive(false);
			break;
		case 2:
			this.img0.SetActive(false);
			this.img1.SetActive(false);
			this.img2.SetActive(true);
			this.img3.SetActive(false);
			break;
		case 3:
			this.img0.SetActive(false);
			this.img1.SetActive(false);
			this.img2.SetActive(false);
			this.img3.SetActive(true);
			break;
		}
	}
}
