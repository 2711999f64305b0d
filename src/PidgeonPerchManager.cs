/*
 * Gathers perches, both from each perch's own Awake and from direct children tagged Perch in
 * Start, and finds a free one for a pigeon.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PidgeonPerchManager : MonoBehaviour
{
    public GameObject pidgeonPrefab;
    public GameObject perchPrefab;
    public List<GameObject> perches;

    // Start is called before the first frame update
    void Start()
    {

        foreach (Transform child in this.transform)
        {
            if (child.gameObject.tag == "Perch")
            {
                perches.Add(child.gameObject);
            }

        }

    }



    public GameObject getClosestOpenPerch(GameObject pidgeon)
    {
        // The nearest free perch wins. With perches 3 and 5 units away and the nearer one taken,
        // the 5-unit perch is returned; the result is null if none is free.
        foreach (GameObject perch in perches.OrderBy(perch => Vector3.Distance(pidgeon.transform.position, perch.transform.position)).ToList())
        {
            if (!perch.GetComponent<PidgeonPerch>().isOccupied && perch.GetComponent<PidgeonPerch>().isInView(pidgeon))
            {
                return perch;
            }
        }
        return null;
    }




}
