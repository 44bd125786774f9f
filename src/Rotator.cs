/*
 * On each physics step, turns the object about localAxis in its own space at angularSpeed degrees
 * per second.
 */
using UnityEngine;

public class Rotator : MonoBehaviour
{
	public Vector3 localAxis;
	public float angularSpeed = 1f;

	// Use this for initialization
	void Start ()
	{
	}
	
	void FixedUpdate () {
		transform.Rotate(localAxis, angularSpeed * Time.deltaTime, Space.Self);
	}
}
