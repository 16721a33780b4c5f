/*
 * Builds the menu scene: a MenuManager, three screens under one canvas, and their buttons, stat
 * rows and weapon viewer. Most parts hang on a screen by index: level buttons on screen 1, and
 * rewards, cheats, stats and weapons on screen 2.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene 0, the menu: start, level and shop screens, level buttons, money labels, the four stats, the weapon
/// shop and the reward and cheat buttons.
/// </summary>
public static class MenuScene {
    /// <summary>
    /// LevelScene builds the player's weapons from this same array, so both scenes share one order.
    /// </summary>
    public static readonly string[] WeaponNames = { "KNIFE", "AXE", "MACHETE", "CHAINSAW", "SCYTHE" };
    static readonly string[] statNames = { "SPEED", "HUNTER", "NOISE", "STEALTH" };

    public static void Build() {
        var menu = Make.Obj<MenuManager>("Menu");
        Make.Obj<AdsGladiator>("AdsGladiator");
        var canvas = Make.Ui("Canvas", null).transform;
        menu.screens = new[] { Make.Ui("StartScreen", canvas), Make.Ui("LevelsScreen", canvas), Make.Ui("ShopScreen", canvas) };
        // One gold label per screen, named by swapping "Screen" for "Gold": StartGold, LevelsGold
        // and ShopGold.
        menu.totalMoneys = menu.screens.Select(s => Make.Label(s.name.Replace("Screen", "Gold"), s.transform)).ToArray();

        menu.levelButtons = Enumerable.Range(1, 3).Select(n => {
            var button = Make.Btn("Level" + n, menu.screens[1].transform);
            var level = button.gameObject.AddComponent<LevelButton>();
            level.targetButton = button;
            level.lockedContent = Make.Ui("Level" + n + "Locked", button.transform);
            level.openedContent = Make.Ui("Level" + n + "Open", button.transform);
            return level;
        }).ToArray();
        Make.Btn("Reward", menu.screens[2].transform);
        Make.Btn("CheatMoney", menu.screens[2].transform);
        Make.Btn("CheatReset", menu.screens[2].transform);

        menu.parentStats = Make.Ui("Stats", menu.screens[2].transform);
        for (int i = 0; i < statNames.Length; i++) {
            var stat = Make.Ui<StatView>("Stat" + i, menu.parentStats.transform);
            // statIndex is the position in statNames: 0 SPEED to 3 STEALTH.
            stat.statIndex = i;
            Make.Label("Stat" + i + "Name", stat.transform, statNames[i]);
            stat.groupActive = Make.Ui("Stat" + i + "Cells", stat.transform).transform;
            // The cell count comes from menu.allPrices, which must already hold at least four
            // arrays before any Awake runs. With five prices for stat 0, cells Stat0Cell1 to
            // Stat0Cell5 are made.
            for (int c = 1; c <= menu.allPrices[i].Length; c++) Make.Ui<Image>("Stat" + i + "Cell" + c, stat.groupActive);
            stat.btnUp = Make.Btn("Stat" + i + "Up", stat.transform);
            stat.txtCost = Make.Label("Stat" + i + "Cost", stat.transform);
        }

        var weapons = Make.Ui<WeaponView>("Weapons", menu.screens[2].transform);
        menu.weaponView = weapons;
        weapons.objWeapons = WeaponNames.Select(n => Make.Ui<Image>("Model" + n, weapons.transform).gameObject).ToArray();
        // The viewer shares the same array object, not a copy.
        weapons.names = WeaponNames;
        weapons.btnPrev = Make.Btn("WeaponPrev", weapons.transform).gameObject;
        weapons.btnNext = Make.Btn("WeaponNext", weapons.transform).gameObject;
        weapons.txtName = Make.Label("WeaponName", weapons.transform);
        weapons.btnBuy = Make.Btn("WeaponBuy", weapons.transform);
        weapons.txtPrice = Make.Label("WeaponPrice", weapons.transform);
        weapons.btnWeaponOk = Make.Btn("WeaponApply", weapons.transform).gameObject;
        weapons.btnWeaponWrong = Make.Ui("WeaponNotOwned", weapons.transform);
    }
}
