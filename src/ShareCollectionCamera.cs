using UnityEngine;

/// <summary>
/// Empty component; it does nothing at runtime.
/// </summary>
public class ShareCollectionCamera : MonoBehaviour {

	// Use this for initialization
	void Awake()
	{
	}
	
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}
}
