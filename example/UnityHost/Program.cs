/*
 * Runs the game headless. Setup sets the screen, registers the window and the scene builders, and
 * MainScene loads. After that, each line read from standard input runs one command against the
 * scene, the EyeX host and the input axes. Following each command a fresh State snapshot is
 * compared with the previous one, and only the changed keys are printed, plus "gone" for keys that
 * vanished; "show" prints everything. A failing command prints its message, and the loop goes on.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Car;

/// <summary>
/// Does Unity's part for the game: the game's window centred on a 1920x1080 display, the scenes,
/// MainScene first, then one command a line from standard input, printing what each changed.
/// </summary>
public static class Program
{
    /// <summary>
    /// These centre a 1280x720 window on a 1920x1080 display: (1920-1280)/2 is 320 and (1080-720)/2
    /// is 180.
    /// </summary>
    public const int WindowLeft = 320;
    public const int WindowTop = 180;

    private const string Help = "commands: click <button> | gaze <x> <y> | nogaze | axis <name> <value> | frames <n> | wait <ms> | hit <Player1|Player2> | show | quit";

    public static void Main()
    {
        Setup();
        Engine.LoadFirstScene("MainScene");
        Console.WriteLine(Help);
        var state = State();
        Print(state.Select(line => line.Key + ": " + line.Value));
        string command;
        // The loop ends at the end of input or on "quit", with surrounding spaces ignored.
        while ((command = Console.ReadLine()) != null && command.Trim() != "quit")
        {
            try
            {
                // The state is still compared after an error, since a command may have taken
                // partial effect.
                Execute(command);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }

            var now = State();
            if (command.Trim() == "show")
            {
                Print(now.Select(line => line.Key + ": " + line.Value));
            }
            else
            {
                // For example, if "boxes" was "a" and is now "a b", only "boxes: a b" prints.
                Print(now.Where(line => !state.ContainsKey(line.Key) || state[line.Key] != line.Value).Select(line => line.Key + ": " + line.Value)
                    .Concat(state.Keys.Where(key => !now.ContainsKey(key)).Select(key => key + ": gone")));
            }

            // The next command is compared against this snapshot.
            state = now;
        }
    }

    /// <summary>The screen, the game's window for the eye tracker, and the scenes.</summary>
    public static void Setup()
    {
        Screen.SetResolution(1280, 720, true);
        Win32Helpers.AddWindow(Process.GetCurrentProcess().Id, WindowLeft, WindowTop, 1280, 720);
        Scenes.Register();
    }

    public static void Execute(string command)
    {
        // Splitting on whitespace with empty entries removed tolerates extra spaces. A blank line
        // gives null here and falls through to printing the help.
        var words = command.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        var eyeX = EyeXHost.GetInstance();
        switch (words.FirstOrDefault())
        {
            case "click":
                // Looks the button up by GameObject name. An unknown name throws, and Main prints
                // the message.
                GameObject.Find(words[1]).GetComponent<Button>().onClick.Invoke();
                break;
            case "gaze":
                eyeX.DisplayGazePoint = new Vector2(Number(words[1]), Number(words[2]));
                eyeX.GazeTracking = EyeXGazeTracking.GazeTracked;
                eyeX.UserPresence = EyeXUserPresence.Present;
                break;
            case "nogaze":
                eyeX.DisplayGazePoint = null;
                eyeX.GazeTracking = EyeXGazeTracking.GazeNotTracked;
                break;
            case "axis":
                Input.SetAxis(words[1], Number(words[2]));
                break;
            case "frames":
                // The limit is parsed on every pass. A fractional count such as 2.5 runs three
                // frames.
                for (var i = 0; i < Number(words[1]); i++)
                {
                    Engine.RunFrame();
                }

                break;
            case "wait":
                var clock = Stopwatch.StartNew();
                // Frames are run until the wall-clock milliseconds have passed, sleeping one
                // capture interval between them. A wait of 0 runs no frame.
                while (clock.ElapsedMilliseconds < Number(words[1]))
                {
                    Engine.RunFrame();
                    System.Threading.Thread.Sleep((int)(Time.captureDeltaTime * 1000));
                }

                break;
            case "hit":
                // Uses the first collider tagged Cubes. None in the scene makes First throw.
                var cube = UnityEngine.Object.FindObjectsOfType<Collider>().First(collider => collider.CompareTag("Cubes"));
                // Calls OnTriggerEnter on the named player's components with that cube, as if the
                // car had driven into it.
                GameObject.Find(words[1]).SendMessage("OnTriggerEnter", cube);
                break;
            case "show":
                break;
            default:
                Console.WriteLine(Help);
                break;
        }
    }

    /// <summary>What the host can see, a line a thing.</summary>
    public static SortedDictionary<string, string> State()
    {
        var state = new SortedDictionary<string, string>
        {
            { "scene", Application.loadedLevelName },
            { "time scale", Time.timeScale.ToString(CultureInfo.InvariantCulture) },
            { "volume", AudioListener.volume.ToString(CultureInfo.InvariantCulture) },
            { "boxes", string.Join(" ", Engine.Boxes) }
        };
        foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            // The key uses the full hierarchy path, so same-named labels under different panels
            // stay apart. The value is the text followed by its colour.
            state["text " + Path(text.transform)] = text.text + " " + text.color;
        }

        foreach (var button in UnityEngine.Object.FindObjectsOfType<Button>())
        {
            // The value is "none" when the button's image has no sprite.
            state["button " + button.name] = button.image.sprite ? button.image.sprite.name : "none";
        }

        foreach (var car in UnityEngine.Object.FindObjectsOfType<CarUserControl>())
        {
            var controller = car.GetComponent<CarController>();
            state["car " + car.name] = string.Format(CultureInfo.InvariantCulture, "{0} {1}, speed {2:F1} of {3:F0}, steer {4:F1}, brake {5}",
                car.PlayerInput, car.CameraPosition, controller.CurrentSpeed, controller.MaxSpeed, controller.CurrentSteerAngle, controller.BrakeInput);
        }

        foreach (var camera in UnityEngine.Object.FindObjectsOfType<Camera>())
        {
            state["camera " + camera.name] = camera.rect.ToString();
        }

        // Only renderers that have a material are listed.
        foreach (var renderer in UnityEngine.Object.FindObjectsOfType<Renderer>().Where(renderer => renderer.material))
        {
            state["material " + renderer.name] = renderer.material.name;
        }

        var level = PlayerPrefs.GetString("CompletedLevel");
        // The ten ranking keys are formed from the stored CompletedLevel, as that value followed
        // by "Time1" to "Time10". Keys that do not exist are left out.
        foreach (var key in new[] { "GazePoint", "SpeedUnit", "Player1Color", "Player2Color", "Player1Input", "Player2Input", "CompletedLevel", "CompletedTime" }
            .Concat(Enumerable.Range(1, 10).Select(i => level + "Time" + i)).Where(PlayerPrefs.HasKey))
        {
            // Keys containing "Time", CompletedTime included, are read as floats, and
            // float.MaxValue shows as "empty". Keys containing "Input" are read as ints, and all
            // others as strings.
            var value = key.Contains("Time") ? PlayerPrefs.GetFloat(key) == float.MaxValue ? "empty" : PlayerPrefs.GetFloat(key).ToString("F2", CultureInfo.InvariantCulture)
                : key.Contains("Input") ? PlayerPrefs.GetInt(key).ToString() : PlayerPrefs.GetString(key);
            state["pref " + key] = value;
        }

        return state;
    }

    private static string Path(Transform transform)
    {
        // Builds the path from the root down, for example
        // "MenuPanel/SettingsContainer/Player1ColorSetting".
        return transform.parent == null ? transform.name : Path(transform.parent) + "/" + transform.name;
    }

    private static float Number(string word)
    {
        // The invariant culture requires a dot as the decimal separator on every machine. An
        // unparsable word throws, and Main prints the message.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    private static void Print(IEnumerable<string> lines)
    {
        foreach (var line in lines)
        {
            Console.WriteLine("  " + line);
        }
    }
}
