// The start: plays the Unity player's part on the console. Loads the scene, then reads commands
// from standard input; each runs frames and prints the screen.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    const string Usage = "commands: press KEY | release KEY | mouse 0|1 down|up | touch X Y began|ended | click NAME | type NAME TEXT | wait SECONDS | pause on|off | network off|on | call OBJECT METHOD";

    public static void Main(string[] args)
    {
        // An argument pair such as --platform webglplayer sets Application.platform, matched
        // regardless of case. An unknown name throws here, outside the try, and ends the program.
        int platform = Array.IndexOf(args, "--platform");
        if (platform >= 0 && platform + 1 < args.Length)
            Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[platform + 1], true);

        // One frame runs before the first print, so the opening screen is shown at once.
        MainScene.Load();
        Engine.Frame();
        PrintScreen();
        Console.WriteLine(Usage);

        string line;
        // Input ends the loop at end of stream. Blank lines run no frames and print nothing.
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            // Echoing the trimmed command keeps the output readable as a transcript.
            Console.WriteLine("> " + line.Trim());
            try
            {
                // Any failure in Run is caught here, including a missing word, which indexes past
                // the array end. In that case no frames run, the message and usage are printed,
                // and the screen is still printed after.
                int frames = Run(words);
                for (int i = 0; i < frames; i++)
                    Engine.Frame();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                Console.WriteLine(Usage);
            }
            PrintScreen();
        }
    }

    /// <summary>Carries out one command and gives the number of frames to run after it.</summary>
    static int Run(string[] words)
    {
        switch (words[0])
        {
            // Input commands run one frame so the game reads the change in its next Update.
            case "press":
                Input.PressKey(Key(words[1]));
                return 1;
            case "release":
                Input.ReleaseKey(Key(words[1]));
                return 1;
            case "mouse":
                // Any word but down releases the button.
                if (words[2] == "down")
                    Input.PressMouse(int.Parse(words[1]));
                else
                    Input.ReleaseMouse(int.Parse(words[1]));
                return 1;
            case "touch":
                // Numbers parse with the invariant culture, so 12.5 works whatever the locale. Any
                // phase word but began ends the touch.
                Input.AddTouch(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture),
                    words[3] == "began" ? TouchPhase.Began : TouchPhase.Ended);
                return 1;
            case "click":
                // The button is searched for only on active screens, the latest added first.
                EventSystem.current.Click(Active<Button>(words[1]));
                return 1;
            case "type":
                // Words after the field name are joined with single spaces, so extra spaces in the
                // text collapse to one.
                Active<InputField>(words[1]).Type(string.Join(" ", words.Skip(2)));
                return 1;
            case "wait":
                // Seconds become frames at 60 a second: wait 1.5 runs 90 frames, while wait 0.001
                // rounds to 0 and only prints.
                return (int)Math.Round(double.Parse(words[1], CultureInfo.InvariantCulture) * 60);
            case "pause":
                Engine.SendApplicationPause(words[1] == "on");
                return 1;
            case "network":
                Application.internetReachability = words[1] == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                return 1;
            case "call":
                // GameObject.Find returns only active objects.
                GameObject target = GameObject.Find(words[1]);
                if (target == null)
                    throw new ArgumentException("no active object " + words[1]);
                foreach (Component c in target.GetComponents<Component>())
                {
                    // Walking up the base types with DeclaredOnly finds private methods of base
                    // classes, which one lookup on the derived type misses. Only parameterless
                    // methods match, and the first component that has one wins.
                    for (Type type = c.GetType(); type != null; type = type.BaseType)
                    {
                        MethodInfo method = type.GetMethod(words[2], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                        if (method != null)
                        {
                            // An exception from the method arrives wrapped in a
                            // TargetInvocationException, so the printed message is the wrapper's.
                            method.Invoke(c, null);
                            return 1;
                        }
                    }
                }
                throw new ArgumentException("no method " + words[2] + " on " + words[1]);
        }
        throw new ArgumentException("unknown command " + words[0]);
    }

    static KeyCode Key(string name)
    {
        return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
    }

    /// <summary>The component T on an active object of that name on an active screen, the screens
    /// shown over others first.</summary>
    static T Active<T>(string name) where T : Component
    {
        // Reversing the list searches later screens first. GetComponentsInChildren without its
        // flag skips inactive objects, and the first name match wins.
        T found = UIManager.screens.AsEnumerable().Reverse().Where(s => s.gameObject.activeInHierarchy)
            .SelectMany(s => s.gameObject.GetComponentsInChildren<T>()).FirstOrDefault(c => c.name == name);
        if (found == null)
            throw new ArgumentException("no active " + typeof(T).Name + " named " + name);
        return found;
    }

    static void PrintScreen()
    {
        foreach (UIScreen screen in UIManager.screens.Where(s => s.gameObject.activeInHierarchy))
        {
            Console.WriteLine("== " + screen.name + " ==");
            // Skip(1) drops the screen's own transform, which comes first; only active children
            // are listed.
            foreach (Transform t in screen.gameObject.GetComponentsInChildren<Transform>().Skip(1))
            {
                Button button = t.GetComponent<Button>();
                Text text = t.GetComponent<Text>();
                InputField field = t.GetComponent<InputField>();
                Image image = t.GetComponent<Image>();
                // A button prints its name in brackets, (off) when not interactable, and its
                // sprite name when there is one.
                if (button != null)
                    Console.WriteLine("  [" + t.name + "]" + (button.interactable ? "" : " (off)")
                        + (image != null && image.sprite != null ? " " + image.sprite.name : ""));
                // Empty texts are left out; input fields print even when empty, in quotes.
                if (text != null && text.text != string.Empty)
                    Console.WriteLine("  " + t.name + ": " + text.text);
                if (field != null)
                    Console.WriteLine("  " + t.name + ": \"" + field.text + "\"");
            }
        }

        PlayerController hero = PlayerController.inst;
        // The hero line only appears while the level holder is active in the scene.
        if (hero != null && GameManager.inst.levelLoader.gameObject.activeInHierarchy)
        {
            SkeletonAnimation skeleton = hero.gameObject.GetComponentsInChildren<SkeletonAnimation>().FirstOrDefault();
            // A hidden, dead hero prints (hidden) in place of its animation name.
            Console.WriteLine("Hero: " + hero.transform.position + " " + hero.player.State
                + (hero.gameObject.activeSelf ? " " + (skeleton != null ? skeleton.state.animationName : "") : " (hidden)")
                + (hero.waitForTap ? ", waiting for a tap" : ""));
        }
    }
}
