/*
 * Drives the menu scene (scene 0) through saved PlayerPrefs and scripted clicks, then checks
 * labels, button states, saved values and log lines. Each test seeds PlayerPrefs before loading
 * the scene, because the menu reads them during the load. OpenShop stores window 2 before loading
 * so that the shop screen opens. Prices are checked as differences in the saved gold, so each cost
 * shows in the arithmetic.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play {
    /// <summary>
    /// Uses activeInHierarchy, so an object under an inactive screen counts as hidden even when its
    /// own flag is set.
    /// </summary>
    static bool Shown(string name) { return Host.Find(name).activeInHierarchy; }

    static void OpenShop() {
        // The saved window index is used up on load: MenuOpensAsSaved checks that it reads back as
        // 0 afterwards.
        PlayerPrefs.SetInt("MenuWindowN", 2);
        Host.Load(0);
    }

    [Fact]
    public void MenuOpensAsSaved() {
        PlayerPrefs.SetInt("Gold", 300);
        PlayerPrefs.SetInt("MaxLevel", 2);
        PlayerPrefs.SetInt("MenuWindowN", 2);
        PlayerPrefs.SetInt("Stat_1", 2);
        Host.Load(0);

        // The same 300 gold appears on all three screens' labels, not only on the visible shop.
        Assert.Equal(new[] { "300", "300", "300" }, new[] { "StartGold", "LevelsGold", "ShopGold" }.Select(n => Find<Text>(n).text));
        // MaxLevel 2 enables the buttons up to Level2, while Level3 stays disabled with its locked
        // marker shown.
        Assert.True(Find<Button>("Level2").interactable);
        Assert.False(Find<Button>("Level3").interactable);
        Assert.True(Host.Find("Level3Locked").activeSelf && !Host.Find("Level3Open").activeSelf);
        Assert.True(Shown("ShopScreen") && !Shown("StartScreen"));
        Assert.Equal(0, PlayerPrefs.GetInt("MenuWindowN", -1));
        // With Stat_1 at level 2, the next upgrade is priced at 150.
        Assert.Equal("150", Find<Text>("Stat1Cost").text);
        Assert.Equal("KNIFE", Find<Text>("WeaponName").text);
    }

    [Fact]
    public void LevelButtonStartsThatLevel() {
        PlayerPrefs.SetInt("MaxLevel", 3);
        Host.Load(0);
        // The wait gives the level load time to finish before Level and gameLevel are read.
        Run("click Level3 MenuManager.SelectLevel 3", "wait 0.04");

        Assert.Equal(3, PlayerPrefs.GetInt("Level"));
        Assert.Contains("Analytics event: Start Level 3", Log);
        Assert.Equal(3, GameManager.Instance.gameLevel);
    }

    [Fact]
    public void UpgradeTakesThePriceOfTheOldLevel() {
        PlayerPrefs.SetInt("Gold", 230);
        OpenShop();
        Run("click Stat2Up StatView.Upgrade");

        // 230 gold minus 100 leaves 130, so going from level 0 to 1 cost 100. The label already
        // shows 125 for the next step, and the first of the five cells lights up.
        Assert.Equal(1, PlayerPrefs.GetInt("Stat_2"));
        Assert.Equal(130, PlayerPrefs.GetInt("Gold"));
        Assert.Equal(new[] { true, false, false, false, false }, Host.Find("Stat2Cells").transform.Cast<Transform>().Select(c => c.gameObject.activeSelf));
        Assert.Equal("125", Find<Text>("Stat2Cost").text);
        Assert.True(Find<Button>("Stat2Up").interactable);
        Assert.Contains("Analytics event: Upgrade: NOISE = 1", Log);
        Assert.Contains("Ad 'upgrade'", Log);

        Run("click Stat2Up StatView.Upgrade");
        // 130 minus 125 leaves 5, which is below the next price, so the upgrade button turns off.
        Assert.Equal(5, PlayerPrefs.GetInt("Gold"));
        Assert.False(Find<Button>("Stat2Up").interactable);
    }

    [Fact]
    public void LastUpgradeShowsMax() {
        PlayerPrefs.SetInt("Gold", 1000);
        PlayerPrefs.SetInt("Stat_0", 4);
        OpenShop();
        Run("click Stat0Up StatView.Upgrade");

        // Starting from level 4 with 1000 gold, the upgrade costs 200 and leaves 800. It reaches
        // the top level, where the cost reads MAX and the button is disabled.
        Assert.Equal("MAX", Find<Text>("Stat0Cost").text);
        Assert.False(Find<Button>("Stat0Up").interactable);
        Assert.Equal(800, PlayerPrefs.GetInt("Gold"));
    }

    [Fact]
    public void UpgradedStatsReachTheGame() {
        // Stats 0 to 3 are saved as levels 1 to 4, and scene 1 must read them back as the speed,
        // hunter, noise and stealth levels in that order.
        for (int i = 0; i < 4; i++) PlayerPrefs.SetInt("Stat_" + i, i + 1);
        PlayerPrefs.SetInt("Level", 1);
        Host.Load(1);

        var player = PlayerMovement.Instance;
        Assert.Equal(new[] { 1, 2, 3, 4 }, new[] { player.speedLevel, player.hunterLevel, player.noiseLevel, player.stealthLevel });
    }

    [Fact]
    public void BoughtWeaponIsKeptAndTakenIntoTheGame() {
        PlayerPrefs.SetInt("Gold", 600);
        OpenShop();
        // Two steps right from KNIFE reach MACHETE, and an unbought weapon hides the apply button.
        Run("click WeaponNext WeaponView.ShowNext", "click WeaponNext WeaponView.ShowNext");
        Assert.False(Shown("WeaponApply"));
        Run("click WeaponBuy WeaponView.Buy", "click WeaponApply WeaponView.ApplyWeapon");

        // 600 minus 500 leaves 100, so the machete cost 500.
        Assert.Equal(100, PlayerPrefs.GetInt("Gold"));
        Assert.True(Shown("ModelMACHETE") && !Shown("ModelAXE") && !Shown("WeaponBuy") && Shown("WeaponApply"));
        Assert.Contains("Analytics event: Buy Item = MACHETE", Log);
        Assert.Equal(2, PlayerPrefs.GetInt("LastSelectedWeapon"));

        // Reloading the shop shows the applied weapon first, already owned. In the game only the
        // third of five weapons, index 2, is active.
        OpenShop();
        Assert.Equal("MACHETE", Find<Text>("WeaponName").text);
        Assert.False(Shown("WeaponBuy"));
        PlayerPrefs.SetInt("Level", 1);
        Host.Load(1);
        Assert.Equal(new[] { false, false, true, false, false }, PlayerWeapons.Instance.allWeapons.Select(w => w.activeSelf));
    }

    [Fact]
    public void ArrowsHideAtTheEndsAndBuyNeedsGold() {
        OpenShop();
        Assert.False(Shown("WeaponPrev"));
        // Four steps move from the first weapon to the last of five, where the next arrow hides.
        // With no saved gold, the 1000 price cannot be paid.
        for (int i = 0; i < 4; i++) Run("click WeaponNext WeaponView.ShowNext");

        Assert.False(Shown("WeaponNext"));
        Assert.True(Shown("WeaponPrev"));
        Assert.Equal("1000", Find<Text>("WeaponPrice").text);
        Assert.False(Find<Button>("WeaponBuy").interactable);
    }

    [Fact]
    public void GoldButtonsAndReset() {
        Host.Load(0);
        // The two gold buttons together raise zero saved gold to 5100.
        Run("click Reward MenuManager.RewardMoney", "click CheatMoney MenuManager.CheatMoney");

        Assert.Equal("5100", Find<Text>("ShopGold").text);
        Assert.Contains("Analytics event: Gold Earned Shop", Log);

        // MaxLevel is raised just before the reset so the test can prove that the reset clears it
        // to 0 and locks Level2 again.
        PlayerPrefs.SetInt("MaxLevel", 3);
        Run("click CheatReset MenuManager.CheatReset", "wait 0.04");
        Assert.Equal("0", Find<Text>("StartGold").text);
        Assert.False(Find<Button>("Level2").interactable);
        Assert.Equal(0, PlayerPrefs.GetInt("MaxLevel"));
    }
}
