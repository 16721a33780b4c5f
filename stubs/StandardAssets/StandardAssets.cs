// Stand-in for Unity's standard assets (not their code): the touch stick's axes, the grayscale camera effect and
// the mouse look, as src/ calls them. Nothing is drawn here, so the effect and the look only exist to be switched.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput {
    public static class CrossPlatformInputManager {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string name) {
            float v;
            return axes.TryGetValue(name, out v) ? v : 0f;
        }

        /// <summary>What the touch stick does.</summary>
        public static void SetAxis(string name, float value) { axes[name] = value; }
    }
}

namespace UnityStandardAssets.ImageEffects {
    public class Grayscale : MonoBehaviour { }
}

public class MouseLook : MonoBehaviour { }
