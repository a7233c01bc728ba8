/*
 * Swaps between two objects, showing sp02 when switched on and sp01 when off. A tracked state
 * skips repeated calls that ask for the current state.
 */
using UnityEngine;

public class SwichImage : MonoBehaviour
{
	public GameObject sp01;

	public GameObject sp02;

	private bool bActivated;

	private void Start()
	{
		// The starting state is read from sp01: if it is visible, the switch counts as off.
		if (this.sp01.activeSelf)
		{
			this.bActivated = false;
		}
		else
		{
			this.bActivated = true;
		}
	}

	public void swichOn(bool sw)
	{
		if (sw)
		{
			if (!this.bActivated)
			{
				this.sp02.SetActive(true);
				this.sp01.SetActive(false);
				this.bActivated = true;
			}
		}
		else if (this.bActivated)
		{
			this.sp02.SetActive(false);
			this.sp01.SetActive(true);
			this.bActivated = false;
		}
	}
}
