// A stand-in for the Unity engine's UI, event system and scenes.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Color color;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current => GameObject.all
            .Where(g => g.activeInHierarchy).Select(g => g.GetComponent<EventSystem>())
            .FirstOrDefault(e => e != null && e.enabled);

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected)
        {
            currentSelectedGameObject = selected;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single
    }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly List<string> loaded = new List<string>();
        static Scene active;

        /// Where the host builds the scene's objects.
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;

        /// <summary>
        /// Runs at once, while Unity finishes a LoadScene call in the next frame.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            foreach (GameObject g in GameObject.all.Where(g => g.transform.parent == null && !g.kept).ToList())
            {
                g.Remove();
            }
            if (!loaded.Contains(sceneName))
            {
                loaded.Add(sceneName);
            }
            // The build index counts scene names in first-load order, not in build-settings order
            // as in Unity.
            active = new Scene { name = sceneName, buildIndex = loaded.IndexOf(sceneName) };
            sceneLoaded?.Invoke(active, mode);
            foreach (MonoBehaviour script in GameObject.all.SelectMany(g => g.Scripts()).Where(s => s.live).ToList())
            {
                script.Call("OnLevelWasLoaded", active.buildIndex);
            }
        }
    }
}
