/*
 * Checks that touching the level target locks movement at once, then, between 1.9 and 2.1 s later,
 * shows the complete panel, hides the in-game UI, stores 2 unlocked levels and logs interstitial
 * request 4.
 */
using UnityEngine;
using Xunit;

public class LevelFlowTests : SceneTest
{
    [Fact]
    public void ReachingTheTargetCompletesTheLevelAndUnlocksTheNext()
    {
        LevelScene l = Level();
        Scenes.Touch(l.player, l.target);
        Assert.True(l.controller.LockMovement);
        Engine.Run(1.9f);
        Assert.False(l.ui.LevelCompletePanel.activeSelf);
        Engine.Run(0.2f);
        Assert.True(l.ui.LevelCompletePanel.activeSelf);
        Assert.False(l.ui.InGameUI.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("LevelsUnlocked"));
        Assert.True(Logged("ConsoliAds: interstitial asked for 4"));
    }
}
