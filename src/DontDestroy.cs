using UnityEngine;

/// <summary>
/// Keeps this object alive when a new scene loads.
/// </summary>
public class DontDestroy : MonoBehaviour {

	// Use this for initialization
	void Start () {
		DontDestroyOnLoad(gameObject);
	}
}
