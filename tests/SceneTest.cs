using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the host afresh and loads the example's scenes, built from the real classes.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        Engine.Reset();
        Scenes.Register();
    }

    /// <summary>Loads the level (build index 1) and runs its first frame.</summary>
    protected static LevelScene Level()
    {
        Engine.LoadScene(1);
        Engine.Step();
        return Scenes.level;
    }

    /// <summary>Loads the main menu (build index 0).</summary>
    protected static MenuScene Menu()
    {
        Engine.LoadScene(0);
        return Scenes.menu;
    }

    protected static bool Logged(string line)
    {
        return Engine.Log.Contains(line);
    }
}
