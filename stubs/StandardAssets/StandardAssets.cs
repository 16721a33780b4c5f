// Stand-in for Unity's standard assets (not their code): the touch stick's axes, the grayscale camera effect and
// the mouse look, as src/ calls them. Nothing is drawn here, so the effect only exists to be switched; the look
// turns its object about the up axis by the touch axis "Mouse X", in degrees a frame.
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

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

public class MouseLook : MonoBehaviour {
    void Update() {
        transform.rotation = Quaternion.Euler(0f, CrossPlatformInputManager.GetAxis("Mouse X"), 0f) * transform.rotation;
    }
}
