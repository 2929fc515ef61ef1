/*
 * Drives the game from standard input. The constructor builds the scene and runs one frame, then
 * Main passes each line to Command until input ends or quit is read. Each command becomes frames
 * of FrameTime seconds, an engine message, or a read of the scene's objects. Touches live on Input
 * for exactly one frame.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: builds the scene, runs frames of FrameTime seconds and reads one command a
/// line from standard input (the README lists them).
/// </summary>
public class Program
{
    /// <summary>
    /// 0.05 s per frame gives 20 frames per simulated second, which wait relies on.
    /// </summary>
    public const float FrameTime = 0.05f;
    public readonly Scene scene;

    public Program()
    {
        scene = Scene.Build();
        // This first frame gives every active script its Start and first Update before any command
        // is read.
        Frame();
    }

    public static void Main()
    {
        Program game = new Program();
        string line;
        // End of input also stops the loop, but only quit sends OnApplicationQuit.
        while ((line = Console.ReadLine()) != null && game.Command(line))
        {
        }
    }

    static void Frame(params Touch[] touches)
    {
        Input.touches = touches;
        EngineLoop.Frame(FrameTime);
        // Clearing after the frame means later frames see no touch, so one press is reported once.
        Input.touches = new Touch[0];
    }

    /// <summary>
    /// Runs one command; false once the game has quit.
    /// </summary>
    public bool Command(string line)
    {
        // Splitting into at most two parts keeps everything after the first space as the argument,
        // so "wait 1.5" gives "wait" and "1.5". The command word is case-sensitive.
        string[] words = line.Trim().Split(' ', 2);
        string argument = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "tap":
                TapButton(argument);
                break;
            case "swipe":
                // Any argument other than "up", including none, ends the swipe at y 300. The start
                // and end are two separate frames.
                float endY = argument == "up" ? 700 : 300;
                Frame(new Touch { phase = TouchPhase.Began, position = new Vector2(300, 500) });
                Frame(new Touch { phase = TouchPhase.Ended, position = new Vector2(300, endY) });
                break;
            case "wait":
                double seconds;
                // The invariant culture makes "1.5" parse on any locale. With AllowThousands,
                // "1,000" reads as 1000.
                if (!double.TryParse(argument, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out seconds))
                {
                    Console.WriteLine("not a number of seconds: " + argument);
                    break;
                }
                // The epsilon stops float error from adding a frame. "wait 1" gives ceil(20 −
                // 1e-6) = 20 frames, and "wait 0.12" gives ceil(2.4) = 3. Zero or a negative
                // number runs no frame.
                for (int i = 0; i < Math.Ceiling(seconds / FrameTime - 1e-6); i++)
                {
                    Frame();
                }
                break;
            case "pause":
                EngineLoop.ApplicationPause(true);
                break;
            case "resume":
                EngineLoop.ApplicationPause(false);
                break;
            case "quit":
                EngineLoop.ApplicationQuit();
                return false;
            case "skipad":
                GMHZ_Show.CloseNextAdEarly = true;
                break;
            case "clear":
                PlayerData.instance.ClearData();
                break;
            case "show":
                Show();
                break;
            // A blank or whitespace-only line is ignored silently.
            case "":
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
        return true;
    }

    // Touches the button where it stands; its click is caught and logged, as Unity's event system
    // does.
    void TapButton(string name)
    {
        // Find returns the first object with this name, in creation order.
        GameObject target = scene.Find(name);
        Button button = target ? target.GetComponent<Button>() : null;
        // Only a button that is active in the hierarchy and interactable can be tapped, as with a
        // real touch.
        if (button == null || !target.activeInHierarchy || !button.interactable)
        {
            Console.WriteLine("no active button to tap: " + name);
            return;
        }
        try
        {
            // Listeners run before the frame. If one throws, the error is logged and the press
            // frame still runs.
            button.onClick.Invoke();
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
        Vector3 at = target.transform.position;
        // This frame lets scripts that poll Input see a press at the button's x and y. The z
        // coordinate is dropped.
        Frame(new Touch { phase = TouchPhase.Began, position = new Vector2(at.x, at.y) });
    }

    /// <summary>
    /// Prints one line per kind of component it finds, so one object can give several lines.
    /// Inactive objects are skipped.
    /// </summary>
    void Show()
    {
        foreach (GameObject o in scene.objects)
        {
            if (!o.activeInHierarchy)
            {
                continue;
            }
            Text text = o.GetComponent<Text>();
            Button button = o.GetComponent<Button>();
            Image image = o.GetComponent<Image>();
            Slider slider = o.GetComponent<Slider>();
            Scrollbar scrollbar = o.GetComponent<Scrollbar>();
            AudioSource audio = o.GetComponent<AudioSource>();
            if (text != null)
            {
                Console.WriteLine(o.name + ": " + text.text);
            }
            if (button != null)
            {
                Console.WriteLine("[" + o.name + "]" + (button.interactable ? "" : " (disabled)"));
            }
            if (image != null && image.sprite != null)
            {
                Console.WriteLine(o.name + " image: " + image.sprite.name);
            }
            if (slider != null)
            {
                Console.WriteLine(o.name + ": " + slider.value + "/" + slider.maxValue);
            }
            if (scrollbar != null)
            {
                // A size of 0.5 prints as "0.50".
                Console.WriteLine(o.name + " bar: " + scrollbar.size.ToString("0.00", CultureInfo.InvariantCulture));
            }
            if (audio != null && audio.isPlaying)
            {
                Console.WriteLine(o.name + " playing");
            }
        }
    }
}
