// Test helper: starts the game as a new run of the program would (the game's statics cleared, a
// fresh engine, the player's preferences in a temporary file), then drives it with the example's
// own commands and reads what the screen and the log show.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public sealed class Play
{
    public readonly List<string> Log = new List<string>();
    readonly StringWriter output = new StringWriter();
    readonly Commands commands;

    Play(string prefs)
    {
        ClearStatics(typeof(GameManager).Assembly);
        Engine.Reset();
        Debug.logger = (type, line) => Log.Add(line);
        string path = Path.Combine(Path.GetTempPath(), "playerprefs-" + Guid.NewGuid().ToString("N") + ".txt");
        File.WriteAllText(path, prefs.Replace(' ', '\n'));
        PlayerPrefs.FilePath = path;
        commands = new Commands(output);
        MainScene.Launch();
    }

    /// <summary>A new launch; prefs are saved preferences, e.g. "levels=3 coins=500".</summary>
    public static Play Start(string prefs = "")
    {
        return new Play(prefs);
    }

    /// <summary>Runs the example's commands and returns what they printed.</summary>
    public string Do(params string[] lines)
    {
        output.GetStringBuilder().Clear();
        foreach (var line in lines)
        {
            commands.Execute(line);
        }
        return output.ToString();
    }

    public string Screen()
    {
        return Commands.Screen();
    }

    /// <summary>What a new process would have: every static field of the game back to its initial value.</summary>
    static void ClearStatics(Assembly assembly)
    {
        var types = new HashSet<Type>();
        foreach (var type in assembly.GetTypes())
        {
            for (var t = type; t != null && t.Assembly == assembly; t = t.BaseType)
            {
                if (!t.ContainsGenericParameters)
                {
                    types.Add(t);
                }
            }
        }
        foreach (var type in types)
        {
            foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!field.IsLiteral && !field.IsInitOnly)
                {
                    field.SetValue(null, null);
                }
            }
            if (type.TypeInitializer != null)
            {
                // Reflection runs a type initializer only once a process: call its body directly.
                var init = new DynamicMethod("init", null, Type.EmptyTypes, type.Module, true);
                var il = init.GetILGenerator();
                il.Emit(OpCodes.Call, type.TypeInitializer);
                il.Emit(OpCodes.Ret);
                ((Action)init.CreateDelegate(typeof(Action)))();
            }
        }
    }
}
