/*
 * Drives the game from a text script: Main starts the local push server, gives its address to the
 * scene builder, loads the splash scene and steps one frame, then echoes each non-blank input line
 * and passes it to Commands.Run. Run turns the line into engine input such as touches, tilt, key
 * releases, mouse axes, contacts or particle hits, then steps frames, while show only prints. Find
 * resolves every object name the commands take. A touch added by press stays in Engine.Touches
 * across later commands until lift ends and clears it.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The start: does the engine's part. It runs the push stand-in on this machine, loads Splash, runs frames and
/// reads one command a line from standard input until it ends (see README).
/// </summary>
public static class Program
{
    public static void Main()
    {
        using (var push = new Stubs.PushServer())
        {
            // This must come before the menu is built, since Scenes.Menu copies PushUrl onto its
            // push component at that moment.
            Scenes.PushUrl = push.Url;
            Scenes.Register();
            Engine.Load("Splash");
            Engine.Frame();
            string line;
            // ReadLine gives null at end of input, which ends the loop and disposes the server.
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length > 0)
                {
                    Console.WriteLine("> " + line.Trim());
                    // Bad input is reported and the loop goes on: a missing word throws
                    // IndexOutOfRangeException, a bad number FormatException, an unknown object or
                    // key name ArgumentException, and an unknown control field
                    // NullReferenceException; any other exception type ends the program.
                    try
                    {
                        Commands.Run(line);
                    }
                    catch (Exception e) when (e is InvalidOperationException || e is ArgumentException || e is FormatException || e is IndexOutOfRangeException || e is NullReferenceException)
                    {
                        Console.WriteLine("Cannot do that: " + e.Message);
                    }
                }
            }
        }
    }
}

/// <summary>
/// The user's taps, touches, tilt, keys, mouse and contacts as typed commands; each but show runs a frame.
/// </summary>
public static class Commands
{
    /// <summary>
    /// Cases that break share the one frame at the end; hold, hits, wait, show and unknown words
    /// return, so they add none. "tap Play" finds Play, sends it OnClick and steps one frame.
    /// </summary>
    public static void Run(string line)
    {
        string[] a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (a[0])
        {
            case "tap":
                GameObject target = Find(a[1]);
                // A switched-off collider takes no clicks.
                if (target.GetComponent<Collider>() == null || target.GetComponent<Collider>().enabled)
                {
                    // An object with no collider at all is clicked too; only a present but
                    // disabled collider blocks the message.
                    target.SendMessage("OnClick");
                }
                break;
            case "hold":
                // More than three words means a point, as in "hold 100 200 1.5"; otherwise the
                // second word is a control field name, as in "hold LiftUp 2". The last word is
                // always the seconds.
                Hold(a.Length > 3 ? new Vector2(F(a[1]), F(a[2])) : Center(a[1]), F(a[a.Length - 1]));
                return;
            case "press":
                // The touch goes in as Stationary with no Began phase and stays through later
                // commands until lift.
                Engine.Touches.Add(new Touch { position = a.Length > 2 ? new Vector2(F(a[1]), F(a[2])) : Center(a[1]), phase = TouchPhase.Stationary });
                break;
            case "lift":
                // Held touches keep their positions but turn Ended for one frame, then the list
                // empties and the shared frame below runs with none, so lift steps two frames.
                for (int i = 0; i < Engine.Touches.Count; i++)
                {
                    Engine.Touches[i] = new Touch { position = Engine.Touches[i].position, phase = TouchPhase.Ended };
                }
                Engine.Frame();
                Engine.Touches.Clear();
                break;
            case "tilt":
                Engine.Acceleration = new Vector3(F(a[1]), 0, 0);
                break;
            case "key":
                // Matched case-insensitively, so "key escape" gives KeyCode.Escape, sent as a key
                // release.
                Engine.KeyUp((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true));
                break;
            case "mouse":
                Engine.Axes["Mouse X"] = F(a[1]);
                Engine.Axes["Mouse Y"] = F(a[2]);
                break;
            case "enter":
            case "exit":
                Engine.Contact(Find(a[1]), Find(a[2]), a[0] == "enter");
                break;
            case "hits":
                int landed = 0;
                // The count is parsed again on each pass; "hits A B 3" steps three frames and
                // prints how many of the three ParticleHit calls returned true.
                for (int i = 0; i < int.Parse(a[3]); i++)
                {
                    landed += Engine.ParticleHit(Find(a[1]), Find(a[2])) ? 1 : 0;
                    Engine.Frame();
                }
                Console.WriteLine(landed + " particles landed");
                return;
            case "menu":
                // The item is every word after the object name rejoined with single spaces, so
                // "menu Inventory Reset all" looks for the item "Reset all".
                ContextMenu(Find(a[1]), string.Join(" ", a.Skip(2)));
                break;
            case "wait":
                Engine.Run(F(a[1]));
                return;
            case "show":
                // Printing steps no frame; the rest of the line is rejoined, so names with spaces
                // work.
                Console.Write(a.Length > 1 ? Describe(Find(string.Join(" ", a.Skip(1)))) : Screen());
                return;
            default:
                Console.WriteLine("Unknown command: " + a[0]);
                return;
        }
        Engine.Frame();
    }

    // An active object by name or path; "Name#2" is the second one of that name.
    public static GameObject Find(string name)
    {
        // "Crane#2" gives the name Crane and index 1; no '#' gives 0, "#0" gives -1, and "#x"
        // throws FormatException.
        string[] parts = name.Split('#');
        int index = parts.Length > 1 ? int.Parse(parts[1]) - 1 : 0;
        // Matches the exact name or a path ending in "/" plus the name, among objects active in
        // the hierarchy in Engine.Objects order; an index past the matches or below zero yields
        // null, hence the ArgumentException.
        return Engine.Objects.Where(g => g.activeInHierarchy && (g.name == parts[0] || Engine.PathOf(g).EndsWith("/" + parts[0]))).ElementAtOrDefault(index)
            ?? throw new ArgumentException("no active object named " + name);
    }

    // A finger held on a point for some seconds beside the pressed ones: it lands, stays, and lifts on the last frame.
    static void Hold(Vector2 point, float seconds)
    {
        // With a frame time of 0.02 s, 1 second gives 50 frames, and 0 seconds still gives 1.
        int frames = Math.Max(1, (int)Math.Round(seconds / Engine.FrameTime));
        for (int i = 0; i < frames; i++)
        {
            // The last-frame test comes first, so a one-frame hold sends Ended and never Began.
            TouchPhase phase = i == frames - 1 ? TouchPhase.Ended : i == 0 ? TouchPhase.Began : TouchPhase.Stationary;
            Engine.Touches.Add(new Touch { position = point, phase = phase });
            Engine.Frame();
            // Removes only the touch added just above, which follows any pressed touches, so those
            // stay.
            Engine.Touches.RemoveAt(Engine.Touches.Count - 1);
        }
        Engine.Frame();
    }

    // The middle of one of the current machine's on-screen controls, in touch coordinates (y up).
    static Vector2 Center(string control)
    {
        ControlsUI ui = UnityEngine.Object.FindObjectOfType<ControlsUI>();
        Rect area = ((TouchScreenVal)ui.GetType().GetField(control).GetValue(ui)).Area;
        // GUI areas count y downward, so y is flipped: LiftUp at (40, 400, 120, 120) has centre
        // (100, 460), which on a 720-pixel-high screen becomes (100, 260).
        return new Vector2(area.center.x, UnityEngine.Screen.height - area.center.y);
    }

    static void ContextMenu(GameObject go, string item)
    {
        foreach (Component c in go.GetComponents<Component>())
        {
            // Every public method whose ContextMenu item equals the text runs with no arguments;
            // no match does nothing, and several matches all run.
            foreach (MethodInfo m in c.GetType().GetMethods().Where(m => m.GetCustomAttribute<ContextMenu>()?.Item == item))
            {
                m.Invoke(c, null);
            }
        }
    }

    static float F(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    // What is on screen: the active labels, buttons, contracts, fades and on-screen controls.
    static string Screen()
    {
        var inventory = UnityEngine.Object.FindObjectOfType<InventoryController>();
        var audio = UnityEngine.Object.FindObjectOfType<AudioManagerController>();
        float music = 0, sound = 0;
        // Coins and cash need an InventoryController; the volumes need an AudioManagerController
        // and both mixer reads to succeed, and SFXVol is read only if MusicVol was.
        string text = string.Format("Scene {0}, {1:F1} s{2}{3}\n", Engine.SceneName, Time.time,
            inventory == null ? "" : ", coins " + inventory.Coins + ", cash " + inventory.Cash,
            audio != null && audio.MasterMixer.GetFloat("MusicVol", out music) && audio.MasterMixer.GetFloat("SFXVol", out sound) ? ", music " + music + " dB, sound " + sound + " dB" : "");
        foreach (GameObject go in Engine.Objects.Where(g => g.activeInHierarchy))
        {
            string path = Engine.PathOf(go);
            foreach (Component c in go.GetComponents<Component>())
            {
                if (c is UILabel && ((UILabel)c).text != "" && !Hidden(go))
                {
                    text += string.Format("  {0}: \"{1}\"\n", path, ((UILabel)c).text);
                }
                else if (c is UIButton)
                {
                    text += string.Format("  {0} [button{1}]\n", path, ((UIButton)c).isEnabled ? "" : ", disabled");
                }
                else if (c is MissionButton)
                {
                    MissionDTO dto = ((MissionButton)c).Dto;
                    // Before any step is done, Contract("Level2", 0, 1, 1000, 500,
                    // Job(MissionType.STEAMROLLER, 3)) prints "[contract Level2: STEAMROLLER 3; 1
                    // coins, 1000 cash, 500 XP]".
                    text += string.Format("  {0} [contract {1}: {2}; {3} coins, {4} cash, {5} XP{6}]\n", path, dto.SceneName,
                        string.Join(", ", dto.Steps.Select(s => s.TypeVehicle + " " + s.Amount + (s.IsCompleted ? " done" : ""))),
                        dto.CoinReward, dto.CashReward, dto.Xp, dto.LevelWon ? ", won, paying in " + ((MissionButton)c).Timer.Label.text : "");
                }
                else if (c is InGameObjective && ((InGameObjective)c).Icon.sprite2D != null)
                {
                    text += string.Format("  {0} [objective icon {1}]\n", path, ((InGameObjective)c).Icon.sprite2D.name);
                }
                else if (c is StepUI)
                {
                    StepUI step = (StepUI)c;
                    text += string.Format("  {0} [step {1}: \"{2}\", {3}]\n", path, step.VehicleImage.sprite2D.name, step.Description, step.CompletedImage.sprite2D.name);
                }
                else if (c is TweenAlpha && ((TweenAlpha)c).value > 0 && ((TweenAlpha)c).value < 1 || c is CarUserControl)
                {
                    // The && binds before ||, so this covers an object mid-fade, alpha strictly
                    // between 0 and 1, or any object with CarUserControl.
                    text += Describe(go);
                }
            }
        }
        foreach (var drawn in GUI.Drawn.Where(d => d.Value != null))
        {
            text += string.Format("  control {0} at ({1}, {2})\n", drawn.Value.name, drawn.Key.x, drawn.Key.y);
        }
        return text;
    }

    // A label faded out, or tweened back to where it hides, is not on screen.
    static bool Hidden(GameObject go)
    {
        TweenAlpha fade = go.GetComponent<TweenAlpha>();
        TweenPosition move = go.GetComponent<TweenPosition>();
        // The checks are exact: alpha 0, or a position tween standing at its from value, like the
        // level's "Step completed!" banner built with both at (0, 500, 0).
        return fade != null && fade.value == 0 || move != null && move.value == move.from;
    }

    // One object: where it is and the public state of its parts.
    static string Describe(GameObject go)
    {
        Transform t = go.transform;
        string text = string.Format("  {0}: position {1}, local {2}, angles {3}, local angles {4}\n", Engine.PathOf(go), t.position, t.localPosition, t.eulerAngles, t.localEulerAngles);
        foreach (Component c in go.GetComponents<Component>().Where(c => !(c is Transform)))
        {
            // Only fields declared by types in the global namespace, and only value types and
            // strings, so references such as GameObject are left out.
            text += "    " + c.GetType().Name + ":" + string.Concat(c.GetType().GetFields().Where(f => f.DeclaringType.Namespace == null && (!f.FieldType.IsClass || f.FieldType == typeof(string)))
                .Select(f => " " + f.Name + "=" + f.GetValue(c))) + "\n";
        }
        if (go.GetComponent<ImageEffectBase>() != null && Graphics.LastMaterial != null)
        {
            text += string.Format("    drawn through {0}: {1}; {2} blits so far\n", Graphics.LastMaterial.shader, string.Join(", ", Graphics.LastMaterial.Properties.Select(p => p.Key + "=" + p.Value)), Graphics.Blits);
        }
        return text;
    }
}
