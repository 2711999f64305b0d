/*
 * Exits the running application; Application.Quit does nothing inside the Unity editor.
 */
using UnityEngine;

public class QuitGame : MonoBehaviour
{
    public void EndGame()
    {
        Application.Quit();
    }
}
