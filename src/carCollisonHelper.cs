/*
 * Handles a car's collisions and trigger entries. Each hit on anything other than beton_centre, or
 * a name containing Road, adds a fault point to gMain. It also plays a clip picked by the other
 * object's name, at that object's position, with the volume taken from the Global object's
 * Globals. Trigger entries report the level target, the start line and the halfway point to gMain.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class carCollisonHelper : MonoBehaviour
{
	public GameMain gMain;

	public AudioClip fem_kontenerHit;

	public AudioClip bolyaHit;

	public AudioClip woodHit;

	public AudioClip hordoHit;

	public AudioClip epuletHit;

	public AudioClip betonutterelo;

	public AudioClip kocsiHit;

	public string carName;

	public string debugTxt = string.Empty;

	private void Awake()
	{
		// The name is copied once on wake, so a later rename is not picked up.
		this.carName = base.name;
	}

	private void OnCollisionEnter(Collision theCollision)
	{
		Debug.Log(theCollision.gameObject.name);
		// The centre barrier and road pieces count as drivable surface and bring no fault and no
		// sound. Road is matched as a substring, so any name containing it is excluded.
		if (theCollision.gameObject.name != "beton_centre" && !theCollision.gameObject.name.Contains("Road"))
		{
			// The clip plays at the struck object's origin, not at the contact point.
			Vector3 point = theCollision.gameObject.transform.position;
			if (this.gMain)
			{
				// Fault points count only while a GameMain is assigned; the sound still plays
				// without one.
				this.gMain.faultPoints++;
			}
			// Name tests run in order and the first match wins. For example, an object named
			// box_walkway gets bolyaHit, because the walkway test comes before the box test.
			if (theCollision.gameObject.name == "shipping_container" || theCollision.gameObject.name == "garbage_container_lod0")
			{
				GameObject globalObject = GameObject.Find("Global");
				if (globalObject)
				{
					Globals globals = globalObject.GetComponent<Globals>();
					// SoundFxValue is divided by 100 to give the volume, so a value of 75 plays at
					// 0.75. If no Global object is found, no sound plays.
					AudioSource.PlayClipAtPoint(this.fem_kontenerHit, point, globals.SoundFxValue / 100f);
				}
			}
			else if (theCollision.gameObject.name == "bolya" || theCollision.gameObject.name.Contains("walkway"))
			{
				GameObject globalObject = GameObject.Find("Global");
				if (globalObject)
				{
					Globals globals = globalObject.GetComponent<Globals>();
					AudioSource.PlayClipAtPoint(this.bolyaHit, point, globals.SoundFxValue / 100f);
				}
			}
			else if (theCollision.gameObject.name.Contains("box") || theCollision.gameObject.name.Contains("uttorlasz_long") || theCollision.gameObject.name.Contains("carton"))
			{
				GameObject globalObject = GameObject.Find("Global");
				if (globalObject)
				{
					Globals globals = globalObject.GetComponent<Globals>();
					AudioSource.PlayClipAtPoint(this.woodHit, point, globals.SoundFxValue / 100f);
				}
			}
			else if (theCollision.gameObject.name == "rusted_barrel")
			{
				GameObject globalObject = GameObject.Find("Global");
				if (globalObject)
				{
					Globals globals = globalObject.GetComponent<Globals>();
					AudioSource.PlayClipAtPoint(this.hordoHit, point, globals.SoundFxValue / 100f);
				}
			}
			else if (theCollision.gameObject.name == "_proba" || theCollision.gameObject.name == "locsolokocsi_blueorange" || theCollision.gameObject.name == "forklift" || theCollision.gameObject.name == "traki")
			{
				GameObject globalObject = GameObject.Find("Global");
				if (globalObject)
				{
					Globals globals = globalObject.GetComponent<Globals>();
					AudioSource.PlayClipAtPoint(this.kocsiHit, point, globals.SoundFxValue / 100f);
				}
			}
			else if (theCollision.gameObject.name == "iranymutato")
			{
				GameObject globalObject = GameObject.Find("Global");
				if (globalObject)
				{
					Globals globals = globalObject.GetComponent<Globals>();
					AudioSource.PlayClipAtPoint(this.betonutterelo, point, globals.SoundFxValue / 100f);
				}
			}
			else
			{
				// Any name that matches no test above gets epuletHit.
				GameObject globalObject = GameObject.Find("Global");
				if (globalObject)
				{
					Globals globals = globalObject.GetComponent<Globals>();
					AudioSource.PlayClipAtPoint(this.epuletHit, point, globals.SoundFxValue / 100f);
				}
			}
		}
	}

	private void OnTriggerEnter(Collider theCollider)
	{
		// Entering the level's parking target turns GameMain's target check on.
		if (this.gMain && this.gMain.levelTargetObj && theCollider.name == this.gMain.levelTargetObj.name)
		{
			// The target is matched by name, so any collider sharing the level target's name sets
			// the flag and becomes the stored collider.
			this.gMain.bEnableTargetCheck = true;
			this.gMain.targetCollider = theCollider;
			this.gMain.currentColliderName = theCollider.name;
		}
		// The three checks are separate ifs, and each entry into triggerSTART calls StartLap
		// again.
		if (theCollider.name == "triggerSTART")
		{
			if (this.gMain)
			{
				this.gMain.StartLap();
			}
			Debug.Log(base.name + ". " + theCollider.name + " ENTER. gMain:" + this.gMain);
		}
		if (theCollider.name == "triggerHALFWAY")
		{
			if (this.gMain)
			{
				// This handler only sets the halfway flag and never clears it.
				this.gMain.bHalfwayDone = true;
			}
			Debug.Log(base.name + ". " + theCollider.name + " ENTER");
		}
	}
}
