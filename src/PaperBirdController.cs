using UnityEngine;

public class PaperBirdController : MonoBehaviour
{
    private Rigidbody rb;

    /* flapHeight:
        How much the bird will gain lift/height in a flap

        flapCooldown:
        Length of time between animations, alters angle of gravity on the bird

        flapCooldownDuration:
        The original/current value of flapCooldown. Used for reset flapCooldown
        timer
     */
    public float flapHeight;
    private float flapCooldown;
    public float flapCooldownDuration;

    private Animator anim;
    public AudioSource noise;
    public AudioClip flapSound;

    void Start()
    {
        rb = gameObject.GetComponent<Rigidbody>();
        flapCooldown = 0;
        anim = GetComponentInChildren<Animator>();
    }

    void FixedUpdate()
    {
        // Needs Jump held, the cooldown at exactly 0, and more stamina than one flap costs.
        // Holding Jump flaps again each time the cooldown ends.
        if (Input.GetAxisRaw("Jump") > 0 && flapCooldown == 0 && GameObject.Find("HealthManager").GetComponent<HealthManager>().hasStamina())
        {
            // Velocity is cleared first so every flap gives the same lift, however fast the bird
            // was falling.
            rb.velocity = new Vector3(0, 0, 0);
            flapCooldown = flapCooldownDuration;
            rb.AddForce(new Vector3(0, flapHeight, 0));
            rb.angularVelocity = new Vector3(0, 0, 0);

            //Spend stamina on a flap
            GameObject.Find("HealthManager").GetComponent<HealthManager>().depleteStamina();

            noise.PlayOneShot(flapSound, 0.54f);
            anim.SetTrigger("Flap");
        }
        if (flapCooldown > 0)
        {
            // The lerp factor goes from 0 to 1 as the cooldown runs out, turning the bird upright
            // around its current heading.
            gameObject.transform.rotation = Quaternion.Lerp(gameObject.transform.rotation, Quaternion.LookRotation(gameObject.transform.forward, Vector3.up), 1 - (flapCooldown / flapCooldownDuration));
            // Falls 0.1 per physics step, so a duration of 1 lasts about 10 steps. The clamp below
            // lands it on exactly 0, which the flap check needs.
            flapCooldown -= 0.1f;
        }
        if (flapCooldown < 0)
        {
            flapCooldown = 0;
        }
        
        //rotates the bird around the Y and Z axes according to input
        rb.AddTorque(0, Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));

    }
}
