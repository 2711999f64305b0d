using UnityEngine;

/// <summary>
/// Plane movement controller, inspired by a plane controller tutorial.
/// </summary>
public class PlanePhysicsTest : MonoBehaviour
{
    /* All of the force calculations are influenced by a plane controller tutorial */
    public TrailRenderer tr;
    public Transform cameraPosition;
    public Transform previous;

    private Rigidbody rb;
    /* Toggles the rotation animation based on value */
    public Animator planeRotate; //something that + on roll


    /* The speed at which the paper plane can rotate */
    public float speedOfRotationTransition = 5f; 
    /* The maximum angle the paper plane can change to */
    public float maxRollAngle = 15f;
    public float maxPitchAngle = 15f;
    /* Thrust currently unused but used in original source code */
    public float thrust = 10f;

    public Vector3 inverseDirection;
    /* The velocity of the plane */
    public float velo = 10;
    /* velo can not exceed maxVelo */
    public float maxVelo = 1f;
    /* When the camera tilts down, affects the velocity */
    public float tiltDownSpeedGain = 0.01f;
    /* When the camera tilts up, affects the velocity */
    public float tiltUpSpeedLoss = 0.005f;
    [SerializeField]
    private float startingVelocity;

    /* Called once when the object is loaded, before Start();
    running Awake() with a game object disabled will still call it */
    private void Awake()
    {
        tr = GetComponentInChildren<TrailRenderer>();
        rb = GetComponent<Rigidbody>();
        // Captured once so OnEnable can restore the starting speed each time the plane is entered.
        startingVelocity = velo;
        cameraPosition = GameObject.Find("Main Camera").transform;
    }

    /* Called right before its first frame update
    Functions differently when the game object is disabled, only
    running once the object is shown */
    private void OnEnable()
    {
        // The plane always restarts at its starting speed with no spin.
        velo = startingVelocity;
        rb.angularVelocity = Vector3.zero;
    }

    /* Update is called after each frame if the MonoBehaviour is enabled. The physics engine 
    executes every fixed frame, as opposed to frame rate */
    void FixedUpdate()
    {

        //stops the plane from rotating about x and y world axes; fixes some issues with plane not following input?
        gameObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;

        //The degree at which you roll is based on WS keys and rolling is based on AD keys
        float roll = Input.GetAxis("Horizontal") * maxRollAngle;
        float pitch = Input.GetAxis("Vertical") * maxPitchAngle;

        Vector3 forward = cameraPosition.TransformDirection(new Vector3(roll, 0, pitch));
        Vector3 lastInput = forward.normalized * (new Vector3(roll, 0, pitch).magnitude);


        /* Debugging: Draws out rays to see orientation of object */
        Debug.DrawRay(gameObject.transform.position, transform.right * -1 * (velo / 4), Color.red);

        //Then you take the quat of what your changing it to based on input
        Quaternion reqRot = transform.rotation * Quaternion.Euler(roll / 10, roll, pitch);

        //Stop unwanted rotations about z and x local axis - still looking for better motion feel
        if (pitch <= .1 && pitch >= -.1)
        {
            // With almost no pitch input, the x and z parts of the target rotation are halved to
            // damp unwanted tilt.
            reqRot.z = reqRot.z / 2;
            reqRot.x = reqRot.x / 2;
        }
        // Stall below 0.1: t rises smoothly from 0 at 0.1 to 1 at 0. velo 0.05 gives t 0.5, so 20
        // downward force and up to 1° of random wobble per axis.
        if (velo < 0.1)
        {
            var t = Mathf.SmoothStep(0.0f, 1.0f, 1.0f - velo / 0.1f);
            rb.AddForce(0, -40 * t, 0);
            gameObject.transform.Rotate(Random.Range(-2f, 2f) * t, 0f, Random.Range(-2f, 2f) * t);
        }



        //Slerp is an intepolation between quatonions, finally modifying the actual variable in the scene the transform
        transform.rotation = Quaternion.Slerp(transform.rotation, reqRot, Time.deltaTime * speedOfRotationTransition);

        Debug.DrawRay(gameObject.transform.position, transform.right * -1 * (velo / 4), Color.red);



        // Moves by setting the position directly, velo/4 per physics step along -right. At maxVelo
        // 1 that is 0.25 units per step.
        transform.position = transform.position + transform.right * -1 * (velo / 4);
        // Vector3.Angle returns 0 to 180. Under 90 the nose points down and speed grows by up to
        // tiltDownSpeedGain per step, with the full gain at 0. Over 90 it climbs and loses up to
        // tiltUpSpeedLoss. Exactly 90 changes nothing.
        float _2dAngle = Vector3.Angle(transform.right, Vector3.up);

        /* A check for 2d gains and loss, could have been an if / if else? */
        if (_2dAngle < 90 && _2dAngle > -90)
        {
            velo += tiltDownSpeedGain * Mathf.Abs(_2dAngle - 90) / 90;
        }
        else if (_2dAngle > 90 || _2dAngle < -90)
        {
            velo -= tiltUpSpeedLoss * Mathf.Abs(_2dAngle - 90) / 90;
        }

        // Speed is capped at maxVelo. A negative speed is halved toward 0 each step rather than
        // clamped.
        if (velo > maxVelo)
        {
            velo = maxVelo;
        }
        else if (velo < 0)
        {
            //seems to be needed for some reason or else plane gets stuck?
            velo = velo / 2;
        }    

        // Points along +right, opposite the direction of flight, scaled by 10.
        inverseDirection = transform.right * 10;
        /* trail shows according to velocity */
        tr.time = (velo / maxVelo) * 3;
    }

    public Vector3 getInverseMovement()
    {
        return inverseDirection;
    }

    public void OnCollisionStay(Collision collision)
    {
        //prevents plane from building up too much speed while crashing
        if (!collision.gameObject.CompareTag("PlayerObject") && velo > 0.05)
        {
            // Each contact step takes 0.05, but only while velo is above 0.05, so this never
            // pushes it below 0.
            velo = velo - 0.05f;
        }
    }
}
