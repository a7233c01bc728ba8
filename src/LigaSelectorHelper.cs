/*
 * Turns the BoxColliders of up to five league buttons off or on together, so the buttons ignore
 * clicks while disabled.
 */
using UnityEngine;

public class LigaSelectorHelper : MonoBehaviour {
public GameObject Liga01;	
public GameObject Liga02;	
public GameObject Liga03;	
public GameObject Liga04;	
public GameObject Liga05;	

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
	public void DisableLigaButtons()
	{
		// Unassigned buttons are skipped, but each assigned one must carry a BoxCollider, or
		// GetComponent returns null and the call throws.
		if (Liga01)
			Liga01.GetComponent<BoxCollider>().enabled =false;
		if (Liga02)
			Liga02.GetComponent<BoxCollider>().enabled =false;
		if (Liga03)
			Liga03.GetComponent<BoxCollider>().enabled =false;
		if (Liga04)
			Liga04.GetComponent<BoxCollider>().enabled =false;
		if (Liga05)
			Liga05.GetComponent<BoxCollider>().enabled =false;
	}
		public void EnableLigaButtons()
	{
	if (Liga01)
			Liga01.GetComponent<BoxCollider>().enabled =true;
		if (Liga02)
			Liga02.GetComponent<BoxCollider>().enabled =true;
		if (Liga03)
			Liga03.GetComponent<BoxCollider>().enabled =true;
		if (Liga04)
			Liga04.GetComponent<BoxCollider>().enabled =true;
		if (Liga05)
			Liga05.GetComponent<BoxCollider>().enabled =true;
	
	}
}
