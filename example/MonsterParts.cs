using UnityEngine;

public static class MonsterParts {
    public static void Build(Transform prefabs) {
    }
}
