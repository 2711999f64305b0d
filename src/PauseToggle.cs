using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/*
 Script used to:
 toggle menus / game pause
 */

/// <summary>
/// Interaction to do with the pause menu canvas group in-game.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class PauseToggle : MonoBehaviour
{
    private CanvasGroup canvasGroup;
    public GameObject button;

    /* Awake is run on initialization of the scene only once.
     * If the canvas group for the pause menu is present,
     * it is set. */
    private void Awake()
    {
        if (GetComponent<CanvasGroup>().enabled)
        {
            canvasGroup = GetComponent<CanvasGroup>();
        } else {
            Debug.LogError("Cannot find Canvas Group");
        }
    }


    /* Update is run once per frame */
    private void Update()
    {
        if (Input.GetButtonDown("Fire3"))
        {
            // Selection is set on every toggle so keyboard or controller navigation has a focused
            // button.
            EventSystem.current.SetSelectedGameObject(button);
            // interactable serves as the paused flag. Time and audio are paused and resumed
            // together, and resuming always restores timeScale 1.
            if (canvasGroup.interactable)
            {
                canvasGroup.interactable = false;
                canvasGroup.blocksRaycasts = false;
                canvasGroup.alpha = 0;
                Time.timeScale = 1;
                AudioListener.pause = false;
            } else {
                canvasGroup.interactable = true;
                canvasGroup.blocksRaycasts = true;
                canvasGroup.alpha = 1;
                // Stamina regen and plane sound both check for timeScale 1, so they stop while
                // paused.
                Time.timeScale = 0;
                AudioListener.pause = true;
            }
        }
    }
}
