using UnityEngine;

public class MonsterWakeUp : MonoBehaviour {
    public Triggerable[] correspondents;  //этот скрипт сообщит пользователям Триггерабла, что пора открывать свои скрипты, вне зависимости от наличия у них критерия или дистанции до тригера

    public void Trigger() {
        foreach (Triggerable one in correspondents) {
            one.Trigger();
        }
        // Works only once: the object turns itself off after notifying all its correspondents.
        gameObject.SetActive(false);
    }
}
