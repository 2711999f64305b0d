using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Switches the player between four forms kept in states. The list must hold four entries, indexed
/// by currentStateID.
/// </summary>
public class PaperStateManager : MonoBehaviour
{
    public int currentStateID;
    public List<GameObject> states;
    
    public Camera cam;

    /* Hey, the function to get animation data was moved here from the camera controller */
    public Animator anim;
    // Start is called before the first frame update
    void Start()
    {
        // The tutorial begins as the ball (2) and other scenes as 0, matching what tutorialReset
        // restores.
        if (SceneManager.GetActiveScene().name == "Tutorial") {
            currentStateID = 2;
        } else {
            currentStateID = 0;
        }
        
        anim = this.GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // Up selects 3, down 2, left 1, right 0, with a 0.1 dead zone. Checks run in that order,
        // so ArrowUp wins when both axes are pressed.
        if (Input.GetAxis("ArrowUp")>0.1)
        {
            if (currentStateID != 3)
            {


                // Must run before currentStateID changes, because it reads the outgoing form
                // through currentStateID.
                getCurrentStateTransform(3);
                currentStateID = 3;


                states[0].SetActive(false);
                states[1].SetActive(false);
                states[2].SetActive(false);
                states[3].SetActive(true);
                ChangeCameraFocus(states[3]);


            }

        }
        else if (Input.GetAxis("ArrowUp") < -0.1)
        {
            if (currentStateID != 2)
            {


                getCurrentStateTransform(2);
                currentStateID = 2;


                states[0].SetActive(false);
                states[1].SetActive(false);
                states[2].SetActive(true);
                states[3].SetActive(false);
                ChangeCameraFocus(states[2]);


            }

        }
        else if (Input.GetAxis("ArrowRight") < -0.1)
        {
            if (currentStateID != 1)
            {


                getCurrentStateTransform(1);
                currentStateID = 1;


                states[0].SetActive(false);
                states[1].SetActive(true);
                states[2].SetActive(false);
                states[3].SetActive(false);
                ChangeCameraFocus(states[1]);


            }

        }
        else if (Input.GetAxis("ArrowRight") > 0.1 && currentStateID != 0)
        {
            getCurrentStateTransform(0);
            currentStateID = 0;


            states[0].SetActive(true);
            states[1].SetActive(false);
            states[2].SetActive(false);
            states[3].SetActive(false);
            ChangeCameraFocus(states[0]);


        }

        /* Hey, the function to get animation data was moved here from the camera controller */
        anim.SetInteger("PaperStateID", currentStateID);

        // Prevents glitch when root motion is being used
        // Will prevent the player position from all being thrown back to zero
        states[0].transform.position = states[currentStateID].transform.position;
        states[1].transform.position = states[currentStateID].transform.position;
        states[2].transform.position = states[currentStateID].transform.position;
        states[3].transform.position = states[currentStateID].transform.position;

        states[0].transform.rotation = states[currentStateID].transform.rotation;
        states[1].transform.rotation = states[currentStateID].transform.rotation;
        states[2].transform.rotation = states[currentStateID].transform.rotation;
        states[3].transform.rotation = states[currentStateID].transform.rotation;
        
    }



    void ChangeCameraFocus(GameObject obj)
    {
        /* Setting the player to obj affects the way the camera offset is first calculated and therefore
        how players look at it */

        cam.GetComponent<CameraController>().player = obj;
    }
        


    /*Function to get the position / rotation properties of PaperSheet and ie converting between states*/
    void getCurrentStateTransform(int nextStateID)
    {
        //save the rotation and velocities
        Quaternion rot = states[nextStateID].transform.rotation;
        // Position, rotation and velocity are taken from the outgoing form and copied onto the
        // incoming one.
        Vector3 velo = states[currentStateID].GetComponent<Rigidbody>().velocity;
        Debug.Log(velo);

        states[nextStateID].transform.SetPositionAndRotation(states[currentStateID].transform.position, states[currentStateID].transform.rotation);
        states[nextStateID].transform.rotation.Set(0, 0, rot.z, rot.w);

        // The plane ignores the copied rotation and is aimed from the camera's rotation turned 90°
        // about Y.
        if (nextStateID == 1)
        {
            Debug.Log("setting plane to look to cam");
            Quaternion tempcamrot = cam.transform.rotation;
            tempcamrot = tempcamrot * Quaternion.Euler(Vector3.up * 90);
            states[nextStateID].transform.rotation = tempcamrot;

        }

        // Only a nonzero velocity is carried over. Angular velocity is always cleared.
        if (velo.magnitude != 0)
        {
            states[nextStateID].GetComponent<Rigidbody>().velocity = velo;
        }

        states[nextStateID].GetComponent<Rigidbody>().angularVelocity = Vector3.zero;

    }

}
