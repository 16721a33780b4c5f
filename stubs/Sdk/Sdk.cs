// Stand-ins for the ad, analytics and cloud-sheet SDKs (not their code). There is no ad network, analytics server
// or cloud here: ads show nothing and say so, events are written to the log, and sheets are read from local files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>Ad data loading: it finishes with ok = false at the end of the frame a listener is added in.</summary>
public static class GBNHZinit {
    static readonly List<Action<bool>> waiting = new List<Action<bool>>();

    static GBNHZinit() {
        Host.endOfFrame += () => {
            var now = waiting.ToList();
            waiting.Clear();
            now.ForEach(listener => listener(false));
        };
    }

    public static void AddOnLoadListener(Action<bool> listener) { waiting.Add(listener); }
    public static void RemoveOnLoadListener(Action<bool> listener) { waiting.Remove(listener); }
}

public class GBNHZshow {
    public static GBNHZshow Instance { get; } = new GBNHZshow();

    public void Show() { Show("default"); }

    public void Show(string placement) { Debug.Log("Ad '" + placement + "': no ad network here, nothing shown"); }
}

public class LANRIDORFlurry {
    public static LANRIDORFlurry Instance { get; } = new LANRIDORFlurry();

    public void pSetEventStr(string name) { Debug.Log("Analytics event: " + name); }
    public void pSetEventKeyVal(string name, string value) { Debug.Log("Analytics event: " + name + " = " + value); }
    public void pSetEventNameKeyVal(string name, string key, string value) { Debug.Log("Analytics event: " + name + ": " + key + " = " + value); }
}

/// <summary>Balance sheets. The cloud cannot be reached: each book held locally (a folder under LANRIDOR_SHEETS,
/// default sheets/ beside the program) is reported with ok = false, and a sheet is read from its CSV file there,
/// a header row of field names and then one row a record.</summary>
public static class LANRIDORCloud {
    static readonly List<Action<string, bool>> waiting = new List<Action<string, bool>>();
    static readonly string folder = Environment.GetEnvironmentVariable("LANRIDOR_SHEETS") ?? Path.Combine(AppContext.BaseDirectory, "sheets");

    static LANRIDORCloud() {
        Host.endOfFrame += () => {
            var now = waiting.ToList();
            waiting.Clear();
            var books = Directory.Exists(folder) ? Directory.GetDirectories(folder).Select(Path.GetFileName).ToList() : new List<string>();
            foreach (var listener in now) books.ForEach(book => listener(book, false));
        };
    }

    public static void AddOnLoadListener(Action<string, bool> listener) { waiting.Add(listener); }
    public static void RemoveOnLoadListener(Action<string, bool> listener) { waiting.Remove(listener); }

    public static T[] ReadSheet<T>(string bookId, string sheet) where T : new() {
        var file = Path.Combine(folder, bookId, sheet + ".csv");
        if (!File.Exists(file)) return null;
        var rows = File.ReadAllLines(file).Where(l => l.Trim() != "").Select(l => l.Split(',')).ToList();
        var fields = rows[0].Select(h => typeof(T).GetField(h.Trim())).ToArray();
        return rows.Skip(1).Select(row => {
            var item = new T();
            for (int i = 0; i < fields.Length && i < row.Length; i++) {
                if (fields[i] != null) fields[i].SetValue(item, Convert.ChangeType(row[i].Trim(), fields[i].FieldType, CultureInfo.InvariantCulture));
            }
            return item;
        }).ToArray();
    }
}

namespace Adman {
    public class AdmanData { }
    public class AdmanId { }
    public class UserId { }
}
