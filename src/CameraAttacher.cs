using UnityEngine;

/// <summary>
/// Runs in edit mode too, so the camera tracks the target while editing the scene.
/// </summary>
[ExecuteInEditMode]
public class CameraAttacher : MonoBehaviour {
	
	public Transform target;
	public bool bEnableOffset;
	public Vector3 newTarget;
	// The distance in the x-z plane to the target
	public float distance = 10.0f;
	// the height we want the camera to be above the target
	public float height = 8.0f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;
	
	public Vector3 Offset_noFuto = new Vector3(0f,2.6f,0f);
	public Vector3 Offset_Futo = new Vector3(0f,3.6f,0f);
	
	
	public void SetOffsets() {
		Offset_noFuto = new Vector3(0f,2.6f,0f);
		Offset_Futo = new Vector3(0f,3.6f,0f);
	}

	void Update () {
	    
		
		// Early out if we don't have a target
		if (!target){
			return;
		}
		
		
	    float wantedRotationAngle = target.eulerAngles.y;
		float wantedHeight = target.position.y + height;
		
		
	    // Each frame closes rotationDamping * deltaTime of the gap: 3 at 60 fps is about 5%.
	    float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;
		
	    // Damp the rotation around the y-axis
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
	    
		// Damp the height
		if ( Application.isEditor ) {
			// isEditor is also true in play mode inside the editor, so height damping applies only
			// in a built player.
			currentHeight = target.position.y +  height;
		} else {
			currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		}
		// Convert the angle into a rotation
		Quaternion currentRotation = Quaternion.Euler(0,currentRotationAngle,0);
	    
		newTarget = target.position;
		
		// The offset moves only the look-at point; the camera height is overwritten with
		// currentHeight below.
		if (bEnableOffset) {
			newTarget += Offset_Futo;
		} else {
			newTarget += Offset_noFuto;
		}
		transform.position = newTarget;
		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		transform.position -= currentRotation * Vector3.forward * distance;
	    
		// Set the height of the camera
		transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);
		
		
		// Always look at the target
		transform.LookAt(newTarget);
		

	}
}
