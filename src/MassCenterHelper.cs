/*
 * Forces the rigidbody's local centre of mass to CenterOfMass at start and on every frame.
 */
using UnityEngine;

public class MassCenterHelper : MonoBehaviour
{
	public Vector3 CenterOfMass;

	private void Start()
	{
		base.rigidbody.centerOfMass = CenterOfMass;
	}

	private void Update()
	{
		base.rigidbody.centerOfMass = CenterOfMass;
	}
}
