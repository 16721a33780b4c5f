/*
 * Covers the delayed ad call, the test screen (scene 2), small scene behaviours and scene
 * wrapping. Each test loads a scene by index, drives it with scripted clicks and waits, and reads
 * UI text, the active scene index and log lines. BalanceTests builds balance objects and a
 * comparer directly, with no scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SdkTests : Play {
    [Fact]
    public void TheDelayedShowCountsWhilePaused() {
        Host.Load(0);
        // timeScale is 0, yet the ad has not shown at 1.9 seconds and has shown after 0.2 more
        // (2.1 in all), so the 2 second delay runs on unscaled time.
        Run("click Level1 MenuManager.SelectLevel 1", "wait 1", "click AdsGladiator AdsGladiator.ExecuteAfter 2", "wait 1.9");
        Assert.Equal(0f, Time.timeScale);
        Assert.DoesNotContain("Ad 'default'", Log);
        Run("wait 0.2");
        Assert.Contains("Ad 'default': no ad network here, nothing shown", Log);
    }

    [Fact]
    public void TestScreenListsTheSheetFromTheFileRewardsAndRestarts() {
        Host.Load(2);
        // The loading panel shows at load and is gone within 0.1 seconds.
        Assert.True(Host.Find("TestLoadingPanel").activeSelf);
        Run("wait 0.1");
        Assert.False(Host.Find("TestLoadingPanel").activeSelf);
        // The exact text includes the line saying the data came from the file. Each row is printed
        // as index - name (number), followed by a red value.
        Assert.Equal("Загрузка данных..\nНе загружены данные по Crosspromo и Youtube\n<color=red>Облако недоступно</color>\n"
            + "Загружены данные из <b>файла</b>\n0 - Alice (25) <color=red>100</color>\n1 - Bob (30) <color=red>80</color>\n"
            + "2 - Carol (41) <color=red>65</color>\n", Find<Text>("TestText").text);

        Run("click Reward TestAds.Reward");
        // Reward replaces the whole text instead of appending to it.
        Assert.Equal("Reward\n", Find<Text>("TestText").text);
        Run("click Restart TestAds.Restart", "wait 0.1");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void SmallBehavioursRunAndTheNextSceneWrapsToTheMenu() {
        Host.Load(1);
        Run("wait 0.1", "click StartGameClose TutorialManager.Hide", "click DarkPanel GameObject.SetActive true",
            "click PoliceMessage GameObject.SetActive true", "click DoorUnlockedMessage GameObject.SetActive true", "wait 1.5");
        // At 1.5 seconds the dark panel is still enabled, the police message is fully opaque, and
        // the unlocked message is already hidden. By 2.1 seconds the panel stops at black, and by
        // 3.1 seconds the police message hides.
        var dark = Find<DarkPanel>("DarkPanel");
        Assert.True(dark.enabled);
        Assert.Equal(1f, Find<Text>("PoliceMessage").color.a);
        Assert.False(Host.Find("DoorUnlockedMessage").activeSelf);
        Run("wait 0.6");
        Assert.False(dark.enabled);
        Assert.Equal(Color.black, Find<Image>("DarkPanel").color);
        Run("wait 1");
        Assert.False(Host.Find("PoliceMessage").activeSelf);

        // NextScene steps from 1 to 2, and from 2 it wraps to 0.
        Run("click NextScene SceneSwaper.NextScene", "wait 0.1");
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.True(Host.Find("Crate(Clone)").activeInHierarchy);
        var spinner = Host.Find("Spinner").transform;
        float turned = spinner.localRotation.eulerAngles.y;
        Run("click Walker GameObject.SetActive true", "wait 1");
        // In one second the spinner turns 30 degrees around y while holding a 20 degree tilt on x.
        Assert.Equal(turned + 30f, spinner.localRotation.eulerAngles.y, 0.1f);
        Assert.Equal(20f, spinner.localRotation.eulerAngles.x, 0.1f);
        // The walker logs both path states.
        Assert.Contains("hasPath: True", Log);
        Assert.Contains("hasPath: False", Log);

        Run("click NextScene SceneSwaper.NextScene", "wait 0.1");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }
}

public class BalanceTests {
    [Fact]
    public void ShopFindsItemsByNameKeepsTheFirstDuplicateAndPrintsColouredLines() {
        var knife = new ShopItemBalance { name = "KNIFE", price = 100, value = 2f };
        var shop = new ShopBalance(new[] { knife, new ShopItemBalance { name = "AXE", price = 300 }, new ShopItemBalance { name = "KNIFE", price = 999 } });
        // GetItem returns the first KNIFE, not the 999-priced duplicate, and null for an unknown
        // name.
        Assert.Same(knife, shop.GetItem("KNIFE"));
        Assert.Equal(300, shop.GetItem("AXE").price);
        Assert.Null(shop.GetItem("SCYTHE"));
        // A value of 2f prints as 2, with no decimals.
        Assert.Equal("<color=green>ShopItem</color> Name:<color=yellow>KNIFE</color> Price:<color=yellow>100</color> Value:<color=yellow>2</color>", knife.ToString());
        Assert.Equal("<color=green>Level</color> index:<color=yellow>2</color> speed:<color=yellow>3</color> time:<color=yellow>90</color> score:<color=yellow>200</color>",
            new LevelBalance { index = 2, speed = 3f, time = 90, score = 200 }.ToString());
    }

    [Fact]
    public void MovementAndNoiseTablesFindEqualContentsInOrder() {
        // Keys as PlayerMovement and PlayerAudio build them: {inSpaceSuit, crouched, running}, all with the same hash.
        var table = new Dictionary<bool[], float>(new BoolArrayComparer()) { { new[] { false, true, false }, 0.5f }, { new[] { false, false, true }, 1.5f } };
        // Newly built arrays with equal contents find the stored entries, while the same values in
        // another order are not found.
        Assert.Equal(0.5f, table[new[] { false, true, false }]);
        Assert.Equal(1.5f, table[new[] { false, false, true }]);
        Assert.False(table.ContainsKey(new[] { true, false, false }));
    }
}
