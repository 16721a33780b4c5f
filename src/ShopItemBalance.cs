using UnityEngine;
using System;


/// <summary>
/// Stores item balance name, price and value
/// </summary>
[Serializable]
public class ShopItemBalance {
    public string name;
    public int price;
    public float value;

    public override string ToString() {
        return string.Format("<color=green>ShopItem</color> Name:<color=yellow>{0}</color> Price:<color=yellow>{1}</color> Value:<color=yellow>{2}</color>", name, price, value);
    }
}
