// The start: a console program doing the engine's part. It keeps PlayerPrefs in playerprefs.txt,
// lays out scene 0, runs it at 60 frames a second of simulated time and reads commands, one a line;
// when they end it saves PlayerPrefs, as the engine does at quit.
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        PlayerPrefs.FilePath = "playerprefs.txt";
        MainScene.Launch();
        var commands = new Commands(Console.Out);
        string line;
        while ((line = Console.ReadLine()) != null && commands.Execute(line))
        {
        }
        PlayerPrefs.Save();
    }
}
