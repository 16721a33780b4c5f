using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play {
    [Fact]
    public void MenuOpensWithSavedGold() {
        PlayerPrefs.SetInt("Gold", 300);
        Host.Load(0);
        Assert.Equal("300", Find<Text>("StartGold").text);
    }
}
