using UnityEngine;

/// <summary>
/// Has no behaviour; closing the help panel is done by Move.
/// </summary>
public class ClostHelpWindow : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
