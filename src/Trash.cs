/*
 * Gives each trash piece a random weight that sets its colour, launch force, slowdown and bounce.
 * It follows a holder's position while held and slides along throwDirect while thrown. Other code
 * sets the public flags, player and direction. FixedUpdate drives the movement, ThrowTrashMovement
 * ends the throw when the force runs out, and border triggers reflect the piece.
 */
using UnityEngine;

public class Trash : MonoBehaviour
{
    public bool canBePickedUp;
    public bool beingHeld;
    public bool beingThrown;
    public GameObject player;

    Rigidbody2D rb;

    public Vector3 throwDirect;
    private float throwForce;
    private float INITIAL_THROW_FORCE;

    //For borders of the game
    private float bounce;
    private float friction;

    public enum trashWeight { light, medium, heavy};
    public trashWeight weight;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        player = null;

        canBePickedUp = true;
        beingHeld = false;
        beingThrown = false;
        throwForce = INITIAL_THROW_FORCE;
        bounce = 0.35f;

        // Integer Random.Range excludes its upper bound, so the values 0, 1 and 2 map onto the
        // three weights.
        weight = (trashWeight)Random.Range(0, 3);
        switch (weight)
        {
            case trashWeight.light:
                GetComponent<SpriteRenderer>().color = Color.green;
                INITIAL_THROW_FORCE = 30f;
                friction = 0.12f;
                bounce = 0.25f;
                break;
            case trashWeight.medium:
                GetComponent<SpriteRenderer>().color = Color.blue;
                INITIAL_THROW_FORCE = 20f;
                friction = 0.12f;
                bounce = 0.25f;
                break;
            // Heavy keeps the 0.35 bounce set above, while light and medium override it to 0.25.
            case trashWeight.heavy:
                GetComponent<SpriteRenderer>().color = Color.red;
                INITIAL_THROW_FORCE = 25f;
                friction = 0.30f;
                break;
        }
    }

    void FixedUpdate()
    {
        if (beingThrown)
        {
            ThrowTrashMovement();
        }
        else
        {
            // Reset every step while not thrown, so a throw starts at the weight's full force.
            throwForce = INITIAL_THROW_FORCE;
        }
    }

    void Update()
    {
        if (beingHeld && player != null)
        {
            rb.transform.position = player.GetComponent<Rigidbody2D>().transform.position;
        }
    }

    public void ThrowTrashMovement()
    {
        rb.transform.position += throwDirect * throwForce * Time.deltaTime;
        // Force drops by friction each physics step: light goes from 30 to 0 in 250 steps, and
        // heavy goes from 25 to 0 in about 84.
        throwForce -= friction;

        if (throwForce <= 0f)
        {
            throwForce = 0f;
            beingThrown = false;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Border")
        {
            throwDirect.y *= -1;
            throwForce *= bounce;
        }

        if (collision.tag == "Side Border")
        {
            throwDirect.x *= -1;
            throwForce *= bounce;
        }
    }
}
