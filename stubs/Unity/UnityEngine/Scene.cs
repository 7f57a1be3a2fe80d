// Stand-in of the Unity editor API for running the SDK outside Unity: scenes held in memory.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// A scene: its asset path and its root objects. No scene file is read.
    /// </summary>
    public sealed class Scene
    {
        internal readonly List<GameObject> roots = new List<GameObject>();

        internal Scene(string path)
        {
            this.path = path;
        }

        public string path { get; }

        public GameObject[] GetRootGameObjects()
        {
            return roots.ToArray();
        }

        internal IEnumerable<GameObject> GetAllGameObjects()
        {
            return roots.SelectMany(Walk);
        }

        private static IEnumerable<GameObject> Walk(GameObject gameObject)
        {
            return new[] { gameObject }.Concat(gameObject.transform.children.SelectMany(child => Walk(child.gameObject)));
        }
    }

    /// <summary>
    /// Holds the active scene; an untitled one with an empty path until a scene is opened.
    /// </summary>
    public static class SceneManager
    {
        private static Scene activeScene = new Scene("");

        public static Scene GetActiveScene()
        {
            return activeScene;
        }

        internal static void SetActiveScene(Scene scene)
        {
            activeScene = scene;
        }
    }
}
