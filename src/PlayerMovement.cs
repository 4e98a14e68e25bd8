using UnityEngine;

/// <summary>
/// Force-based movement: speed builds while input is held, scaled by velocity.
/// </summary>
public class PlayerMovement : MonoBehaviour
{

    [SerializeField]
    private float velocity = 5;

    private Rigidbody rigidbody;

    // Start is called before the first frame update
    void Start()
    {
        rigidbody = GetComponent<Rigidbody>();
    }

    // FixedUpdate is called once per physics step
    void FixedUpdate()
    {
        float x = Input.GetAxis("Horizontal");
        float z = Input.GetAxis("Vertical");
        Vector3 direction = new Vector3(x, 0, z);
        // Applied once per physics step, so the push does not depend on frame rate.
        rigidbody.AddForce(direction * velocity);
    }
}
