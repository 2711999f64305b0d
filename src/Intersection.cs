/*
 * Lets cars pass one at a time. Register queues a car and gives the go-ahead flag only to the
 * queue head. When a Car leaves the trigger, the head is dequeued and the flag passes to the next
 * car.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class Intersection : MonoBehaviour, ISpeedReporter
{
    protected Queue<CarControllerNonphysics> queue;
    public float Speed { get { return 0; } }
    public float MaxSpeed { get { return 0; } }

    private void Awake()
    {
        queue = new Queue<CarControllerNonphysics>();
    }

    internal void Register(CarControllerNonphysics carController)
    {
        //Activate the car's intersection flag so its driving actor will
        //be able to successfully asynchronously invoke TryDriveThroughIntersection
        if (queue.Count == 0)
        {
            carController.intersectionFlag = true;
        }
        queue.Enqueue(carController);
        carController.enqueuedFlag = true;
    }

    private void OnTriggerExit(Collider collider)
    {
        if (collider.CompareTag("Car"))
        {
            collider.GetComponent<CarControllerNonphysics>().intersectionFlag = false;
            if (queue.Count > 0)
            {
                // The queue head is removed on any Car exit, so the queue stays in step only while
                // cars leave in the order they registered.
                queue.Dequeue().enqueuedFlag = false;

                if (queue.Count > 0)
                {
                    queue.Peek().intersectionFlag = true;
                }
            }
        }
    }
}
