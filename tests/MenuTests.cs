/*
 * Drives the menu scene through timed frames to check the splash, the main menu's opening state,
 * its panel changes, level loading, quality prefs, settings, links, the exit dialog and loading
 * hints. Open skips the splash by switching the main menu on and stepping one frame, so its Start
 * has run before any assertion. Unlocked counts interactable level buttons, and StartHints starts
 * the ShowHints coroutine by name. Click sounds are checked through the played list on the menu's
 * AudioSource, and links through Application.openedURLs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest
{
    // The main menu shown at once, without waiting for the splash; its Start runs in this frame.
    static MenuScene Open()
    {
        MenuScene m = Menu();
        m.menu.gameObject.SetActive(true);
        Engine.Step();
        return m;
    }

    static int Unlocked(MenuScene m)
    {
        // Only interactable buttons count, so the result matches how many levels the menu treats
        // as unlocked.
        return m.levelButtons.Count(b => b.GetComponent<Button>().interactable);
    }

    static Text StartHints(hintLoading h)
    {
        // StartCoroutine needs the object active in the hierarchy, so the hint's parent is
        // switched on first.
        h.transform.parent.gameObject.SetActive(true);
        h.StartCoroutine("ShowHints");
        return h.hint_text.GetComponent<Text>();
    }

    [Fact]
    public void SplashAsksAnAdFadesAndGivesWayToTheMainMenu()
    {
        MenuScene m = Menu();
        Time.timeScale = 0f; // as a paused level leaves it; the splash must run anyway
        Engine.Step();
        GameObject fade = m.splash.fadePanel;
        Assert.True(fade.activeSelf);
        // With time scale 0, the splash asks for interstitial 0 between 3.9 and 4.1 s and ends its
        // fade between 15.9 and 16.1 s. The main menu replaces it between 17.9 and 18.1 s.
        Engine.Run(3.9f);
        Assert.False(Logged("ConsoliAds: interstitial asked for 0"));
        Engine.Run(0.2f);
        Assert.True(Logged("ConsoliAds: interstitial asked for 0"));
        Engine.Run(11.8f);
        Assert.True(fade.activeSelf);
        Engine.Run(0.2f);
        Assert.False(fade.activeSelf);
        Engine.Run(1.8f);
        Assert.False(m.menu.gameObject.activeSelf);
        Engine.Run(0.2f);
        Assert.True(m.menu.gameObject.activeSelf);
        Assert.False(m.splash.gameObject.activeSelf);
        Assert.True(Logged("ConsoliAds: banner asked for MAINMENU"));
    }

    [Fact]
    public void MainMenuOpensWithBannerHighQualityStaggeredItemsAndTheFirstLevel()
    {
        MenuScene m = Open();
        MainMenuController c = m.menu;
        Assert.True(Logged("ConsoliAds: banner asked for MAINMENU"));
        // The -1 default separates a missing key from a stored 0. With no pref stored, the menu
        // writes 1 and disables the high button.
        Assert.Equal(1, PlayerPrefs.GetInt("Graphics", -1));
        Assert.True(c.lowQ.interactable);
        Assert.False(c.highQ.interactable);
        Assert.False(c.FadePanel.activeSelf);
        // Items appear one after another: the first by 0.3 s, the second still hidden then, and
        // all of them by 0.7 s.
        Engine.Run(0.3f);
        Assert.True(c.MMItems[0].activeSelf);
        Assert.False(c.MMItems[1].activeSelf);
        Engine.Run(0.4f);
        Assert.All(c.MMItems, i => Assert.True(i.activeSelf));
        Assert.Equal(1, Unlocked(m));
        Assert.True(m.levelButtons[0].GetComponent<Button>().interactable);
    }

    [Fact]
    public void MainMenuStartFollowsTheStoredPrefs()
    {
        PlayerPrefs.SetInt("LevelsUnlocked", 3);
        MenuScene m = Open();
        Assert.Equal(3, Unlocked(m));
        Assert.True(m.levelButtons[2].GetComponent<Button>().interactable);
        // Only 0 and 1 touch the quality buttons and the pref.
        PlayerPrefs.SetInt("Graphics", 2);
        m = Open();
        // With 2 stored, both buttons stay interactable and the pref keeps its value of 2.
        Assert.True(m.menu.lowQ.interactable && m.menu.highQ.interactable);
        Assert.Equal(2, PlayerPrefs.GetInt("Graphics"));
    }

    [Fact]
    public void PlayShowsLoadingThenTheLevelSelect()
    {
        MainMenuController c = Open().menu;
        Engine.Run(1f);
        c.PlayButton();
        Assert.Equal("click", c.GetComponent<AudioSource>().played.Single().name);
        Assert.True(c.FadePanel.activeSelf);
        // At 0.9 s the main items are gone and the fade is still up, and by 1.1 s loading has
        // replaced the fade. The ad request and the switch to the level select come between 3.9
        // and 4.1 s, and every level-select item is shown 0.5 s later.
        Engine.Run(0.9f);
        Assert.All(c.MMItems, i => Assert.False(i.activeSelf));
        Assert.False(c.loading.activeSelf);
        Engine.Run(0.2f);
        Assert.False(c.FadePanel.activeSelf);
        Assert.True(c.loading.activeSelf);
        Engine.Run(2.8f);
        Assert.False(Logged("ConsoliAds: interstitial asked for MAINMENU"));
        Assert.True(c.MMPanel.activeSelf);
        Engine.Run(0.2f);
        Assert.True(Logged("ConsoliAds: interstitial asked for MAINMENU"));
        Assert.False(c.loading.activeSelf);
        Assert.False(c.FadePanel.activeSelf);
        Assert.True(c.LSPanel.activeSelf);
        Assert.False(c.MMPanel.activeSelf);
        Engine.Run(0.5f);
        Assert.All(c.LSItems, i => Assert.True(i.activeSelf));
    }

    [Fact]
    public void BackReturnsFromTheLevelSelectToTheMainPanel()
    {
        MainMenuController c = Open().menu;
        Engine.Run(1f);
        c.PlayButton();
        Engine.Run(5f);
        c.BackToMM();
        // Two clicks are expected, one from PlayButton and one from BackToMM.
        Assert.Equal(2, c.GetComponent<AudioSource>().played.Count);
        Assert.True(c.FadePanel.activeSelf);
        // This reverses Play: the level-select items hide first, the panels swap between 0.9 and
        // 1.1 s, and the main items are all back by 1.7 s.
        Engine.Run(0.9f);
        Assert.All(c.LSItems, i => Assert.False(i.activeSelf));
        Assert.True(c.LSPanel.activeSelf);
        Engine.Run(0.2f);
        Assert.False(c.LSPanel.activeSelf);
        Assert.True(c.MMPanel.activeSelf);
        Assert.False(c.FadePanel.activeSelf);
        Engine.Run(0.6f);
        Assert.All(c.MMItems, i => Assert.True(i.activeSelf));
    }

    [Fact]
    public void LoadLevelHidesTheBannerShowsHintsAndLoadsTheScene19sLater()
    {
        Engine.RegisterScene(3, () => Scenes.BuildLevel());
        MenuScene m = Open();
        MainMenuController c = m.menu;
        Text hint = m.hints.hint_text.GetComponent<Text>();
        c.LoadLevel(3);
        Assert.True(c.FadePanel.activeSelf);
        // Loading shows by 1.1 s. The level ad request and the banner hide come between 3.9 and
        // 4.1 s, and a listed hint shows by 7.1 s. Scene 3 loads between 18.9 and 19.1 s,
        // destroying the menu controller.
        Engine.Run(1.1f);
        Assert.False(c.FadePanel.activeSelf);
        Assert.True(c.loading.activeSelf);
        Engine.Run(2.8f);
        Assert.False(Logged("ConsoliAds: banner hidden"));
        Engine.Run(0.2f);
        Assert.True(Logged("ConsoliAds: interstitial asked for LEVEL"));
        Assert.True(Logged("ConsoliAds: banner hidden"));
        // The hint text is still empty at 4.1 s.
        Assert.Equal("", hint.text);
        Engine.Run(3f);
        Assert.Contains(hint.text, m.hints.hints);
        Engine.Run(11.8f);
        Assert.Equal(0, Application.loadedLevel);
        Engine.Run(0.2f);
        Assert.Equal(3, Application.loadedLevel);
        Assert.True(c == null);
    }

    [Fact]
    public void QualityButtonsStoreThePrefThatTheNextMenuReads()
    {
        MainMenuController c = Open().menu;
        // LowQ stores 0 and flips the buttons. A newly opened menu reads that 0 and keeps low
        // disabled, and HighQ then stores 1.
        c.LowQ();
        Assert.Equal(0, PlayerPrefs.GetInt("Graphics", -1));
        Assert.False(c.lowQ.interactable);
        Assert.True(c.highQ.interactable);
        c = Open().menu;
        Assert.False(c.lowQ.interactable);
        c.HighQ();
        Assert.Equal(1, PlayerPrefs.GetInt("Graphics"));
        Assert.True(c.lowQ.interactable);
        Assert.False(c.highQ.interactable);
    }

    [Fact]
    public void SettingsOpensAndClosesItsPanel()
    {
        MainMenuController c = Open().menu;
        // Each call toggles the settings panel.
        c.Settings();
        Assert.True(c.SettingsPanel.activeSelf);
        c.Settings();
        Assert.False(c.SettingsPanel.activeSelf);
    }

    [Fact]
    public void LinksOpenTheirPages()
    {
        MainMenuController c = Open().menu;
        c.PrivacyPolicy();
        c.More();
        c.Rate();
        List<string> u = Application.openedURLs;
        // URLs are recorded in call order. Three links are opened, but only two clicks are
        // expected.
        Assert.Equal(3, u.Count);
        Assert.Contains("privacy", u[0]);
        Assert.Contains("/dev?", u[1]);
        Assert.Contains("/details?", u[2]);
        Assert.Equal(2, c.GetComponent<AudioSource>().played.Count);
    }

    [Fact]
    public void EscapeOpensTheExitDialogOnceAndCloseResumes()
    {
        exit e = Open().exitDialog;
        Input.PressKey(KeyCode.Escape);
        Engine.Step();
        Assert.True(e.ExitPanel.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        // A second Escape while the dialog is open keeps it open and does not ask for interstitial
        // 7 again.
        Input.PressKey(KeyCode.Escape);
        Engine.Step();
        Assert.True(e.ExitPanel.activeSelf);
        Assert.Single(Engine.Log.FindAll(l => l == "ConsoliAds: interstitial asked for 7"));
        e.exitclose();
        Assert.False(e.ExitPanel.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        e.Quit();
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void TheFirstExitDialogSurvivesLoadsAndPausesEachLevelsPlayer()
    {
        // A second menu's own exit dialog is destroyed within a step, so only the first survives.
        // That first dialog then pauses the loaded level's controller.
        exit e = Open().exitDialog;
        Menu();
        Engine.Step();
        Assert.True(Scenes.menu.exitDialog == null);
        Level();
        Assert.True(e != null);
        e.Exit();
        Assert.Equal(0f, Scenes.level.controller.timeScale);
        e.exitclose();
        Assert.Equal(1f, Scenes.level.controller.timeScale);
        Level(); // the player it held is gone; the new one is found by tag
        // In the new level, Escape reaches the newly found player and sets its controller scale to
        // 0.
        Input.PressKey(KeyCode.Escape);
        Engine.Step();
        Assert.True(e.ExitPanel.activeSelf);
        Assert.Equal(0f, Scenes.level.controller.timeScale);
    }

    [Fact]
    public void LinearHintsGoInOrderAndWrapInRealTimeWhilePaused()
    {
        MenuScene m = Menu();
        Engine.Step();
        // The order is linear and time is frozen. After 0.1 s of setup, each 3 s cycle shows the
        // next hint and wraps after the third, giving hints 1, 2, 0, 1.
        m.hints.isLinear = true;
        Time.timeScale = 0f;
        Text t = StartHints(m.hints);
        Engine.Run(0.1f);
        var shown = new List<string>();
        for (int i = 0; i < 4; i++)
        {
            Engine.Run(3f);
            shown.Add(t.text);
        }
        string[] h = m.hints.hints;
        Assert.Equal(new[] { h[1], h[2], h[0], h[1] }, shown);
    }

    [Fact]
    public void RandomHintsShowAHintEveryCycle()
    {
        MenuScene m = Menu();
        Engine.Step();
        Text t = StartHints(m.hints);
        Engine.Run(1.5f);
        var seen = new HashSet<string>();
        for (int i = 0; i < 12; i++)
        {
            // The text is cleared each cycle, so a hint must be written again every time, and all
            // three hints show up within 12 cycles.
            t.text = "";
            Engine.Run(3f);
            Assert.Contains(t.text, m.hints.hints);
            seen.Add(t.text);
        }
        Assert.Equal(3, seen.Count);
    }
}
