using UnityEngine;

public class PlaneController : MonoBehaviour
{
    //Create 2 quats for the last and current rotations
    private Rigidbody rb;
    private Quaternion currRotation;
    private Vector3 lastForceApplied;
    public float speedOfRotationTransition = 5f;
    public float thrust = 10f;

    private void Awake()
    {
        rb= gameObject.GetComponent<Rigidbody>();
    }

    /// <summary>
    /// On entering plane form, the plane faces the last ground input direction that GameControl
    /// recorded.
    /// </summary>
    private void OnEnable()
    { 
        Debug.Log(GameControl.instance.lastInput.normalized);
        Quaternion last = Quaternion.LookRotation(GameControl.instance.lastInput.normalized);
        // Turned 90° about Y because the plane flies along its -right axis.
        last = last * Quaternion.Euler(0, 90f, 0);
        this.transform.rotation = currRotation = last;
        CameraController cameraController = Camera.main.GetComponent<CameraController>();
        // The camera offset is rotated by the same heading and the camera is placed right away, so
        // it doesn't swing into place.
        cameraController.offset = currRotation * cameraController.offset;
        cameraController.transform.position = cameraController.player.transform.position - cameraController.player.transform.forward + cameraController.offset;
        lastForceApplied = this.transform.right * thrust * -1;
        rb.AddForce(lastForceApplied, ForceMode.Impulse);
    }

    private void OnDisable()
    {
        // Stops all motion when leaving plane form.
        rb.velocity = Vector3.zero;
    }

    void FixedUpdate()
    {
        //Roll, pitch and yaw are taken from the horizontal, vertical and yaw axes
        float roll = Input.GetAxis("Horizontal") * speedOfRotationTransition;
        float pitch = Input.GetAxis("Vertical") * speedOfRotationTransition;
        float yaw = Input.GetAxis("Yaw") * speedOfRotationTransition;

        //Then you take the quat of what your changing it to based on roll, yaw and pitch
        Quaternion reqRot = Quaternion.Euler(roll, yaw, pitch);

        //Slerp is an intepolation between quatonions, finally modifying the actual variable in the scene the transform
        this.transform.rotation = Quaternion.Slerp(transform.rotation, transform.rotation * reqRot, Time.deltaTime * speedOfRotationTransition);

        Vector3 force = this.transform.right * thrust* -1;
        // Only the change in thrust direction is applied. Total impulse stays one thrust along the
        // current -right, and a step without turning adds nothing.
        rb.AddForce(force - lastForceApplied, ForceMode.Impulse);
        lastForceApplied = force;

    }
}
