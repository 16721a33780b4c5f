using UnityEngine;

public static class TestScreen {
    public static void Build() {
        Make.Obj("TestScreen");
    }

    public static void AddToLevel() {
    }
}
