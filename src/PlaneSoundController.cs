using UnityEngine;

public class PlaneSoundController : MonoBehaviour
{
    private PlanePhysicsTest ppt;
    private AudioSource asource;
    // Start is called before the first frame update
    void Start()
    {
        asource = GetComponent<AudioSource>();
        ppt = GetComponent<PlanePhysicsTest>();
    }

    // Update is called once per frame
    void Update()
    {
        // Pitch follows velo directly, so at velo 1 the clip plays at normal pitch. Any timeScale
        // other than 1 silences it with pitch 0.
        if (Time.timeScale == 1)
        {
            asource.pitch = ppt.velo;
            
        } else {
            asource.pitch = 0;
        }
    }
}
