/*
 * Short helpers that create a GameObject, optionally add one component, and return that component.
 * Obj objects always start active. Ui objects carry a RectTransform and can be created inactive.
 * Field writes a non-public field by reflection.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shorthands for the scene builders: objects, UI parts and blank placeholders for art and sound.
/// </summary>
public static class Make {
    public static GameObject Obj(string name, Transform parent = null, float x = 0f, float y = 0f, float z = 0f) {
        var go = new GameObject(name);
        // With worldPositionStays false, the position set next is local to the parent; a null
        // parent makes a scene root.
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    public static T Obj<T>(string name, Transform parent = null, float x = 0f, float y = 0f, float z = 0f) where T : Component {
        // The component is returned, so callers reach the object through .gameObject.
        return Obj(name, parent, x, y, z).AddComponent<T>();
    }

    public static GameObject Ui(string name, Transform parent, bool active = true) {
        // Passing RectTransform to the constructor makes the object's transform a RectTransform,
        // which is why LevelScene may cast it.
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    public static T Ui<T>(string name, Transform parent, bool active = true) where T : Component {
        return Ui(name, parent, active).AddComponent<T>();
    }

    public static Text Label(string name, Transform parent, string text = "") {
        var label = Ui<Text>(name, parent);
        label.text = text;
        return label;
    }

    public static Button Btn(string name, Transform parent, bool active = true) {
        return Ui<Button>(name, parent, active);
    }

    public static AudioClip Clip(string name, float length = 0.5f) {
        return new AudioClip(name, length);
    }

    public static AudioSource Sound(GameObject on, AudioClip clip = null) {
        var source = on.AddComponent<AudioSource>();
        source.clip = clip;
        return source;
    }

    public static BoxCollider Box(GameObject on, float x, float y, float z, bool trigger) {
        var box = on.AddComponent<BoxCollider>();
        box.size = new Vector3(x, y, z);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>Sets a private serialized field, as the editor does.</summary>
    public static void Field(object target, string name, object value) {
        // GetField gives null for a name that does not exist, and SetValue then throws, so the
        // name must match the field exactly.
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }
}
