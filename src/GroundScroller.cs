/*
 * Bobs the object along z in a sine wave around the height it had at Start.
 */
using UnityEngine;

public class GroundScroller : MonoBehaviour
{
    private float groundOffset;
    public float offsetDirection;
    public float basicGroundHeight;
    public float groundScrollingAmplitude;
    public float groundScrollingSpeed = .1f;
    public float groundLifeTime = 5f;

    void Start()
    {
        basicGroundHeight = transform.position.z;
    }

    void Update()
    {
        // The speed is treated as degrees per second and converted to radians. At 0.1 a full cycle
        // takes 3600 seconds.
        groundOffset = Mathf.Sin (groundScrollingSpeed *Time.time*3.1415f/180) * groundScrollingAmplitude;
        gameObject.transform.position = new Vector3 (transform.position.x, transform.position.y, basicGroundHeight + groundOffset);     
    }
}
