// Stand-in for the Unity engine, not Unity itself: the UI, event and scene-management members
// that src/ calls. Buttons are clicked by the host through onClick.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        // Takes effect at the end of the frame; an unknown name loads nothing.
        public static void LoadScene(string sceneName)
        {
            if (Engine.builders.ContainsKey(sceneName))
            {
                Engine.pendingScene = sceneName;
            }
            else
            {
                Debug.LogError($"Scene '{sceneName}' is not in the build settings.");
            }
        }

        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}
