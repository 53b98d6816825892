/*
 * Moves this object along x to show progress: the x position runs from minus half the screen width
 * when nothing is obtained to plus half when the obtained amount equals the required one.
 */
using UnityEngine;

public class ProgressBarMover : MonoBehaviour
{
    public float xBarPosition;
    public float startTime;
    // Start is called before the first frame update
    void Start()
    {
        ResetTheBar();
        startTime = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SetBarPosition(float requiredNumber, float obtainedNumber)
    {
        // Screen.width/2 is integer division. For a width of 1080 and 250 of 500, the result is
        // 540 - 540 = 0, the middle.
        xBarPosition = Screen.width * obtainedNumber / requiredNumber - Screen.width/2; 
        transform.position = new Vector3(xBarPosition, transform.position.y, transform.position.z);
    }

    public void ResetTheBar()
    {
        xBarPosition = - Screen.width/2f;
        transform.position = new Vector3(xBarPosition, transform.position.y, transform.position.z);
    }
}
