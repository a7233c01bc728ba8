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

	/// <summary>
	/// carName holds the object name from Awake on, so a later rename is not reflected.
	/// </summary>
	private void Awake()
	{
		this.carName = base.name;
	}

	/// <summary>
	/// Every hit except beton_centre or anything named with "Road" counts as one fault, even with
	/// no sound played.
	/// </summary>
	private void OnCollisionEnter(Collision theCollision)
	{
		Debug.Log(theCollision.gameObject.name);
		if (!(theCollision.gameObject.name == "beton_centre") && !theCollision.gameObject.name.Contains("Road"))
		{
			// The sound plays at the struck object's position, not at the contact point.
			Vector3 point = theCollision.gameObject.transform.position;
			if (this.gMain)
			{
				this.gMain.faultPoints++;
			}
			if (theCollision.gameObject.name == "shipping_container" || theCollision.gameObject.name == "garbage_container_lod0")
			{
				// With no object named "Global", the fault is still counted but no sound plays.
				GameObject gameObject = GameObject.Find("Global");
				if (gameObject)
				{
					Globals component = gameObject.GetComponent<Globals>();
					// SoundFxValue is treated as a percentage: 100 gives full volume, 50 gives
					// 0.5.
					AudioSource.PlayClipAtPoint(this.fem_kontenerHit, point, component.SoundFxValue / 100f);
				}
			}
			else if (theCollision.gameObject.name == "bolya" || theCollision.gameObject.name.Contains("walkway"))
			{
				GameObject gameObject2 = GameObject.Find("Global");
				if (gameObject2)
				{
					Globals component2 = gameObject2.GetComponent<Globals>();
					AudioSource.PlayClipAtPoint(this.bolyaHit, point, component2.SoundFxValue / 100f);
				}
			}
			else if (theCollision.gameObject.name.Contains("box") || theCollision.gameObject.name.Contains("uttorlasz_long") || theCollision.gameObject.name.Contains("carton"))
			{
				GameObject gameObject3 = GameObject.Find("Global");
				if (gameObject3)
				{
					Globals component3 = gameObject3.GetComponent<Globals>();
					AudioSource.PlayClipAtPoint(this.woodHit, point, component3.SoundFxValue / 100f);
				}
			}
			else if (theCollision.gameObject.name == "rusted_barrel")
			{
				GameObject gameObject4 = GameObject.Find("Global");
				if (gameObject4)
				{
					Globals component4 = gameObject4.GetComponent<Globals>();
					AudioSource.PlayClipAtPoint(this.hordoHit, point, component4.SoundFxValue / 100f);
				}
			}
			else if (theCollision.gameObject.name == "_proba" || theCollision.gameObject.name == "locsolokocsi_blueorange" || theCollision.gameObject.name == "forklift" || theCollision.gameObject.name == "traki" || theCollision.gameObject.name == "traki")
			{
				GameObject gameObject5 = GameObject.Find("Global");
				if (gameObject5)
				{
					Globals component5 = gameObject5.GetComponent<Globals>();
					AudioSource.PlayClipAtPoint(this.kocsiHit, point, component5.SoundFxValue / 100f);
				}
			}
			else if (theCollision.gameObject.name == "iranymutato")
			{
				GameObject gameObject6 = GameObject.Find("Global");
				if (gameObject6)
				{
					Globals component6 = gameObject6.GetComponent<Globals>();
					AudioSource.PlayClipAtPoint(this.betonutterelo, point, component6.SoundFxValue / 100f);
				}
			}
			else
			{
				GameObject gameObject7 = GameObject.Find("Global");
				if (gameObject7)
				{
					Globals component7 = gameObject7.GetComponent<Globals>();
					AudioSource.PlayClipAtPoint(this.epuletHit, point, component7.SoundFxValue / 100f);
				}
			}
		}
	}

	private void OnTriggerEnter(Collider theCollider)
	{
		// Entering the level's parking target turns GameMain's target check on.
		if (this.gMain && this.gMain.levelTargetObj && theCollider.name == this.gMain.levelTargetObj.name)
		{
			this.gMain.bEnableTargetCheck = true;
			this.gMain.targetCollider = theCollider;
			this.gMain.currentColliderName = theCollider.name;
		}
		// Names must match exactly; the lap starts on each entry into triggerSTART.
		if (theCollider.name == "triggerSTART")
		{
			if (this.gMain)
			{
				this.gMain.StartLap();
			}
			Debug.Log(base.name + ". " + theCollider.name + " ENTER. gMain:" + this.gMain);
		}
		// Only sets the flag; clearing it is left to GameMain.
		if (theCollider.name == "triggerHALFWAY")
		{
			if (this.gMain)
			{
				this.gMain.bHalfwayDone = true;
			}
			Debug.Log(base.name + ". " + theCollider.name + " ENTER");
		}
	}
}
