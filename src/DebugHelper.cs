using UnityEngine;

public class DebugHelper : MonoBehaviour {
	
	public UILabel versionLabel;

	// Use this for initialization
	void Start () {
		GameObject globalObject = GameObject.Find("Global");
		// The label keeps its scene text when no Global object exists.
		if(globalObject)
		{
			Globals glob = globalObject.GetComponent<Globals>();
			versionLabel.text = "Version "+glob.GetVersionString();
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
