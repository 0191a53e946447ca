/*
 * Each frame, moves the object around orbitTarget's position about orbitAxis; the speed is negated
 * first, which reverses the turning direction.
 */
using UnityEngine;

public class PlanetOrbit : MonoBehaviour {
	
	Transform t;
	public Vector3 orbitAxis = Vector3.up;
	public float orbitDegreesPerSecond;
	public Transform orbitTarget;
	
	public void Start()
	{
		t = transform;
	}
	
	public void Update()
	{
		t.RotateAround(orbitTarget.position, orbitAxis, orbitDegreesPerSecond * -1 * Time.deltaTime);
	}
}
