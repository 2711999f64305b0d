using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The score lives on mainPlayer's PickUpScript, so every player form that carries this script adds
/// to one shared count.
/// </summary>
public class PickUpScript : MonoBehaviour
{
    //pick up count for point collection
    public int count;
    //used to call points from flying
    public Text countText;
    //used to access other player objects in the world
    public GameObject mainPlayer;
    private GameObject HealthManager;
    private GameObject scoreManager;
    //sound played when something is picked up
    public AudioClip pickupAudio;
    public AudioSource playerAudio;

    // Start is called before the first frame update
    void Start()
    {
        this.HealthManager = GameObject.Find("HealthManager");
        scoreManager = GameObject.Find("score manager");
        count = 0;
        SetCountText();
    }

    // Update is called once per frame
    void Update()
    {
        SetCountText();
    }

    public void AddPoint()
    {
        count++;
    }

    /* Function for what happens when the player collides with 
    points and health pickups*/
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("PickUp"))
        {
            // Deactivated first so the same pickup cannot trigger again.
            other.gameObject.SetActive(false);
            playerAudio.PlayOneShot(pickupAudio, 0.5f);
            mainPlayer.GetComponent<PickUpScript>().AddPoint();
            mainPlayer.GetComponent<PickUpScript>().SetCountText();
        }
        if (other.gameObject.CompareTag("HealthPickUp"))
        {
            other.gameObject.SetActive(false);
            playerAudio.PlayOneShot(pickupAudio, 0.5f);
            // Restores 1 health, clamped to maxHealth by AddHealth.
            this.HealthManager.GetComponent<HealthManager>().AddHealth(1);

        }
    }

    //need this so points are displayed to player and a max of 50 points is shown (there is only 50 points in the scene)
    private void SetCountText()
    {
        // Reads the count from the object named Player, which must be the same object as
        // mainPlayer for pickups to show up.
        countText.text = "Score: " + GameObject.Find("Player").GetComponent<PickUpScript>().count.ToString() + "/50";

    }
}
