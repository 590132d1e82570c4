// Stand-in for the Unity engine (not Unity's code): time, logging, the application, the cursor,
// scenes, the inspector attributes (no effect here) and the UnityEngine.Rendering namespace.
using System;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// The fixed frame of 1/60 s, scaled by timeScale.
        /// </summary>
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;

        public static float time
        {
            get { return (float)Engine.now; }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Print(message?.ToString());
        }

        public static void LogError(object message)
        {
            Engine.Print("error: " + message);
        }

        /// <summary>
        /// Nothing to draw on.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.Print("Application.Quit");
            Engine.QuitRequested = true;
        }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class HideInInspector : Attribute
    {
    }

    public class SerializeField : Attribute
    {
    }

    public class CreateAssetMenu : Attribute
    {
    }

    public class ExecuteInEditMode : Attribute
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }

        /// <summary>
        /// Objects kept by DontDestroyOnLoad are listed too.
        /// </summary>
        public GameObject[] GetRootGameObjects()
        {
            return Engine.objects.Where(go => go.transform.parent == null).ToArray();
        }
    }

    public static class SceneManager
    {
        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Engine.nextScene = sceneName;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Engine.sceneName };
        }
    }
}

namespace UnityEngine.Rendering
{
    /// <summary>
    /// BaseCampController imports this namespace and uses nothing from it; a namespace exists
    /// in a library only through a type.
    /// </summary>
    internal static class Namespace
    {
    }
}
