using UnityEngine;

public class TextFloatingManager : MonoBehaviour
{

    private float positionOffset;

    public float floatingSpeed = 0.1f;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

        // Moves floatingSpeed units per second, independent of frame rate. It stops while
        // timeScale is 0.
        positionOffset = Time.deltaTime * floatingSpeed;


        transform.position = new Vector3(transform.position.x, transform.position.y + positionOffset, transform.position.z);





    }
}
