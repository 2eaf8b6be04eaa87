/*
 * Shared helpers for the tests. The static constructor registers the scenes once. Menu and Game
 * reset state, then load a scene. Do passes each command to Program.Execute and joins the replies
 * with newlines. Parallel runs are disabled, because StaticData, PlayerPrefs, Time.timeScale and
 * Console output are shared by every test.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from cleared prefs and a fresh scene of the example.
public static class Play
{
    static Play()
    {
        Scenes.Register();
    }

    static void Fresh(int level)
    {
        PlayerPrefs.DeleteAll();
        StaticData.Init();
        StaticData.LoadDefault();
        StaticData.MissionLevel = level;
        Time.timeScale = 1;
        Engine.SetAxis("Horizontal", 0);
        Engine.SetAxis("Vertical", 0);
    }

    public static void Menu(int level = 1)
    {
        Fresh(level);
        Engine.Load("menu");
    }

    public static void Game(int level, bool tutorial = false)
    {
        Fresh(level);
        // The tutorial flag is saved before loading, so the game scene sees it.
        StaticData.TutorialCompleted = !tutorial;
        StaticData.Save();
        Engine.Load("game");
        // Game runs one frame after loading, which Menu does not.
        Engine.Frame();
    }

    public static string Do(params string[] commands)
    {
        return string.Join("\n", commands.Select(Program.Execute));
    }

    public static T Find<T>(string name) where T : Component
    {
        // First throws when no object of that type has the name.
        return Object.FindObjectsOfType<T>().First(x => x.name == name);
    }

    public static string Text(string name)
    {
        return Find<UnityEngine.UI.Text>(name).text;
    }

    public static MainConroller Main { get { return MainConroller.Instance; } }
    public static PlayerController Player { get { return PlayerController.Instance; } }

    public static NPCBehaviour[] Bots(string key)
    {
        return Object.FindObjectsOfType<NPCBehaviour>().Where(b => b.task_keys.Contains(key)).ToArray();
    }

    // Walks the player with the stick for the given seconds.
    public static void Walk(float x, float z, float seconds)
    {
        // The final "move 0 0" releases the stick, so later commands start still.
        Do("move " + x + " " + z, "wait " + seconds, "move 0 0");
    }

    public static void HitUntil(System.Func<bool> done)
    {
        // At most 40 rounds, 4 simulated seconds. It stops once done holds and does not fail if
        // done never does.
        for (int i = 0; i < 40 && !done(); i++)
            Do("click Action", "wait 0.1");
    }
}
