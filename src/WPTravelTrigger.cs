using UnityEngine;

public class WPTravelTrigger : MonoBehaviour
{
	public Transform[] wps;
	public float speed;
	public int nextIndex;
	public float closeEnough = 1f;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
