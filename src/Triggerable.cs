using UnityEngine;

/// <summary>
/// Something a MonsterWakeUp trigger wakes up.
/// </summary>
public abstract class Triggerable : MonoBehaviour {
    public abstract void Trigger();
}
