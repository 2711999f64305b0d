/*
 * Drives the scene's cars with engine steps to check the intersection queue, route renewal and
 * intersection numbering per level.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TrafficTests
{
    /// <summary>
    /// A car is waiting when it is queued for the intersection but not yet inside it.
    /// </summary>
    static bool Waiting(CarControllerNonphysics car) => car.enqueuedFlag && !car.intersectionFlag;

    [Fact]
    public void CarsDriveTheRoadsAndTakeTurnsAtTheIntersection()
    {
        // the first car starts in the intersection; the faster second one comes up behind it
        Game.Load("MainScene");
        CarControllerNonphysics first = Game.Get<CarControllerNonphysics>("Car 1"), second = Game.Get<CarControllerNonphysics>("Car 2");
        Vector3 start = second.transform.position;
        for (int frame = 0; frame < 200 && !Waiting(second); frame++)
        {
            Engine.Step();
            // While approaching, the second car stays between 9 and 10.1 units from (60, 0, 0).
            Assert.InRange(Vector3.Distance(second.transform.position, new Vector3(60, 0, 0)), 9, 10.1f);
        }
        Assert.True(Waiting(second));
        Assert.True(first.intersectionFlag);
        Vector3 waitingAt = second.transform.position;
        Assert.NotEqual(start, waitingAt);
        // As long as the first car stays queued, the second must not move; the loop gives up after
        // 200 frames.
        for (int frame = 0; frame < 200 && first.enqueuedFlag; frame++)
        {
            Assert.Equal(waitingAt, second.transform.position);
            Engine.Step();
        }
        Assert.False(first.enqueuedFlag);
        Assert.NotEqual(waitingAt, second.transform.position);
    }

    [Fact]
    public void CarGoesOnToANewRouteAtTheEndOfOne()
    {
        // a route is at most three roads, under one loop of about 60
        Game.Load("MainScene");
        Transform car = GameObject.Find("Car 2").transform;
        float travelled = 0;
        for (int frame = 0; frame < 1000; frame++)
        {
            Vector3 before = car.position;
            Engine.Step();
            travelled += Vector3.Distance(before, car.position);
        }
        // More than 120 units in 1000 steps is over twice a single route, so the car must have
        // taken new routes.
        Assert.True(travelled > 120, $"travelled {travelled}");
    }

    [Fact]
    public void IntersectionsAreNumberedFromZeroInEachLevel()
    {
        Game.Load("MainScene");
        Assert.Equal(0, Game.Get<IntersectionID>("Intersection").ID);
        // After StartLevel, intersection IDs restart from zero.
        GameObject.Find("Death Canvas (1)").SendMessage("StartLevel");
        Assert.Equal(0, Game.Get<IntersectionID>("Intersection").ID);
    }
}
