/*
 * Gives the car the first shared Waypoint start location and removes it so later cars get other
 * ones, then calls Begin.
 */
using UnityEngine;

[RequireComponent(typeof(CarControllerNonphysics))]
public class Goalcar : MonoBehaviour
{
    void Start()
    {
        CarControllerNonphysics carController = GetComponent<CarControllerNonphysics>();
        carController.initStart = Waypoint.startLocations[0];
        Waypoint.startLocations.RemoveAt(0);
        carController.Begin();
    }
}
