/*
 * Switches the menu to the instructions. Start hides the instructions group and selects button1,
 * and canvasOn shows the instructions while hiding the main menu.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class makecanvasinactive : MonoBehaviour {

    public CanvasGroup mainMenu;
    public CanvasGroup instructions;
    private GameObject startM, instruct;
    public GameObject button1;
    public GameObject button2;

    void Start()
    {
        // The instructions start hidden and ignore clicks until canvasOn is called.
        instructions.interactable = false;
        instructions.blocksRaycasts = false;
        instructions.alpha = 0;
        startM = GameObject.Find("MainCanvas");
        instruct = GameObject.Find("InstructCanvas");
        EventSystem.current.SetSelectedGameObject(button1);
    }
    // Update is called once per frame
    void Update()
    {
    }

    bool main = true;
    public void canvasOn()
    {
        instructions.interactable = true;
        instructions.blocksRaycasts = true;
        instructions.alpha = 1;
        mainMenu.interactable = false;
        mainMenu.blocksRaycasts = false;
        mainMenu.alpha = 0;
        // Unlike goback.canvasOn, this method selects no button.
        main = false;
    }
}
