using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// The host: plays the engine's part of loading the game's scenes and passing on a player's
/// input. It reads typed commands until "quit" or the end of input:
///   tap PATH       a finished touch on the visible control whose name path ends with PATH
///   tap PATH #N    the same on the Nth visible control on that path, in screen order
///   wait SECONDS   runs the game that long
///   screen         prints the visible controls of every root
///   enter NAME     the car enters the trigger of that name
///   hit SPEED      the car hits something at that speed (metres a second)
///   drive SPEED    the car's speed along its forward direction while the player drives
///   special TYPE PERCENT, special end   begins a special ability at that strength, ends it
/// The player's progress lives in the folder given as the first argument.
/// </summary>
public static class Program
{
    const float SettleTime = 0.5f;

    /// <summary>
    /// What the driving controls ask for: the car's speed in metres a second, and whether a
    /// special ability is held.
    /// </summary>
    static float s_DriveSpeed;
    static bool s_SpecialHeld;

    public static void Main(string[] args)
    {
        string folder = args.Length > 0 ? args[0] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".stuntgame");
        Console.WriteLine("Player data in " + Path.GetFullPath(folder));
        Engine.Reset(folder);
        // The player's own accounts, for the social posts.
        Prime31.Facebook.instance.users["1"] = new System.Collections.Hashtable { { "name", "Player" }, { "gender", "female" }, { "locale", "en_GB" } };
        Prime31.Facebook.instance.loginId = "1";
        Prime31.TwitterAndroid.account = "player";
        Scenes.Register();
        Application.LoadLevel(Scenes.menu);
        Run(SettleTime);

        string line;
        while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(new char[] { ' ' }, 2);
            string argument = words.Length > 1 ? words[1].Trim() : string.Empty;
            switch (words[0])
            {
                case "quit":
                    return;
                case "tap":
                    Tap(argument);
                    break;
                case "wait":
                    Run(float.Parse(argument, CultureInfo.InvariantCulture));
                    break;
                case "screen":
                    foreach (NuiRoot root in NuiRoot.roots)
                    {
                        Print(root, string.Empty);
                    }
                    break;
                case "enter":
                    Enter(argument);
                    break;
                case "hit":
                    Hit(float.Parse(argument, CultureInfo.InvariantCulture));
                    break;
                case "drive":
                    s_DriveSpeed = float.Parse(argument, CultureInfo.InvariantCulture);
                    break;
                case "special":
                    Special(argument);
                    break;
                case "":
                    break;
                default:
                    Console.WriteLine("Commands: tap PATH [#N], wait SECONDS, screen, enter NAME, hit SPEED, drive SPEED, special TYPE PERCENT, special end, quit");
                    break;
            }
        }
    }

    /// <summary>
    /// Runs the game that long. Before each frame the host plays the driving controls and the
    /// engine's physics: while the player drives, the car goes at the speed asked for along its
    /// forward direction, and a special ability held is continued.
    /// </summary>
    static void Run(float seconds)
    {
        int frames = (int)Math.Round(seconds / Engine.frameTime);
        for (int i = 0; i < frames && !Engine.quitRequested; i++)
        {
            if (Car.comp != null && Car.PlayerIsInControl)
            {
                Car.comp.rigidbody.velocity = Car.comp.transform.forward * s_DriveSpeed;
                Car.comp.transform.position += Car.comp.rigidbody.velocity * Engine.frameTime;
            }
            if (s_SpecialHeld && SpecialType.comp != null)
            {
                SpecialType.comp.ContinueUse();
            }
            Engine.Frame();
        }
    }

    static string Label(NuiControl control)
    {
        NuiText text = control as NuiText;
        return (control.name ?? (text != null ? text.text : string.Empty)).Replace("\n", " ");
    }

    static void Print(NuiControl control, string indent)
    {
        if (control.hidden)
        {
            return;
        }
        NuiText text = control as NuiText;
        string line = indent + Label(control);
        if (text != null && control.name != null && text.text != control.name)
        {
            line += " \"" + text.text.Replace("\n", " ") + "\"";
        }
        if (control.locked)
        {
            line += " [locked]";
        }
        if (control.disabled)
        {
            line += " [disabled]";
        }
        Console.WriteLine(line);
        foreach (NuiControl child in control.children)
        {
            Print(child, indent + "  ");
        }
    }

    static void Visible(NuiControl control, string path, List<KeyValuePair<string, NuiControl>> found)
    {
        if (control.hidden)
        {
            return;
        }
        path = path + "/" + Label(control);
        found.Add(new KeyValuePair<string, NuiControl>(path, control));
        foreach (NuiControl child in control.children)
        {
            Visible(child, path, found);
        }
    }

    static void Tap(string path)
    {
        int hash = path.LastIndexOf(" #");
        int nth = hash < 0 ? 0 : int.Parse(path.Substring(hash + 2));
        path = hash < 0 ? path : path.Substring(0, hash);
        List<KeyValuePair<string, NuiControl>> found = new List<KeyValuePair<string, NuiControl>>();
        foreach (NuiRoot root in NuiRoot.roots)
        {
            Visible(root, string.Empty, found);
        }
        // The Nth control on the path when one is asked for; else a control that takes touches
        // wins over one that is disabled or locked, and among them the most recently made root is
        // on top.
        KeyValuePair<string, NuiControl> tapped = default(KeyValuePair<string, NuiControl>);
        int count = 0;
        foreach (KeyValuePair<string, NuiControl> entry in found)
        {
            if (entry.Key.EndsWith("/" + path.Trim('/')) && (nth > 0 ? ++count == nth : tapped.Value == null || !entry.Value.disabled && !entry.Value.locked))
            {
                tapped = entry;
            }
        }
        if (tapped.Value == null)
        {
            Console.WriteLine("No visible control at " + path);
            return;
        }
        Console.WriteLine("tap " + tapped.Key);
        tapped.Value.TouchEnded(new CustomTouch(tapped.Value.position));
        Run(SettleTime);
    }

    static void Enter(string name)
    {
        GameObject trigger = GameObject.Find(name);
        if (trigger == null || Car.comp == null)
        {
            Console.WriteLine("No car and trigger " + name);
            return;
        }
        trigger.SendMessage("OnTriggerEnter", Car.comp.GetComponent<Collider>());
        Run(SettleTime);
    }

    static void Hit(float speed)
    {
        if (Car.comp == null)
        {
            Console.WriteLine("No car");
            return;
        }
        Car.comp.SendMessage("OnCollisionEnter", new Collision(new Vector3(0f, 0f, speed)));
        Run(SettleTime);
    }

    /// <summary>
    /// "TYPE PERCENT" begins the special ability of that CarPartData.specialType name at that
    /// strength and holds it; "end" ends it.
    /// </summary>
    static void Special(string argument)
    {
        if (SpecialType.comp == null)
        {
            Console.WriteLine("No car");
            return;
        }
        string[] words = argument.Split(' ');
        s_SpecialHeld = words[0] != "end";
        if (s_SpecialHeld)
        {
            SpecialType.comp.BeginUse(0, (CarPartData.specialType)Enum.Parse(typeof(CarPartData.specialType), words[0]), int.Parse(words[1]));
        }
        else
        {
            SpecialType.comp.EndUse();
        }
        Run(SettleTime);
    }
}
