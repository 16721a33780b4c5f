// Stand-in for the Unity engine (not Unity's code): the UI, navigation and scene-management modules src/ calls.
using System;
using System.Linq;

namespace UnityEngine.UI {
    public class Image : Behaviour {
        public Sprite sprite;
        public Color color = new Color(1f, 1f, 1f, 1f);
        public float fillAmount = 1f;
    }

    public class Text : Behaviour {
        public string text = "";
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    public class Button : Behaviour {
        public bool interactable = true;
    }
}

namespace UnityEngine.AI {
    /// <summary>Walks straight to its destination at its speed, facing the way it walks, and loses its path on
    /// arrival; there is no navigation mesh to go around.</summary>
    public class NavMeshAgent : Behaviour {
        public float speed = 3.5f;
        public int avoidancePriority = 50;
        [NonSerialized] Vector3 destination;
        [NonSerialized] bool path;

        public bool hasPath { get { return path; } }
        public bool pathPending { get { return false; } }

        public bool SetDestination(Vector3 target) {
            destination = target;
            path = true;
            return true;
        }

        public void ResetPath() { path = false; }

        public void Move(Vector3 offset) {
            if (enabled) transform.position = transform.position + offset;
        }

        internal void Step(float dt) {
            if (!enabled || !path) return;
            var way = destination - transform.position;
            float step = speed * dt;
            if (way.magnitude <= step) {
                transform.position = destination;
                path = false;
                return;
            }
            transform.position = transform.position + way.normalized * step;
            if (way.x != 0f || way.z != 0f) transform.rotation = Quaternion.LookYaw(way);
        }
    }

    public class NavMeshObstacle : Behaviour {
        public bool carving;
    }
}

namespace UnityEngine.SceneManagement {
    public struct Scene {
        public int buildIndex;
    }

    public static class SceneManager {
        public static int sceneCountInBuildSettings { get { return Host.scenes.Length; } }

        public static Scene GetActiveScene() { return new Scene { buildIndex = Host.activeScene }; }

        /// <summary>The scene is loaded at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) { Host.pendingScene = sceneBuildIndex; }
    }
}
