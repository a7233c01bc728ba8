using UnityEngine;

public class GuiHelperBoxtransform : MonoBehaviour {
	// Use this for initialization
	void Start () {
			Transform t = transform;
		
		// These values are computed but not applied to the transform.
		float Scale_X = Screen.width / 2048f;
		float Scale_Y = Screen.height  / 1536f;
		
		float TargetDeviceScreenRatio = (float)Screen.height / (float)Screen.width;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
