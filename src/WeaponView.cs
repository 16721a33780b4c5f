/*
 * A shop carousel that shows one weapon at a time, with ownership saved under "OwnedWeapon_" plus
 * the index. The first Refresh loads ownership and the last selected weapon. Every Refresh then
 * shows the current model and sets the arrows, name, price and the buy and ok buttons. Buy marks
 * the weapon owned, saves it and subtracts its price from MenuManager's money. objWeapons, names
 * and MenuManager.weaponPrices are indexed in parallel.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponView : MonoBehaviour {
    public GameObject[] objWeapons;
    public string[] names;
    public GameObject btnPrev;
    public GameObject btnNext;
    public Text txtName;
    public Button btnBuy;
    public Text txtPrice;

    [Header("External Links")]
    public GameObject btnWeaponOk;
    public GameObject btnWeaponWrong;

    private bool[] ownedWeapons;
    private int current;

    /// <summary>
    /// Refresh hides the arrow at each end, which keeps current within the array.
    /// </summary>
    public void ShowPrevious() {
        current--;
        Refresh();
    }

    public void ShowNext() {
        current++;
        Refresh();
    }

    public void Buy() {
        ownedWeapons[current] = true;
        PlayerPrefs.SetInt("OwnedWeapon_"+current, 1);
        LANRIDORFlurry.Instance.pSetEventKeyVal("Buy Item", txtName.text);

        // The price is read from the list with the same index as the weapon.
        MenuManager.Instance.money -= MenuManager.Instance.weaponPrices[current];

        GBNHZshow.Instance.Show("buyitem");
    }

    public void ApplyWeapon() {
        PlayerPrefs.SetInt("LastSelectedWeapon", current);
    }

    public void Refresh() {
        if(objWeapons.Length!=names.Length) {
            Debug.LogError("Провал. Нужны оружия и их имена.");
            return;
        }

        // Runs only on the first Refresh; later calls keep the values in memory.
        if(ownedWeapons==null) {
            ownedWeapons = new bool[objWeapons.Length];
            for(int i=0; i<objWeapons.Length; i++) {
                ownedWeapons[i] = PlayerPrefs.GetInt("OwnedWeapon_"+i, 0) == 1;
            }
            // Weapon 0 counts as owned, whatever is saved.
            ownedWeapons[0] = true;
            current = PlayerPrefs.GetInt("LastSelectedWeapon", 0);
        }

        for(int i=0; i<objWeapons.Length; i++) {
            objWeapons[i].SetActive(i==current);
        }
        btnPrev.SetActive(current > 0);
        btnNext.SetActive(current+1 < objWeapons.Length);
        txtName.text = names[current];
        btnBuy.gameObject.SetActive(!ownedWeapons[current]);
        // Buying is only enabled when money covers the price.
        btnBuy.interactable = MenuManager.Instance.money >= MenuManager.Instance.weaponPrices[current];
        txtPrice.gameObject.SetActive(!ownedWeapons[current]);
        txtPrice.text = MenuManager.Instance.weaponPrices[current].ToString();

        // The ok button shows for owned weapons and the other button for unowned ones.
        btnWeaponOk.SetActive(ownedWeapons[current]);
        btnWeaponWrong.SetActive(!ownedWeapons[current]);
    }
}
