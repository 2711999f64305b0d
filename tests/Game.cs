using System.Collections.Generic;
using DataStructures;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// the stand-in holds one scene at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
    /// Loads one of the example's scenes afresh and runs its first frame; the engine's statics are put back first.
    public static void Load(string scene)
    {
        Scenes.Register();
        Time.timeScale = 1;
        AudioListener.pause = false;
        // Axes are static and would otherwise carry over from the test before.
        foreach (string axis in new[] { "Horizontal", "Vertical", "Yaw", "Jump", "ArrowUp", "ArrowRight" })
        {
            Input.SetAxis(axis, 0);
        }
        // Awake adds each waypoint to these statics, so without this reset a new scene would add
        // to the old scene's nodes.
        Waypoint.Roads = new WeightedGraph<Waypoint, (Matrix bezierProduct, float length, List<Vector3> controlPoints)>();
        Waypoint.startLocations.Clear();
        SceneManager.LoadScene(scene);
        // The first frame runs, so scripts have set up before a test reads them.
        Engine.Step();
    }

    public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    /// Changes the paper's form by the arrow axes, as a player does.
    public static GameObject Form(string axis, float value)
    {
        Input.SetAxis(axis, value);
        Engine.Step();
        // The axis goes back to 0 after one frame, so the form changes only once, as a single
        // press would.
        Input.SetAxis(axis, 0);
        PaperStateManager paper = Get<PaperStateManager>("Player");
        return paper.states[paper.currentStateID];
    }

    public static void Near(Vector3 expected, Vector3 actual) =>
        Assert.True(Comparison.Equals(expected, actual), $"expected {expected}, got {actual}");
}
