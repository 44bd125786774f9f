using UnityEngine;

/// <summary>
/// Registers its renderer with CamOccluder only while enabled.
/// </summary>
[RequireComponent(typeof(MeshRenderer))]
public class CamOccludee : MonoBehaviour
{
	private MeshRenderer mr;

	// Use this for initialization
	void Awake()
	{
		// Awake runs before OnEnable, so mr is set before registration.
		mr = GetComponent<MeshRenderer>();
	}

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	void OnEnable()
	{
		CamOccluder.AddOccludee(mr);
	}

	void OnDisable()
	{
		CamOccluder.RemoveOccludee(mr);
	}
}
