/*
 * Tracks whether FrontCollider and BackCollider are inside this trigger, matching them by name. It
 * also latches which of them entered while the other was outside.
 */
using UnityEngine;

public class TargetColliderHelper : MonoBehaviour
{
	public bool FrontColliderIsEnter;

	public bool BackColliderIsEnter;

	public bool bFrontisFirst;

	public bool bBackisFirst;

	private void OnTriggerEnter(Collider theCollider)
	{
		if (theCollider.name == "FrontCollider")
		{
			this.FrontColliderIsEnter = true;
		}
		if (theCollider.name == "BackCollider")
		{
			this.BackColliderIsEnter = true;
		}
		// A first flag is set only when one collider is inside alone. For example, if front
		// enters, bFrontisFirst becomes true; if back then enters while front is still inside,
		// neither flag changes. Exits clear only the inside flags, never the first flags.
		if (this.FrontColliderIsEnter && !this.BackColliderIsEnter)
		{
			this.bFrontisFirst = true;
		}
		else if (!this.FrontColliderIsEnter && this.BackColliderIsEnter)
		{
			this.bBackisFirst = true;
		}
		Debug.Log(theCollider.name + " enter target");
	}

	private void OnTriggerExit(Collider theCollider)
	{
		if (theCollider.name == "FrontCollider")
		{
			this.FrontColliderIsEnter = false;
		}
		if (theCollider.name == "BackCollider")
		{
			this.BackColliderIsEnter = false;
		}
		Debug.Log(theCollider.name + " exit target");
	}
}
