/*
 * Each frame, spins the object about rotationAxis in its own local space, using the negated
 * degrees-per-second value.
 */
using UnityEngine;

public class PlanetRotation : MonoBehaviour {
	
	Transform t;
	public Vector3 rotationAxis = Vector3.up;
	public float rotationDegreesPerSecond;
	
	public void Start()
	{
		t = transform;
	}
	
	public void Update()
	{
		t.Rotate(rotationAxis * (rotationDegreesPerSecond * -1) * Time.deltaTime);
	}
}
