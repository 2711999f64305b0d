using UnityEngine;

public class BallController : MonoBehaviour
{
    private Rigidbody rb;
    /* How hard the ball is pushed along the input */
    public float speed = 10f;

    void Start()
    {
        rb = gameObject.GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        //pushes the ball along the camera-relative input while it is held
        if (Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0)
        {
            rb.AddForce(GameControl.instance.lastInput * speed);
        }
    }
}
