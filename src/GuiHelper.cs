/*
 * Scales the object uniformly to Screen.height / 1536 at start, also in the editor; a
 * 1080-pixel-high screen gives about 0.70.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GuiHelper : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{	
		Transform t = transform;
		
		float x = 1920 / 1800f;
		float y = 1536f / 1080f;
		
		float Scale_X = Screen.width / 1920f;
		float Scale_Y = Screen.height / 1080f;
		
		Scale_X /= x;
		Scale_Y /= y;
		
		Scale_X =Scale_Y;
		
		t.localScale = new Vector3(Scale_X,Scale_Y,t.localScale.z);
	}

	void Update()
	{
	}
	
	
}
