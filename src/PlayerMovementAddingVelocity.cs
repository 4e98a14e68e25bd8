/*
 * Moves a player by setting its rigidbody velocity from two configurable input axes. Speed starts
 * at the GameOptions maximum and switches between maximum and minimum while inside trigger zones
 * tagged MaxSpeed or MinimumSpeed. Input is read in Update and applied in FixedUpdate.
 */
using UnityEngine;

public class PlayerMovementAddingVelocity : MonoBehaviour
{

    
    [SerializeField]
    private GameOptions GameOptions;
    
    [SerializeField]
    private string Horizontal;
    
    [SerializeField]
    private string Vertical;
    
    private float speed;
    private Vector3 direction;
    private Rigidbody rigidbody;

    // Start is called before the first frame update
    void Start()
    {
        rigidbody = GetComponent<Rigidbody>();
        speed = GameOptions.PlayerMaxSpeed;
    }

    private void OnTriggerStay(Collider other)
    {
        // The chosen speed stays after leaving a zone, until another zone changes it.
        if (other.tag == "MaxSpeed")
        {
            speed = GameOptions.PlayerMaxSpeed;
        }
        else if (other.tag == "MinimumSpeed")
        {
            speed = GameOptions.PlayerMinimumSpeed;
        }
    }

    // Update is called once per frame
    void Update()
    {
        float x = Input.GetAxis(Horizontal) * speed;
        float z = Input.GetAxis(Vertical) * speed;
        direction = new Vector3(x, 0, z);
    }

    private void FixedUpdate()
    {
        if (direction != Vector3.zero)
        {
            // Turns 15% of the way toward the movement direction each physics step; skipped when
            // idle, since there is no direction to face.
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), .15f);
        }
        // Keeps the current vertical velocity so gravity and falling still apply.
        direction.y = rigidbody.velocity.y;
        rigidbody.velocity = direction;
    }
}
