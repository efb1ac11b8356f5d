using UnityEngine;

/// <summary>
/// Every method is empty, so this component adds no behaviour.
/// </summary>
public class BackCollidable : MonoBehaviour {
	
	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnClick() {
	}
}
