// The player's input as typed commands (shared/HOST.md lists them): each one sets the engine stand-in's input state,
// lets game time pass, presses an on-screen button or prints what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using XInputDotNetPure;

public class Commands
{
    /// <summary>
    /// One frame at 60 frames per second, about 0.0167 s. Each frame the host runs, here and in
    /// Wait, advances time by exactly this much.
    /// </summary>
    public const float FrameTime = 1f / 60f;

    /// <summary>Registers the scenes and loads the first one, as the player starts the game.</summary>
    public Commands()
    {
        // Register fills Engine.Scenes with the builders, including Welcome, before the first load
        // asks for one.
        Scenes.Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene("Welcome");
        // One frame runs before any command is read, so the first command meets a scene that has
        // already had a frame.
        Engine.RunFrame(FrameTime);
    }

    public void Run(string line)
    {
        // Everything after the first '#' is dropped and runs of spaces collapse. For example, "
        // wait 1  # warm up" gives ["wait", "1"]. An empty or comment-only line does nothing.
        string[] words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        // A missing word, a bad number, an unknown enum name or a null lookup prints one message
        // and the session goes on. Other exceptions are not caught here.
        try
        {
            Run(words);
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is NullReferenceException)
        {
            Console.WriteLine($"unknown or malformed command: {line.Trim()}");
        }
    }

    public void Wait(float seconds)
    {
        // Seconds are rounded to whole frames. For example, wait 0.5 gives 30 frames, and wait
        // 0.005 gives 0.3, which rounds to 0, so no frame runs. The loop also stops early once the
        // engine is quitting.
        for (int frames = Mathf.RoundToInt(seconds / FrameTime); frames > 0 && !Engine.Quitting; frames--) Engine.RunFrame(FrameTime);
    }

    /// <summary>
    /// Uses the invariant culture, so a dot is the decimal mark whatever the machine's locale is.
    /// </summary>
    private static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>
    /// Only "down" and "up" are accepted. Any other word throws FormatException, which Run reports.
    /// </summary>
    private static ButtonState Button(string word) => word == "down" ? ButtonState.Pressed : word == "up" ? ButtonState.Released : throw new FormatException();

    private void Run(string[] words)
    {
        switch (words[0])
        {
            case "wait": Wait(Number(words[1])); break;
            case "click": Click(words[1]); break;
            case "key":
                // The name must spell a KeyCode member, such as "Space". The key stays held across
                // frames until its "up" command.
                KeyCode key = Enum.Parse<KeyCode>(words[1]);
                if (Button(words[2]) == ButtonState.Pressed) Input.Keys.Add(key);
                else Input.Keys.Remove(key);
                break;
            // "mouse move dx dy" sets the delta. Any other second word falls through to the next
            // case and must be down or up for the button.
            case "mouse" when words[1] == "move": Input.mouseDelta = new Vector2(Number(words[2]), Number(words[3])); break;
            case "mouse": Input.SetMouseButton(Button(words[1]) == ButtonState.Pressed); break;
            case "scroll": Input.mouseScrollDelta = new Vector2(0f, Number(words[1])); break;
            // Pads are numbered from 1 in commands, so "pad 1 A down" changes GamePad.States[0].
            case "pad": Pad(GamePad.States[int.Parse(words[1]) - 1], words); break;
            case "pause": Engine.Pause(true); break;
            case "resume": Engine.Pause(false); break;
            case "look": Look(); break;
            // An unknown command word throws FormatException, which Run reports.
            default: throw new FormatException();
        }
    }

    /// <summary>
    /// words[2] names the control. Sticks read x and y from the next two words, triggers read one
    /// number, and buttons read down or up.
    /// </summary>
    private static void Pad(GamePadState pad, string[] words)
    {
        switch (words[2])
        {
            case "connect": pad.IsConnected = true; break;
            case "disconnect": pad.IsConnected = false; break;
            case "leftstick": pad.ThumbSticks.Left = new GamePadStick { X = Number(words[3]), Y = Number(words[4]) }; break;
            case "rightstick": pad.ThumbSticks.Right = new GamePadStick { X = Number(words[3]), Y = Number(words[4]) }; break;
            case "lefttrigger": pad.Triggers.Left = Number(words[3]); break;
            case "righttrigger": pad.Triggers.Right = Number(words[3]); break;
            case "A": pad.Buttons.A = Button(words[3]); break;
            case "LeftShoulder": pad.Buttons.LeftShoulder = Button(words[3]); break;
            case "RightShoulder": pad.Buttons.RightShoulder = Button(words[3]); break;
            case "DPadUp": pad.DPad.Up = Button(words[3]); break;
            case "DPadDown": pad.DPad.Down = Button(words[3]); break;
            default: throw new FormatException();
        }
    }

    /// <summary>Presses the on-screen button wired to the handler: the loaded scene's component that has it.</summary>
    private static void Click(string handler)
    {
        // Matches only a public, parameterless instance method declared on the component's own
        // type, not one it inherits.
        MethodInfo Handler(MonoBehaviour b) => b.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly, Type.EmptyTypes);
        // Objects and components are searched in LiveObjects order, so when two components declare
        // the handler, the first one found is the one invoked.
        MonoBehaviour target = Engine.LiveObjects.SelectMany(g => g.GetComponents<MonoBehaviour>()).First(b => Handler(b) != null);
        Handler(target).Invoke(target, null);
    }


    /// <summary>
    /// Joins names from the root down. For example, Icon under Frame under Canvas gives
    /// "Canvas/Frame/Icon".
    /// </summary>
    public static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;

    public static void Look()
    {
        // Prints one line for each matching component, so an object holding both a Text and an
        // Image prints two lines. Components of other types print nothing.
        foreach (GameObject g in Engine.LiveObjects)
            foreach (Component c in g.GetComponents<Component>())
            {
                string shown = c switch
                {
                    Text t => $"text \"{t.text}\"",
                    Slider s => $"slider {s.value:0.##}",
                    Image i => $"image {i.sprite?.name} fill {i.fillAmount:0.##}{(i.material ? " material " + i.material.name : "")}",
                    SpriteRenderer s => $"sprite {s.sprite?.name}",
                    MeshRenderer m => $"mesh {m.sharedMaterial?.name}",
                    _ => null
                };
                if (shown != null) Console.WriteLine($"{Path(g.transform)}: {shown} at {g.transform.position} scale {g.transform.localScale}");
            }
    }
}
