/*
 * Gives each instance the next number from a shared static counter, which OnLevelWasLoaded sets
 * back to zero.
 */
using UnityEngine;

public class IntersectionID : MonoBehaviour
{
    public static int idCounter = 0;
    public int ID { get; private set; }

    private void OnLevelWasLoaded(int level)
    {
        idCounter = 0;
    }

    void Awake()
    {
        ID = idCounter++;
    }
}
