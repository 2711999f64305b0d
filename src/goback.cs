/*
 * canvasOn switches from the instructions canvas group back to the main menu, reversing
 * makecanvasinactive.canvasOn.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class goback : MonoBehaviour {

    public CanvasGroup mainMenu;
    public CanvasGroup instructions;
    private GameObject startM, instruct;
    public GameObject button;


    void Start()
    {
        startM = GameObject.Find("MainCanvas");
        instruct = GameObject.Find("InstructCanvas");
    }
    // Update is called once per frame
    void Update()
    {
    }

    bool main = true;
    public void canvasOn()
    {
        // Setting alpha to 0 alone would leave the hidden group catching clicks, so interaction
        // and raycast blocking are turned off too.
        instructions.interactable = false;
        instructions.blocksRaycasts = false;
        instructions.alpha = 0;
        mainMenu.interactable = true;
        mainMenu.blocksRaycasts = true;
        mainMenu.alpha = 1;
        main = true;
        // Gives menu navigation a selected starting button.
        EventSystem.current.SetSelectedGameObject(button);
    }
}
