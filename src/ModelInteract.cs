using UnityEngine;

/// <summary>
/// Start has no body, so this component currently adds no behaviour when attached.
/// </summary>
public class ModelInteract : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
}
