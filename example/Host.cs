// The host: does the engine's part that Unity would, loading the scenes, running the frames and
// passing on a player's typed commands.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    public static void Main(string[] args)
    {
        // With no argument the data goes to a runner-data folder under the system temp path, which
        // Start creates if it is absent.
        Start(args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "runner-data"));
        string line;
        // One command is read per input line, until input ends (ReadLine gives null) or
        // Application.hasQuit is set.
        while (!Application.hasQuit && (line = Console.ReadLine()) != null)
            Run(line);
    }

    /// <summary>Starts the game afresh on the data folder: the title scene after one frame.</summary>
    public static void Start(string dataFolder)
    {
        Directory.CreateDirectory(dataFolder);
        Engine.Reset();
        Application.persistentDataPath = dataFolder;
        SceneManager.AddBuilder(0, Scenes.Title);
        SceneManager.AddBuilder(1, Scenes.Level);
        // LoadScene only queues index 0; this Frame builds the title scene, wakes its objects, and
        // runs their first Start, FixedUpdate and Update.
        SceneManager.LoadScene(0);
        Engine.Frame();
    }

    public static void Run(string command)
    {
        // Runs of spaces are dropped, so an empty line has no first word and falls through to the
        // help text.
        string[] word = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (word.FirstOrDefault())
        {
            case "wait":
                // Seconds become frames at 60 per second, rounded: wait 0.5 runs 30 frames and
                // wait 0.01 runs 1, and the loop stops early once the game quits.
                for (int i = (int)Math.Round(float.Parse(word[1], CultureInfo.InvariantCulture) * 60); i > 0 && !Application.hasQuit; i--)
                    Engine.Frame();
                break;
            case "key":
                // This only records the press; scripts see it when a later wait runs frames, and
                // Frame clears the pressed keys at its end.
                Input.Press(Enum.Parse<KeyCode>(word[1]));
                break;
            case "click":
                Click(word[1], word[2], word.ElementAtOrDefault(3));
                break;
            case "show":
                // Active objects are listed in creation order; an object with a Text also shows
                // its string and colour.
                foreach (GameObject o in Engine.objects.Where(o => o.activeInHierarchy))
                {
                    Text text = o.GetComponent<Text>();
                    Console.WriteLine(text == null ? o.name : string.Format("{0}: \"{1}\" {2}", o.name, text.text, text.color));
                }
                break;
            default:
                Console.WriteLine("commands: wait SECONDS | key NAME | click OBJECT METHOD [ARG] | show");
                break;
        }
    }

    /// <summary>What a wired button or toggle does: calls the public method on a component of the active object.</summary>
    private static void Click(string objectName, string methodName, string arg)
    {
        // Only the first active object with that name is used, and the first of its components
        // with a public method of that name gets the call.
        GameObject target = Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == objectName);
        foreach (Component part in target == null ? new Component[0] : target.GetComponents<Component>())
        {
            MethodInfo method = part.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public);
            if (method == null)
                continue;
            // Only the first parameter's type matters. With no parameter nothing is passed. A
            // Component type passes the first matching component of the object named by arg,
            // whether active or not. Any other type converts arg, so a float parameter takes
            // "0.5".
            Type type = method.GetParameters().Select(p => p.ParameterType).FirstOrDefault();
            object value = type == null ? null
                : typeof(Component).IsAssignableFrom(type) ? Engine.objects.First(o => o.name == arg).GetComponents<Component>().First(type.IsInstanceOfType)
                : Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
            method.Invoke(part, type == null ? null : new[] { value });
            return;
        }
        Console.WriteLine("no active object {0} with a method {1}", objectName, methodName);
    }
}
