// Stand-in for the Unity engine's UI, events and scene manager, not the engine: plain state that
// the scripts set and read; nothing is drawn and scenes are not loaded.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Text : Graphic
    {
        public string text;
    }

    public class Button : MonoBehaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction calls;

        public void AddListener(UnityAction call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    /// <summary>Asking for a scene makes it the active scene's name.</summary>
    public static class SceneManager
    {
        static Scene active;

        public static void LoadSceneAsync(string sceneName) => active.name = sceneName;
        public static Scene GetActiveScene() => active;
    }
}
