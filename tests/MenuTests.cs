/*
 * Tests the example menu scene by running it through Host and checking the state strings that
 * commands return, the console log and the components found by name. Each test class instance
 * restarts the game in its constructor. Text written to the console after the redirect becomes
 * Log, and Do returns the state line, such as "MainMenu timeScale=1 panels=ExitPanel".
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the example program afresh and catches what the game prints.</summary>
public abstract class GameTest
{
    /// <summary>
    /// Each test gets its own writer, so Log holds only what was printed since this test's start.
    /// </summary>
    readonly StringWriter output = new();
    protected GameTest()
    {
        // The redirect must come before Start, or messages printed during startup would be missed.
        Console.SetOut(output);
        Host.Start();
    }
    protected string Log => output.ToString();
    protected static string Do(string command) => Host.Command(command);
    protected static T Get<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
}

public class MenuTests : GameTest
{
    [Theory]
    [InlineData("PlayButton", "SelectMissionPanel")]
    [InlineData("SettingsButton", "SettingsPanel")]
    [InlineData("ExitButton", "ExitPanel")]
    public void MenuButtonsOpenTheirPanelWithTheClickSound(string button, string panel)
    {
        // Only the opened panel is listed, so the main menu panel is hidden at the same time.
        Assert.Equal("MainMenu timeScale=1 panels=" + panel, Do("click " + button));
        // A count of 1 means the click plays the sound exactly once.
        Assert.Equal(1, Get<AudioSource>("SoundManager").timesPlayed);
    }

    [Fact]
    public void MoreGamesAndRateUsOpenTheStore()
    {
        Do("click MoreGamesButton");
        Do("click RateUsButton");
        Assert.Contains("Open URL https://play.google.com/store/apps/developer?id=Example+Studio", Log);
        Assert.Contains("Open URL https://play.google.com/store/apps/details?id=com.example.sniper.warzone.assault.killer", Log);
        // The store buttons only log; the menu panel stays shown.
        Assert.Equal("MainMenu timeScale=1 panels=MainMenuPanel", Do("frames 1"));
    }

    [Fact]
    public void ExitPanelButtons()
    {
        Do("click ExitButton");
        Do("click NoButton");
        Do("click ExitButton");
        Do("click RateUsButton");
        // The exit panel's rate button links a different store page than the main menu's.
        Assert.Contains("details?id=com.example.sniper.warzone.ninja.killer", Log);
        Assert.Equal("MainMenu timeScale=1 panels=MainMenuPanel", Do("click NoButton"));
        // After the second No, the last logged line is the interstitial message.
        Assert.EndsWith("AdMob interstitial shown" + Environment.NewLine, Log);
        Do("click ExitButton");
        Do("click YesButton");
        Assert.True(Engine.quit);
    }

    [Theory]
    [InlineData("Playbutton", "Scene2")]
    [InlineData("ButtonPlay", "Scene1")]
    public void MissionSelectLoadsTheLevel(string button, string scene)
    {
        Do("click PlayButton");
        // The two button names differ only in letter case, yet load different scenes.
        Assert.StartsWith(scene + " ", Do("click " + button));
    }

    [Fact]
    public void VolumeBarSetsEveryAudioSource()
    {
        Do("click SettingsButton");
        Do("set Volume 0.25");
        Assert.All(GameObject.FindObjectsOfType<AudioSource>(), source => Assert.Equal(0.25f, source.volume));
    }

    [Fact]
    public void DeleteWipesPreferencesAndUnsupportedAdsAreSaid()
    {
        // This message is printed during Start, which is why it appears in Log.
        Assert.Contains("Platform not supported", Log);
        Do("key Delete");
        Assert.Contains("Deleted", Log);
    }

    [Theory]
    [InlineData("SettingsButton")]
    [InlineData("PlayButton")]
    [InlineData("ExitButton")]
    public void EscapeStepsBackToTheMenu(string button)
    {
        Do("click " + button);
        Assert.EndsWith("panels=MainMenuPanel", Do("key Escape"));
        // Escape from a sub-panel returns to the menu, and Escape on the menu opens the exit
        // panel.
        Assert.EndsWith("panels=ExitPanel", Do("key Escape"));
    }

    [Fact]
    public void HeldEscapeStepsOnce()
    {
        Input.SetKey(KeyCode.Escape, true);
        Do("frames 4");
        Input.SetKey(KeyCode.Escape, false);
        // Holding the key over four frames counts as one press, so it ends on the exit panel as a
        // single press would.
        Assert.EndsWith("panels=ExitPanel", Do("frames 1"));
    }

    [Fact]
    public void ClickNoBranchNamesOnlyPlaysTheSound()
    {
        var menu = GameObject.Find("MainMenuPanel");
        // The panel itself is passed as the clicked control, so no button name matches.
        menu.GetComponent<MenuButtons>().OnClick(menu.GetComponent<dfPanel>(), new dfMouseEventArgs());
        Assert.Equal("MainMenu timeScale=1 panels=MainMenuPanel", Do("frames 1"));
        Assert.Equal(1, Get<AudioSource>("SoundManager").timesPlayed);
        Assert.DoesNotContain("Open URL", Log);
    }
}
