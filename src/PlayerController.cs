using UnityEngine;

public class PlayerController : MonoBehaviour
{
    AIController Ai;

    public float forwardSpeed;

    public float lateralSpeed;

    Vector3 forward;

    Vector3 right;

    Rigidbody rb;

    // Start is called before the first frame update
    void Start()
    {
        Ai = GetComponent<AIController>();
        // The camera direction is read once at Start, so later camera turns do not change the move
        // axes.
        forward = Camera.main.transform.forward;

        // Flattened so that looking up or down does not tilt movement.
        forward.y = 0;

        forward = Vector3.Normalize(forward);

        // A 90 degree turn about the vertical axis turns forward into right.
        right = Quaternion.Euler(new Vector3(0, 90, 0)) * forward;

        rb = GetComponent<Rigidbody>();

        forwardSpeed = 3;

        lateralSpeed = 3;
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // Holding any key, not only a movement key, runs Move. With no key held, velocity is
        // zeroed.
        if (Input.anyKey)
        {
            Move();
        }
        else
        {
            rb.velocity = Vector3.zero;
        }
    }

    public void Hack()
    {
        print("ButtFace");
    }

    private void Move()
    {
        // Move relative to the camera
        // forwardSpeed scales sideways movement and lateralSpeed scales forward movement. Start
        // sets both to 3.
        Vector3 rightMovement = right * forwardSpeed * Time.deltaTime * Input.GetAxis("Horizontal");

        Vector3 forwardMovement = forward * lateralSpeed * Time.deltaTime * Input.GetAxis("Vertical");

        Vector3 heading = Vector3.Normalize(rightMovement + forwardMovement);

        if (heading.x != 0 || heading.z != 0)
        {
            transform.forward = heading;
        }

        transform.position += rightMovement;

        transform.position += forwardMovement;
    }
}
