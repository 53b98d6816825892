using UnityEngine;

/// <summary>
/// The Unity start and per-frame hooks are both empty.
/// </summary>
public class SurvivorsManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
