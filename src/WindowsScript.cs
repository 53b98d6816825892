/*
 * Cycles this object's mesh through windowsMaterials, switching on a random timer of 6 to 10
 * seconds.
 */
using UnityEngine;

public class WindowsScript : MonoBehaviour {

	public int currentWindowMaterial;
	public Material[] windowsMaterials;
	public float windowSwitchingTimestamp;
	public float windowSwitchingCooldown;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// The timestamp starts at zero unless set in the Inspector, so the first switch happens on
		// the first frame.
		if (windowSwitchingTimestamp <= Time.time)
		{
			SwitchWindows ();
		}
	}

	public void SwitchWindows()
	{
		currentWindowMaterial = currentWindowMaterial + 1;  
		if (currentWindowMaterial > windowsMaterials.Length-1)
		{
			currentWindowMaterial = 0;
		}
		GetComponent<MeshRenderer>().material = windowsMaterials [currentWindowMaterial];
		windowSwitchingCooldown = Random.Range (6.0f, 10.0f);
		// Advances from the previous timestamp rather than from now, so a late timestamp catches
		// up with one switch per frame.
		windowSwitchingTimestamp = windowSwitchingTimestamp + windowSwitchingCooldown;
	}
}
