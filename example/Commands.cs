// The example's typed commands: they play the part of the player's finger on the phone and of the
// eye on its screen (wait, click, toggle, type, drag, key, screen, quit).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Turns each text command into simulated input on the running game and into a text readout of its
/// UI. Execute parses a line and finds controls through Find, which walks the windows that Windows
/// lists under UIManager. It then advances the engine by whole 1/60 s frames, so the game reacts
/// before the next command. Drags and arrow keys go through Input: pressed, held for simulated
/// time, then released. Screen builds the readout from the same window list plus GameManager and
/// GameData values, and output receives it along with unknown-command messages.
/// </summary>
public class Commands
{
    /// <summary>
    /// One simulated frame at 60 per second; waits and holds are run in steps of this size.
    /// </summary>
    const float Frame = 1f / 60f;
    readonly TextWriter output;

    public Commands(TextWriter output)
    {
        this.output = output;
    }

    /// <summary>Runs one command line; false for quit.</summary>
    public bool Execute(string line)
    {
        // RemoveEmptyEntries lets runs of spaces separate words, so "click  Play" still names
        // Play.
        var words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            // A blank line does nothing and keeps the read loop going.
            return true;
        }
        switch (words[0])
        {
            case "quit":
                return false;
            case "wait":
                Engine.Run(Number(words, 1, 1f), Frame);
                break;
            case "click":
                // The optional third word picks the n-th same-named button, counted from the
                // topmost window; without it, the first.
                var button = Find<Button>(words[1], words.Length > 2 ? int.Parse(words[2]) : 1);
                if (button)
                {
                    button.Click();
                }
                // The frame is stepped even when no button was found, so a click on a missing name
                // still advances time like a hit.
                Engine.Step(Frame);
                break;
            case "toggle":
                var toggle = Find<Toggle>(words[1], 1);
                if (toggle)
                {
                    // Only the word "on" turns it on; a missing or any other word turns it off.
                    toggle.isOn = words.Length > 2 && words[2] == "on";
                }
                Engine.Step(Frame);
                break;
            case "type":
                var field = Find<InputField>(words[1], 1);
                if (field)
                {
                    // Rejoins the remaining words with single spaces: "type name a   b" sets "a
                    // b", and with no words after the name the text becomes empty.
                    field.text = string.Join(" ", words, 2, words.Length - 2);
                }
                Engine.Step(Frame);
                break;
            case "drag":
                Drag(Number(words, 1, 0f));
                break;
            case "key":
                // Any word other than "left" means the right arrow.
                var key = words[1] == "left" ? KeyCode.LeftArrow : KeyCode.RightArrow;
                Input.SetKey(key, true);
                // The key stays down for the given seconds (0.5 by default), then is released.
                Engine.Run(Number(words, 2, 0.5f), Frame);
                Input.SetKey(key, false);
                break;
            case "screen":
                output.Write(Screen());
                break;
            default:
                output.WriteLine("unknown command: " + words[0]);
                break;
        }
        return true;
    }

    /// <summary>
    /// Invariant culture, so "0.5" parses the same whatever the machine's locale.
    /// </summary>
    static float Number(string[] words, int index, float fallback)
    {
        return words.Length > index ? float.Parse(words[index], CultureInfo.InvariantCulture) : fallback;
    }

    /// <summary>Presses at the screen's centre, moves dx pixels over a few frames, releases.</summary>
    static void Drag(float dx)
    {
        var start = new Vector3(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f, 0);
        Input.mousePosition = start;
        Input.SetMouseButton(true);
        Engine.Run(0.1f, Frame);
        // Ten steps of dx/10: for dx = 200 the pointer sits at +20, +40 ... +200 pixels on
        // successive frames.
        for (int i = 1; i <= 10; i++)
        {
            Input.mousePosition = start + new Vector3(dx * i / 10f, 0, 0);
            Engine.Step(Frame);
        }
        // Holds at the end for 0.3 s before releasing, then steps a frame so the release is seen.
        Engine.Run(0.3f, Frame);
        Input.SetMouseButton(false);
        Engine.Step(Frame);
    }

    /// <summary>The open windows, topmost first.</summary>
    static List<Transform> Windows()
    {
        var windows = new List<Transform>();
        if (UIManager.Instance)
        {
            foreach (Transform child in UIManager.Instance.transform)
            {
                if (child.gameObject.activeInHierarchy && !child.GetComponent<SceneTransitionCtrl>())
                {
                    // Inserting at the front reverses sibling order, so the last child, drawn over
                    // earlier ones, comes first.
                    windows.Insert(0, child);
                }
            }
        }
        return windows;
    }

    /// <summary>The n-th active control of that name, topmost window first.</summary>
    static T Find<T>(string name, int n) where T : Component
    {
        foreach (var window in Windows())
        {
            foreach (var control in window.GetComponentsInChildren<T>())
            {
                // n counts down across all windows in order; with n = 2 the first match leaves 1,
                // the second reaches 0 and is returned. An n of zero or less never matches.
                if (control.name == name && --n == 0)
                {
                    return control;
                }
            }
        }
        // Misses go to the log rather than to output; callers test the null result before use.
        Debug.Log("no active " + typeof(T).Name + " named " + name);
        return null;
    }

    /// <summary>What the screen shows: each open window with its texts and controls, and a status line.</summary>
    public static string Screen()
    {
        var text = new StringBuilder();
        foreach (var window in Windows())
        {
            // Strips the "(Clone)" suffix Unity gives instantiated copies.
            text.AppendLine("[" + window.name.Replace("(Clone)", "") + "]");
            foreach (var label in window.GetComponentsInChildren<Text>())
            {
                // Texts inside an input field are left out because the field line below already
                // shows its text.
                if (!string.IsNullOrEmpty(label.text) && !label.GetComponentInParent<InputField>())
                {
                    text.AppendLine("  " + label.name + ": " + label.text);
                }
            }
            foreach (var button in window.GetComponentsInChildren<Button>())
            {
                text.AppendLine("  button " + button.name);
            }
            foreach (var toggle in window.GetComponentsInChildren<Toggle>())
            {
                text.AppendLine("  toggle " + toggle.name + ": " + (toggle.isOn ? "on" : "off"));
            }
            foreach (var field in window.GetComponentsInChildren<InputField>())
            {
                text.AppendLine("  field " + field.name + ": " + field.text);
            }
        }
        var manager = GameManager.instance;
        var data = GameData.Instance;
        // The status line appears only once a GameManager instance exists.
        if (manager)
        {
            text.AppendLine(string.Format(CultureInfo.InvariantCulture,
                "state={0} level={1} coins={2} keys={3} cubes={4} points={5}/{6} player={7}",
                manager.state, data.levels, data.coins, data.keys, data.cubes, manager.point, manager.pointTarget,
                manager.player ? manager.player.position.ToString() : "none"));
        }
        return text.ToString();
    }
}
