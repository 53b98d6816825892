/*
 * Reacts to any collider entering this 2D trigger: an enemy-tagged one takes damage and is slowed,
 * then the damage text is shown through the turret at the mine's position and the mine destroys
 * itself.
 */
using UnityEngine;

public class Mine : MonoBehaviour
{

    public float mineRealDamage = 10f;
    public float mineSlow = 1f;
    public int explosionIndex;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {    
    }

    private void OnTriggerEnter2D (Collider2D other)
    {
        if (other.tag == "Enemy")
        {
            other.GetComponent<Warrior>().TakeDamage(mineRealDamage, explosionIndex);

            // Speed is divided, so a mineSlow of 2 halves it and the default of 1 leaves it
            // unchanged.
            other.GetComponent<Warrior>().movementSpeed = other.GetComponent<Warrior>().movementSpeed / mineSlow;
        }
        GameObject myTurret = GameObject.FindWithTag("Turret");
        myTurret.GetComponent<PlayersTurret>().PrintDamageText(mineRealDamage, gameObject);
        Destroy(gameObject);
    }
}
