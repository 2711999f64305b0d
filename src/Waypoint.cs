using System.Collections.Generic;
using UnityEngine;
using DataStructures;

public class Waypoint : MonoBehaviour
{
    //the road graph: each pair is the Bezier road from one waypoint to the next
    public static WeightedGraph<Waypoint, (Matrix bezierProduct, float length, List<Vector3> controlPoints)> Roads =
        new WeightedGraph<Waypoint, (Matrix bezierProduct, float length, List<Vector3> controlPoints)>();
    //where the goal cars start, first come first taken
    public static List<Waypoint> startLocations = new List<Waypoint>();

    //the waypoints that the road goes on to
    public List<Waypoint> next;
    public bool isStartLocation;

    void Awake()
    {
        if (isStartLocation)
        {
            startLocations.Add(this);
        }

        foreach (Waypoint to in next)
        {
            //the inner control points lie along each waypoint's facing
            Vector3 from = transform.position, end = to.transform.position;
            // A third of the gap spaces the inner points evenly on a straight road. Waypoints 10
            // apart, both facing along the road, get inner points at 3.33 and 6.67.
            float reach = Vector3.Distance(from, end) / 3;
            List<Vector3> controlPoints = new List<Vector3> { from, from + transform.forward * reach, end - to.transform.forward * reach, end };
            Matrix bezierProduct = Matrix.BezierProduct(controlPoints[0], controlPoints[1], controlPoints[2], controlPoints[3]);
            float length = Matrix.PathLength(bezierProduct);
            // The length goes in twice: as the edge weight that A* adds up, and inside the data
            // the car drives along.
            Roads.Pair(this, to, length, (bezierProduct, length, controlPoints));
        }
    }
}
