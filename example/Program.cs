// The start: plays Unity's part for a short session on the engine stand-in, as a user would, and
// prints what the screen shows and what the stand-ins logged.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Engine.Reset();
        Engine.Echo = true;
        // Register must come before LoadScene(0). It ties the scene builders to build indexes 0
        // and 1, and Scenes.menu stays null until index 0 has been built.
        Scenes.Register();

        Show("Game starts: main menu scene (build index 0), splash", () => Engine.LoadScene(0));
        Show("18 s later the splash has given way to the main menu", () => Engine.Run(18.5f));
        // The steps share one session and run in order, and each uses objects that earlier steps
        // built. Scenes.level can be used only after the level at build index 1 has loaded.
        Show("Play pressed", () => { Scenes.menu.menu.PlayButton(); Engine.Run(5f); });
        Show("Level 1 picked: loading screen and hints", () => { Scenes.menu.menu.LoadLevel(1); Engine.Run(10f); });
        Show("Level 1 loaded (build index 1): title card", () => Engine.Run(10f));
        Show("Title gone: tutorial intro", () => Engine.Run(7.5f));
        Show("The player walks into the target", () => { Scenes.Touch(Scenes.level.player, Scenes.level.target); Engine.Run(3f); });
        Show("Main menu chosen from the level-complete panel", () => { Scenes.level.ui.GoToMainMenu(); Engine.Run(19f); });
    }

    static void Show(string step, Action act)
    {
        Console.WriteLine("== " + step);
        act();
        // Build index 0 is the menu; any other index is described from the level's canvas.
        if (Application.loadedLevel == 0)
        {
            Console.WriteLine("   screen: " + Scenes.Screen(Scenes.menu.canvas));
            string open = string.Join(" ", Scenes.menu.levelButtons.Where(b => b.GetComponent<UnityEngine.UI.Button>().interactable).Select(b => b.name));
            // A missing LevelsUnlocked key prints as 1, the default passed to GetInt.
            Console.WriteLine("   open level buttons: " + open + "   (LevelsUnlocked = " + PlayerPrefs.GetInt("LevelsUnlocked", 1) + ")");
        }
        else
        {
            Console.WriteLine("   screen: " + Scenes.Screen(Scenes.level.canvas));
        }
    }
}
