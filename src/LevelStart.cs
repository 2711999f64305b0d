/*
 * Menu handlers that restart or change scenes and reset the tutorial. StartLevel and StartGame
 * replace the static Waypoint.Roads graph with an empty one before loading, so roads from the old
 * scene are not kept. tutorialReset puts the player back as the ball at a fixed point, restores
 * health and unpauses.
 */
using System.Collections.Generic;
using UnityEngine;
using DataStructures;
using System;
using UnityEngine.SceneManagement;

public class LevelStart : MonoBehaviour
{
    GameObject pause;
    PaperStateManager paperStateManager;
    BallController ballController;

    void Start() {
        GameObject player = GameObject.FindWithTag("Player");
        pause = GameObject.Find("Pause Menu Canvas (1)");
        paperStateManager = player.GetComponent<PaperStateManager>();
        // The ball controller is taken from the player's first child, so the hierarchy order
        // matters.
        ballController = player.transform.GetChild(0).GetComponent<BallController>();
    }

    public void StartLevel() {
        Waypoint.Roads =
            new WeightedGraph<Waypoint, (Matrix bezierProduct, float length, List<Vector3> controlPoints)>();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name, LoadSceneMode.Single);
        pause.SetActive(true);
        // Undoes the death screen, which sets timeScale to 0 and hides the pause menu.
        Time.timeScale = 1;
    }

    public void StartGame() {
        Waypoint.Roads = 
            new WeightedGraph<Waypoint, (Matrix bezierProduct, float length, List<Vector3> controlPoints)>();
        SceneManager.LoadScene("MainScene");
    }

    public void tutorial() {
        SceneManager.LoadScene("Tutorial");
    }

    public void tutorialReset() {
        //reset the player
        GameObject player = GameObject.Find("Player");
        int id = player.GetComponent<PaperStateManager>().currentStateID;
        // State IDs 0 to 3 map to the sheet, plane, ball and bird; the matching form is the one
        // hidden below.
        if (id == 0) {
            player = GameObject.Find("PaperSheet");
        } else if (id == 1) {
            player = GameObject.Find("PaperPlane");
        } else if (id == 2) {
            player = GameObject.Find("PaperBall");
        } else if (id == 3) {
            player = GameObject.Find("PaperBird");
        }
        //default paper ball
        paperStateManager.currentStateID = 2;
        ballController.enabled = true;
        // If the current form was already the ball, it is deactivated and then at once
        // reactivated.
        player.SetActive(false);
        player = ballController.gameObject;
        player.SetActive(true);
        player.transform.SetPositionAndRotation(new Vector3(-32.52992f, 79.83f, 60.5272f), new Quaternion(0f, 0f, 0f, 0f));

        //Reset Health
        GameObject hManager = GameObject.Find("HealthManager");
        // AddHealth clamps health to maxHealth, sets maxStamina to match and re-arms the death
        // check.
        hManager.GetComponent <HealthManager>().AddHealth(10);
        hManager.GetComponent<HealthManager>().playerStamina = 10;

        //Unpause the game
        GameObject canvasObject = GameObject.Find("Death Canvas (1)");
        canvasObject.GetComponent<CanvasGroup>().interactable = false;
        canvasObject.GetComponent<CanvasGroup>().blocksRaycasts = false;
        canvasObject.GetComponent<CanvasGroup>().alpha = 0;
        Time.timeScale = 1;
        pause.SetActive(true);
    }
}
