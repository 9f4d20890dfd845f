// A stand-in for the Unity engine's scene, UI and event modules, beside UnityEngine.cs.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene { public int buildIndex; }

    public static class SceneManager
    {
        internal static int active, pending = -1;
        public static Scene GetActiveScene() { return new Scene { buildIndex = active }; }
        // Takes effect at the start of the next frame.
        public static void LoadScene(int sceneBuildIndex) { pending = sceneBuildIndex; }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component { public string text; }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        List<Action> listeners = new();
        public void AddListener(Action call) { listeners.Add(call); }
        public void Invoke() { listeners.ForEach(call => call()); }
    }
}
