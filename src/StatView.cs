/*
 * Displays one upgradable stat, whose level is stored in PlayerPrefs as "Stat_" plus statIndex and
 * whose prices come from MenuManager.allPrices[statIndex].
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class StatView : MonoBehaviour
{
    public int statIndex;
    public Transform groupActive;
    public Button btnUp;
    public Text txtCost;

    int value;

    /// <summary>
    /// Relies on value from the last Refresh; it charges allPrices[statIndex][value], the price of
    /// moving from level value to value + 1.
    /// </summary>
    public void Upgrade()
    {
        PlayerPrefs.SetInt("Stat_" + statIndex, value + 1);
        // The label is taken from the first child Text that is not the cost text.
        var name = GetComponentsInChildren<Text>().First(t => t != txtCost).text;
        LANRIDORFlurry.Instance.pSetEventNameKeyVal("Upgrade", name, (value + 1).ToString());
        MenuManager.Instance.money -= MenuManager.Instance.allPrices[statIndex][value];

        GBNHZshow.Instance.Show("upgrade");
    }

    public void Refresh()
    {
        value = PlayerPrefs.GetInt("Stat_" + statIndex, 0);
        // Lights cells whose sibling index is below the level, so level 2 lights cells 0 and 1.
        groupActive.Cast<Transform>().ToList().ForEach(cell => cell.gameObject.SetActive(cell.GetSiblingIndex() < value));

        // With 3 prices, level 3 means no next price, so the button is disabled and MAX shown.
        if (value + 1 > MenuManager.Instance.allPrices[statIndex].Length)
        {
            btnUp.interactable = false;
            txtCost.text = "MAX";
        }
        else
        {
            var price = MenuManager.Instance.allPrices[statIndex][value];
            btnUp.interactable = price <= MenuManager.Instance.money;
            txtCost.text = price.ToString();
        }
    }
}
