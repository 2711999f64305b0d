/*
 * A single GameControl survives scene loads. Each physics step, it turns the movement stick into a
 * flat direction relative to the camera and stores it in lastInput, which PlaneController reads
 * when it is enabled.
 */
using UnityEngine;

public class GameControl : MonoBehaviour
{
    public Vector3 lastInput;
    private Transform cameraPosition;
    public static GameControl instance;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        } else
        {
            Destroy(gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        cameraPosition = Camera.main.transform;
        
    }

    //kept across scenes, so it follows the camera of each scene loaded
    void OnLevelWasLoaded(int level)
    {
        cameraPosition = Camera.main.transform;
    }

    void FixedUpdate()
    {
        float x = Input.GetAxis("Horizontal");
        float y = Input.GetAxis("Vertical");
        // Inside the 0.05 dead zone, lastInput keeps its old value, so it holds the last real
        // direction.
        if(y < -0.05f || y > 0.05f || x < -0.05f || x > 0.05f)
        {
            Vector3 forward = cameraPosition.TransformDirection(new Vector3(x, 0, y));
            forward.Set(forward.x, 0, forward.z);
            // Zeroing y removes camera pitch, then the stick length scales the result, so x=0.6,
            // y=0.8 gives a vector of length 1.
            lastInput = forward.normalized * (new Vector3(x, 0, y).magnitude);
        }
        
    }
}
