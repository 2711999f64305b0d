/*
 * A perch slot for one pigeon. On Awake it registers itself with the object tagged PerchManager,
 * then tracks its occupant: spawnPidgeon creates it as a child, landPidgeon sets it, and
 * takeOffPidgeon hands it back and clears it.
 */
using UnityEngine;

public class PidgeonPerch : MonoBehaviour
{
    public bool isOccupied;
    public GameObject occupant;
    public GameObject pidgeonPrefab;

    void Awake()
    {
        GameObject perchManager = GameObject.FindWithTag("PerchManager");
        perchManager.GetComponent<PidgeonPerchManager>().perches.Add(this.gameObject);
    }

    public void spawnPidgeon()
    {
        occupant = Instantiate(pidgeonPrefab, this.gameObject.transform);
        this.isOccupied = true;

    }
    //call when pidgeon lands 
    public void landPidgeon(GameObject pidgeon)
    {
        this.isOccupied = true;
        occupant = pidgeon;
    }

    //call when pidgeon takes off 
    public GameObject takeOffPidgeon()
    {
        this.isOccupied = false;
        GameObject occ = occupant;
        occupant = null;
        return occ;
    }

    //check is pidgeon is within view of perch
    public bool isInView(GameObject pidgeon)
    {
        // Every pigeon counts as in view, so only occupancy limits which perch is chosen.
        return true;
    }
}
