using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Scene 2, the SDK test screen: TestAds with its loading panel, text and buttons, reading the sheets/balance book;
/// a tilted spinner, a world that spawns its prefab, a walker that logs its path (off at first, as it logs every
/// frame), and the next-scene button, which wraps to the menu. The level gets a next-scene button too.
/// </summary>
public static class TestScreen {
    public static void Build() {
        var prefabs = Make.Obj("TestPrefabs");
        prefabs.SetActive(false);
        var canvas = Make.Ui("TestCanvas", null).transform;
        var ads = Make.Ui<TestAds>("TestAds", canvas);
        Make.Field(ads, "loadingPanel", Make.Ui("TestLoadingPanel", canvas));
        Make.Field(ads, "charText", Make.Label("TestText", ads.transform));
        Make.Field(ads, "bookId", "balance");
        Make.Btn("Restart", ads.transform);
        Make.Btn("Reward", ads.transform);
        NextScene(canvas);

        Make.Obj<SlowRotation>("Spinner").transform.localRotation = Quaternion.Euler(20f, 0f, 0f);
        Make.Obj<WorldInit>("World").prefabs = new[] { Make.Obj("Crate", prefabs.transform) };
        var walker = Make.Obj<TmpNav>("Walker");
        walker.gameObject.AddComponent<NavMeshAgent>();
        walker.dest = Make.Obj("WalkerGoal", null, 3f, 0f, 0f).transform;
        walker.gameObject.SetActive(false);
    }

    public static void AddToLevel() {
        NextScene(null);
    }

    static void NextScene(Transform parent) {
        Make.Btn("NextScene", parent).gameObject.AddComponent<SceneSwaper>();
    }
}
