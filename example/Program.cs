// The start: does the engine's part. It loads the scene "menu", runs frames and turns typed commands into input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Command-line host: each typed line goes through Execute, which runs it against the live scene
/// objects and reports what happened.
/// </summary>
public static class Program
{
    /// <summary>
    /// Scene builders are registered first so that Load can find "menu"; the loop stops at end of
    /// input, on a "quit" line, or once Engine.quit is set.
    /// </summary>
    public static void Main()
    {
        Scenes.Register();
        Engine.Load("menu");
        Console.WriteLine("Scene menu. Commands: click NAME, key NAME, move X Z, slide NAME V, wait S, screen, quit");
        string line;
        // Engine.quit is tested before ReadLine, so no further line is read after the game quits
        // during a command.
        while (!Engine.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
            Console.WriteLine(Execute(line));
    }

    /// <summary>
    /// Splitting drops empty entries, so extra spaces do nothing and a blank line gives "". A
    /// missing argument or a bad number becomes a message instead of an exception: "move 1" reads
    /// words[2] and returns "missing argument: move 1". Any other exception still propagates.
    /// </summary>
    public static string Execute(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Engine.loads is compared before and after the command, so any scene load the command set
        // off is reported after its result.
        int loads = Engine.loads;
        string result;
        try { result = words.Length == 0 ? "" : Run(words); }
        catch (IndexOutOfRangeException) { result = "missing argument: " + line; }
        catch (FormatException) { result = "not a number: " + line; }
        if (Engine.loads != loads) result += "\nscene " + Engine.scene + " loaded";
        if (Engine.quit) result += "\nthe game quit";
        return result;
    }

    static string Run(string[] words)
    {
        switch (words[0])
        {
            case "click":
                return Click(words[1]);
            case "key":
                // Enum.TryParse with no ignoreCase flag is case-sensitive, and it also accepts
                // numeric text, so "key 32" parses to the KeyCode whose value is 32.
                if (!Enum.TryParse(words[1], out KeyCode key)) return "no key " + words[1];
                Engine.Press(key);
                // One frame runs after the press, so the scripts' Update methods see the key in
                // that frame.
                Engine.Frame();
                return "pressed " + key;
            case "move":
                // No frame runs here: the stick position only takes effect in frames run by later
                // key, click or wait commands.
                Engine.SetAxis("Horizontal", Number(words[1]));
                Engine.SetAxis("Vertical", Number(words[2]));
                return "stick at " + words[1] + " " + words[2];
            case "slide":
                Slider slider = Find<Slider>(words[1]);
                if (!slider) return "no slider " + words[1];
                slider.value = Number(words[2]);
                return words[1] + " set to " + words[2];
            case "wait":
                Engine.Run(Number(words[1]));
                return "waited " + words[1] + " s";
            case "screen":
                return Screen();
        }
        return "unknown command " + words[0];
    }

    static float Number(string text)
    {
        // The invariant culture makes "0.5" parse on every locale; "0,5" throws FormatException,
        // which Execute turns into "not a number".
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    static T Find<T>(string name) where T : Component
    {
        // Gives the first component whose object has this name, or null if none does; callers test
        // the result with Unity's Object truth check.
        return Object.FindObjectsOfType<T>().FirstOrDefault(x => x.name == name);
    }

    static string Click(string name)
    {
        // Only buttons that are enabled and interactable can be clicked; if several share a name,
        // the first one found wins.
        Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name && b.interactable && b.enabled);
        if (!button) return "no active button " + name;
        // A throwing listener is logged rather than propagated, so the frame still runs and the
        // reply is still "clicked".
        try { button.onClick.Invoke(); }
        catch (Exception e) { Debug.LogException(e); }
        Engine.Frame();
        return "clicked " + name;
    }

    static string Screen()
    {
        var texts = Object.FindObjectsOfType<Text>().Select(t => t.name + ": " + t.text)
            .Concat(Object.FindObjectsOfType<TextMesh>().Select(t => t.name + ": " + t.text));
        var buttons = Object.FindObjectsOfType<Button>().Where(b => b.interactable && b.enabled).Select(b => b.name);
        // && binds tighter than ||, so every Player-tagged object is listed. Objects with a
        // collider are listed too, unless their parent is tagged Player, which hides the searchers
        // attached to the player.
        var things = Engine.Objects.Where(o => o.tag == "Player" || o.GetComponent<Collider>() != null
            && (o.transform.parent == null || o.transform.parent.tag != "Player"));
        return "scene " + Engine.scene + ", time scale " + Time.timeScale
            + "\ntexts:\n  " + string.Join("\n  ", texts.Select(t => t.Replace("\n", " ")))
            + "\nbuttons: " + string.Join(", ", buttons)
            + "\nsliders: " + string.Join(", ", Object.FindObjectsOfType<Slider>().Select(s => s.name + " " + s.value.ToString("0.00")))
            + "\nobjects:\n  " + string.Join("\n  ", things.Select(o => o.name + " " + o.transform.position));
    }
}
