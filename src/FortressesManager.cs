/*
 * Tracks which of three fortresses is current and holds two health values and two name labels.
 * MoveToNextFortress steps the enum forward by one each call.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FortressesManager : MonoBehaviour 
{

    public Text fortressName01;
    public Text fortressName02;
    public enum Fortress { Fortress1, Fortress2, Fortress3 }
    public int fortressHealthFirst;
    public int fortressHealthSecond;
    public Fortress currentFortress;

    public void MoveToNextFortress()
    {
        currentFortress = currentFortress + 1;
    }


    // Use this for initialization
    void Start () {
		
	}

    // Update is called once per frame
    void Update () {
		
	}
}
