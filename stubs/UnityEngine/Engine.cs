// A stand-in for the Unity engine: the frame loop, time, input, the application and its console.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// The host's call: runs frames as the engine's player loop does.
    public static class Engine
    {
        public static void Step(int frames = 1)
        {
            for (int frame = 0; frame < frames; frame++)
            {
                Send(null);
                if (Time.timeScale > 0)
                {
                    Send("FixedUpdate");
                    Physics.Step();
                }
                Send("Update");
                Send("LateUpdate");
                Input.EndFrame();
                Time.frameCount++;
            }
        }

        /// Sends the message to every live script, Start first where it is due.
        static void Send(string message)
        {
            foreach (MonoBehaviour script in GameObject.all.SelectMany(g => g.Scripts()).ToList())
            {
                if (script.live && !script.started)
                {
                    script.started = true;
                    script.Call("Start");
                }
                if (script.live && message != null)
                {
                    script.Call(message);
                }
            }
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static int frameCount;
        public static float deltaTime => 0.02f * timeScale;
    }

    /// A stand-in for the input device: the host holds axes and presses buttons.
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> pressed = new HashSet<string>();

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);
        public static bool GetButtonDown(string buttonName) => pressed.Contains(buttonName);

        /// Holds the axis at the value until it is changed.
        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        /// Down for the next frame only.
        public static void PressButton(string buttonName)
        {
            pressed.Add(buttonName);
        }

        internal static void EndFrame()
        {
            pressed.Clear();
        }
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit()
        {
            quitting?.Invoke();
        }
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }
}
