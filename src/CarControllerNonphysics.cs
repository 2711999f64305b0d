using System.Collections.Generic;
using UnityEngine;
using DataStructures;

public class CarControllerNonphysics : MonoBehaviour
{
    public Waypoint initStart;
    public float speed = 10f;
    //set by an Intersection: the car may drive through it / the car is in its queue
    public bool intersectionFlag;
    public bool enqueuedFlag;

    //each entry holds a waypoint and the road that leaves it; the last one has no road
    private LinkedList<(Waypoint, (Matrix bezierProduct, float length, List<Vector3> controlPoints))> route;
    private Waypoint at;
    private float t;

    public void Begin()
    {
        at = initStart;
        transform.SetPositionAndRotation(at.transform.position, at.transform.rotation);
        PickRoute();
    }

    //drives to a destination picked among the graph's waypoints
    void PickRoute()
    {
        // A copy, so that dropping the current waypoint from the choices leaves the graph alone.
        // The destination is never where the car already is.
        List<Waypoint> waypoints = new List<Waypoint>(Waypoint.Roads);
        waypoints.Remove(at);
        // A null route means no path was found, and Update then picks again on the next frame.
        route = Waypoint.Roads.AStarPath(at, waypoints[Random.Range(0, waypoints.Count)],
            (a, b) => Vector3.Distance(a.transform.position, b.transform.position));
        t = 0;
    }

    void Update()
    {
        //waits at an intersection until it is its turn
        if (enqueuedFlag && !intersectionFlag)
        {
            return;
        }
        if (route == null)
        {
            PickRoute();
            return;
        }

        (Matrix bezierProduct, float length, List<Vector3> controlPoints) road = route.First.Value.Item2;
        // t grows by distance over road length, so speed is in units per second on every road. For
        // example, speed 10, a 0.02 s frame and a road 20 long add 0.01.
        t = Mathf.Min(t + speed * Time.deltaTime / road.length, 1);
        transform.SetPositionAndRotation((Vector3)(road.bezierProduct * Matrix.Bezier(t)),
            Quaternion.LookRotation(Matrix.BezierTangent(road.controlPoints, t)));

        // The Min above lands t on exactly 1 at the end of a road, so this exact comparison holds.
        if (t == 1)
        {
            route.RemoveFirst();
            at = route.First.Value.Item1;
            t = 0;
            // With one entry left the car is at its destination, which has no road. A new route is
            // picked from here before the next frame reads Item2.
            if (route.Count == 1)
            {
                PickRoute();
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        Intersection intersection = other.GetComponent<Intersection>();
        if (intersection != null)
        {
            intersection.Register(this);
        }
    }
}
