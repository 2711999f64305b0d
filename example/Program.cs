// The host's part: starts the game on its menu, feeds it input and clicks read from standard input,
// one command a line, runs its frames and prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // Floats are parsed from commands and printed on the screen with the invariant culture, so
        // "axis Horizontal 0.5" reads as one half and positions print with dots whatever the
        // machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        bool quit = false;
        // A quit raised during a run ends the loop before the next command is read, though every
        // frame that run asked for still finishes first.
        Application.quitting += () => quit = true;
        // Register must come before the first load, because each scene's objects are built by the
        // sceneLoaded handler it adds.
        Scenes.Register();
        SceneManager.LoadScene("Menu");
        Console.WriteLine(Screen());
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            // Repeated spaces give no empty words, and a blank line gives none at all, so no
            // branch below answers it.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 3 && words[0] == "axis" && float.TryParse(words[2], out float value))
            {
                Input.SetAxis(words[1], value);
            }
            else if (words.Length == 2 && words[0] == "press")
            {
                // The press lasts one frame: Engine.Step clears pressed buttons after the first
                // frame it runs, so a press followed by "run 5" is down in frame one only.
                Input.PressButton(words[1]);
            }
            else if (words.Length == 2 && words[0] == "run" && int.TryParse(words[1], out int frames))
            {
                // The screen is printed only after a run, so axis, press and click commands change
                // the game without output until the next run.
                Engine.Step(frames);
                Console.WriteLine(Screen());
            }
            else if (words.Length >= 3 && words[0] == "click")
            {
                Click(words.Skip(1).ToList());
            }
            else if (words.Length > 0)
            {
                Console.WriteLine("cannot read: " + line);
            }
        }
    }

    /// click OBJECT METHOD [NUMBER]: a UI click, sent to the active object of that name.
    static void Click(List<string> words)
    {
        object number = null;
        // A trailing word that parses as a float becomes the message's argument; for "click Slider
        // Set 0.5" the argument is 0.5, the method Set and the name Slider, and a longer name is
        // joined back from its words with single spaces.
        if (float.TryParse(words[words.Count - 1], out float value))
        {
            number = value;
            words.RemoveAt(words.Count - 1);
        }
        string method = words[words.Count - 1];
        string name = string.Join(" ", words.Take(words.Count - 1));
        GameObject target = GameObject.Find(name);
        if (target == null)
        {
            Console.WriteLine("no such object: " + name);
        }
        else
        {
            target.SendMessage(method, number);
        }
    }

    static string Screen()
    {
        List<string> lines = new List<string> { $"frame {Time.frameCount}, scene {SceneManager.GetActiveScene().name}, time scale {Time.timeScale}" };
        // Only levels build a Player, so on the menu the screen is just the frame line and the
        // canvas line.
        GameObject player = GameObject.Find("Player");
        if (player != null)
        {
            PaperStateManager paper = player.GetComponent<PaperStateManager>();
            GameObject form = paper.states[paper.currentStateID];
            // Index 1 of the states list is the plane in the order Scenes builds it, and its speed
            // is read even while another form is active.
            PlanePhysicsTest plane = paper.states[1].GetComponent<PlanePhysicsTest>();
            HealthManager health = GameObject.Find("HealthManager").GetComponent<HealthManager>();
            lines.Add($"paper: {form.name} at {form.transform.position}, velocity {form.GetComponent<Rigidbody>().velocity}; plane speed {plane.velo:F2}, sound pitch {plane.GetComponent<AudioSource>().pitch:F2}");
            lines.Add($"health {health.playerHealth:F1}/{health.maxHealth}, stamina {health.playerStamina:F1}/{health.maxStamina:F1}; {GameObject.Find("Score").GetComponent<Text>().text}");
            lines.Add("cars: " + string.Join(", ", GameObject.FindGameObjectsWithTag("Car").Select(car =>
                $"{car.name} at {car.transform.position} {(car.GetComponent<CarControllerNonphysics>().enqueuedFlag && !car.GetComponent<CarControllerNonphysics>().intersectionFlag ? "waiting" : "driving")}")));
            GameObject[] perches = GameObject.FindGameObjectsWithTag("Perch");
            lines.Add($"perches taken {perches.Count(p => p.GetComponent<PidgeonPerch>().isOccupied)} of {perches.Length}; props placed {GameObject.Find("Park").transform.childCount}");
        }
        string[] canvases = { "MainCanvas", "InstructCanvas", "Pause Menu Canvas (1)", "Death Canvas (1)" };
        GameObject selected = EventSystem.current?.currentSelectedGameObject;
        // Find returns only active objects, so a canvas that is inactive or absent is left out, as
        // is one faded to alpha zero.
        lines.Add("showing: " + string.Join(", ", canvases.Select(GameObject.Find).Where(c => c != null && c.GetComponent<CanvasGroup>().alpha > 0).Select(c => c.name))
            + $"; selected: {(selected == null ? "nothing" : selected.name)}");
        return string.Join(Environment.NewLine, lines);
    }
}
