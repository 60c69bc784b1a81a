using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using XInputDotNetPure;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as host/ does, in this process (the engine stand-in is static, so tests run one at a time), or as
/// its own program for what happens at startup and on quitting.
/// </summary>
public class Session
{
    public static readonly string SaveFolder = Directory.CreateTempSubdirectory("saves").FullName;
    private readonly StringWriter _output = new StringWriter();

    public Commands Commands { get; }
    public string Output => _output.ToString();

    public Session(params string[] padsConnected)
    {
        Application.persistentDataPath = SaveFolder;
        Console.SetOut(_output);
        Time.timeScale = 1f;
        Input.Keys.Clear();
        Input.mouseDelta = Input.mouseScrollDelta = Vector2.zero;
        Input.SetMouseButton(false);
        for (int i = 0; i < GamePad.States.Length; i++) GamePad.States[i] = new GamePadState { IsConnected = padsConnected.Contains($"pad {i + 1}") };
        Commands = new Commands();
    }

    public Session Run(params string[] lines)
    {
        foreach (string line in lines) Commands.Run(line);
        return this;
    }

    /// <summary>Clicks Play and waits out the countdown: the round is running.</summary>
    public Session StartRound() => Run("click OnClickPlay", "wait 5");

    public static T Find<T>(string path) where T : Component =>
        Engine.LiveObjects.Select(g => g.GetComponent<T>()).First(c => c != null && Commands.Path(c.transform) == path);

    /// <summary>Runs host/'s program with the given commands on its standard input and gives what it printed.</summary>
    public static string RunProgram(string folder, params string[] lines)
    {
        var start = new ProcessStartInfo("dotnet", $"Host.dll \"{folder}\"") { RedirectStandardInput = true, RedirectStandardOutput = true };
        using Process program = Process.Start(start);
        program.StandardInput.Write(string.Join("\n", lines) + "\n");
        program.StandardInput.Close();
        string output = program.StandardOutput.ReadToEnd();
        program.WaitForExit();
        return output;
    }
}
