/*
 * When enabled, each LateUpdate casts a ray to the object's local left. On a hit, it moves up by
 * part of the hit distance and faces the target. Otherwise it rises while a 1-unit sphere overlaps
 * colliders, sinks back toward its starting height once a 5-unit sphere is clear, and orbits the
 * target. Start records that starting height.
 */
using UnityEngine;

public class CameraHelper : MonoBehaviour
{

	
	public bool bEnableRotation;
	
	public Transform targeti;
	
	// The distance in the x-z plane to the target
	public float distancei = 1.6f;
	// the height we want the camera to be above the target
	public float heighti = 0.6f;
	public float heightDamping = 3.0f;
	public float rotationDamping = 3.0f;
	
	public float tiltDamping = 3.0f;
	public float tiltOffset;
	
	private float currentHeight;
	public float startHeight;
	
	public float bounceRange = 3f;
	public float bounceAmt = 5f;
	
	public string debugTxt;

    float rotSpeed = 5;

    void Start () {
        currentHeight = transform.position.y;
		startHeight = currentHeight;
    }

    void LateUpdate () {
        if (bEnableRotation) {
			
			float bounceVal = 0;


			RaycastHit hitRC;

            // The ray runs along local negative x and reaches at most bounceRange units.
            if ( Physics.Raycast(transform.position, transform.TransformDirection(-Vector3.right), out hitRC, bounceRange) ) {
                debugTxt = "bounce range phisic raycast";

                // With bounceAmt 5 and a 0.016 s frame, t is 0.08, so a hit 2 units away lifts the
                // object 0.16 this frame.
                bounceVal = Mathf.Lerp (transform.position.y, transform.position.y + hitRC.distance, bounceAmt * Time.deltaTime);
                transform.position = new Vector3(transform.position.x, bounceVal, transform.position.z); 
                transform.LookAt(targeti);

            } else {
                if (Physics.CheckSphere(transform.position, 1f)) {
                    debugTxt = "CheckSphere phisic raycast";
                    bounceVal = Mathf.Lerp (transform.position.y, transform.position.y + bounceAmt, bounceAmt * Time.deltaTime);
                    transform.position = new Vector3(transform.position.x, bounceVal, transform.position.z); 
                    transform.LookAt(targeti);

                } else if (transform.position.y > startHeight && !Physics.CheckSphere(transform.position, 5f)) {
                    debugTxt = "no phisic raycast";
                    bounceVal = Mathf.Lerp (transform.position.y, startHeight, bounceAmt * Time.deltaTime);
                    transform.position = new Vector3(transform.position.x, bounceVal, transform.position.z); 
                    transform.LookAt(targeti);
                }

	            // Orbiting happens only when the ray misses, at rotSpeed degrees per second around
	            // world up.
	            transform.RotateAround(targeti.transform.position, Vector3.up, rotSpeed * Time.deltaTime);
            }
        }

    }


    void OnDrawGizmosSelected (){
        Gizmos.color = Color.yellow;
        Gizmos.DrawSphere (transform.position, 1.0f);
        GameObject lbl = GameObject.Find("DebugLabel");
        if (lbl) {
            UILabel uiLbl = lbl.GetComponent<UILabel>();
            uiLbl.text = debugTxt;
        }
    }
}
