/*
 * Each frame, spins the object about rotationAxis in world space rather than its own axes, at the
 * negated speed, which defaults to 35 degrees per second.
 */
using UnityEngine;

public class SatelliteRotation : MonoBehaviour
{
	Transform t;
	public Vector3 rotationAxis = new Vector3(0, 1, 0);
	public float rotationDegreesPerSecond = 35.0f;
	
	public void Start()
	{
		t = transform;
	}

	public void Update()
	{
		t.Rotate(rotationAxis * (rotationDegreesPerSecond * -1) * Time.deltaTime, Space.World);
	}
}
