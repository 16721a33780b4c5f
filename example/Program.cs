/*
 * Drives the game from text commands. Main registers the three builders by build index, loads
 * scene 0 and reads lines until end of input or "quit". Run splits each line on spaces and
 * dispatches on the first word. Wait advances whole host frames, and Click stands in for a UI
 * button by calling a named component method through reflection.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// The start: plays the host's part. It registers the scene builders, loads scene 0 and then runs one command a
/// line from standard input (see README).
/// </summary>
public static class Program {
    /// <summary>
    /// Thirty frames per second.
    /// </summary>
    public const float FrameTime = 1f / 30f;

    public static void Main() {
        Host.SetScenes(MenuScene.Build, LevelScene.Build, TestScreen.Build);
        Host.Load(0);
        string line;
        // ReadLine gives null at end of input; "quit" with surrounding spaces also stops.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit") {
            Run(line);
        }
    }

    public static void Run(string line) {
        var words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # are ignored.
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        try {
            switch (words[0]) {
                case "wait": Wait(Parse<float>(words[1])); break;
                case "click": Click(Named(words[1]), words[2], words.Length > 3 ? words[3] : null); break;
                case "send": Named(words[1]).SendMessage(words[2]); break;
                // The axis name may contain spaces: every word between the first and the last is
                // rejoined. "axis Mouse X 0.5" sets "Mouse X" to 0.5.
                case "axis": CrossPlatformInputManager.SetAxis(string.Join(" ", words, 1, words.Length - 2), Parse<float>(words[words.Length - 1])); break;
                case "goto": GoTo(Named(words[1])); break;
                case "show": Show(words.Length > 1 ? Named(words[1]) : null); break;
                case "prefs": foreach (var p in PlayerPrefs.All()) Console.WriteLine(p.Key + " = " + p.Value); break;
                default: Console.WriteLine("unknown command: " + words[0]); break;
            }
        } catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException) {
            Console.WriteLine(e.Message);
        }
    }

    public static void Wait(float seconds) {
        // The frame count is ceil(seconds / FrameTime - 0.001). The 0.001 keeps a float error from
        // adding a frame: 1 s gives 30 frames, 0.05 s gives 2, 0 gives none.
        for (int i = 0; i < Mathf.CeilToInt(seconds / FrameTime - 0.001f); i++) Host.Frame(FrameTime);
    }

    static GameObject Named(string name) {
        var found = Host.Find(name);
        if (found == null) throw new ArgumentException("no object named " + name);
        return found;
    }

    /// <summary>What a UI button does: calls Component.Method on the object, its parents, or else the first such
    /// component in the scene (GameObject.SetActive shows or hides the object itself). A button that is not
    /// interactable does nothing.</summary>
    static void Click(GameObject target, string call, string argument) {
        var button = target.GetComponent<Button>();
        if (button != null && !button.interactable) {
            Console.WriteLine(target.name + " is not interactable");
            return;
        }
        var parts = call.Split('.');
        if (parts[0] == "GameObject") {
            target.SetActive(Parse<bool>(argument));
            return;
        }
        // The search order is the target, then its parents nearest first, then every scene object,
        // parents before children. The match is on the short type name only.
        var component = Enumerable.Repeat(target.transform, 1).Concat(Ancestors(target.transform)).Select(t => t.gameObject)
            .Concat(Host.Objects()).SelectMany(g => g.GetComponents<MonoBehaviour>())
            .FirstOrDefault(c => c.GetType().Name == parts[0]);
        if (component == null) throw new ArgumentException("no " + parts[0] + " for " + target.name);
        // The first public method of that name taking zero parameters without an argument or one
        // with it; a method with a single optional parameter matches either way.
        var method = component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .FirstOrDefault(m => m.Name == parts[1] && (m.GetParameters().Length == (argument == null ? 0 : 1) || m.GetParameters().Length == 1 && m.GetParameters()[0].IsOptional));
        if (method == null) throw new ArgumentException("no " + call + (argument == null ? " without an argument" : " with one argument"));
        // Without an argument, the single optional parameter gets its default value.
        var args = method.GetParameters().Select(p => argument == null ? p.DefaultValue : Argument(argument, p.ParameterType)).ToArray();
        try {
            method.Invoke(component, args);
        } catch (TargetInvocationException e) {
            // An exception inside the called method is logged, and the command loop goes on.
            Debug.LogError(e.InnerException);
        }
    }

    static System.Collections.Generic.IEnumerable<Transform> Ancestors(Transform t) {
        for (var p = t.parent; p != null; p = p.parent) yield return p;
    }

    static object Argument(string text, Type type) {
        if (type == typeof(Vector3)) {
            // Vectors are written "x,y,z" with no spaces, because the line was already split on
            // spaces.
            var xyz = text.Split(',').Select(Parse<float>).ToArray();
            return new Vector3(xyz[0], xyz[1], xyz[2]);
        }
        // The invariant culture means decimals always use a dot, as in "0.5".
        return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    static T Parse<T>(string text) { return (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture); }

    /// <summary>Puts the player where the object stands, as if walked there.</summary>
    static void GoTo(GameObject target) {
        var player = GameObject.FindGameObjectWithTag("Player");
        if (player == null) throw new ArgumentException("there is no player in this scene");
        player.transform.position = target.transform.position;
    }

    /// <summary>What the screen shows under the object, or everywhere: texts, image fills and buttons.</summary>
    static void Show(GameObject under) {
        // The object itself counts as under itself, and only objects active in the hierarchy are
        // listed.
        foreach (var g in Host.Objects().Where(g => g.activeInHierarchy && (under == null || g == under || Ancestors(g.transform).Contains(under.transform)))) {
            var text = g.GetComponent<Text>();
            if (text != null) Console.WriteLine(g.name + ": " + text.text.TrimEnd('\n').Replace("\n", "\n  "));
            var image = g.GetComponent<Image>();
            // The fill is printed with two decimals: 0.5 shows as "fill 0.50".
            if (image != null) Console.WriteLine(g.name + ": fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
            var button = g.GetComponent<Button>();
            if (button != null) Console.WriteLine(g.name + ": button" + (button.interactable ? "" : " (disabled)"));
        }
    }
}
