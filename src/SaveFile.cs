/*
 * Holds the game and options data containers, loading each from its own file in the persistent
 * data path when constructed. Save first raises SerializeEvent so listeners can write current
 * state into the containers, then writes both files. Save runs every 120 real seconds through a
 * coroutine on the given RoutineRunner, and again when ApplicationLifecycle reports leaving the
 * application.
 */
using System.Collections;
using System.IO;
using UnityEngine;

public class SaveFile
{
    public delegate void SerializeEventHandler();

    public event SerializeEventHandler SerializeEvent;

    private const string GameFileName = "game.dat";
    private const string OptionsFileName = "options.dat";

    private const float AutoSaveTime = 120f; // Every 2 minutes

    public DataContainer Game { get; }
    public DataContainer Options { get; }

    public static string GameFileLocation => Path.Combine(Application.persistentDataPath, GameFileName);
    public static string OptionsFileLocation => Path.Combine(Application.persistentDataPath, OptionsFileName);

    public SaveFile(RoutineRunner routineRunner, ApplicationLifecycle applicationLifecycle)
    {
        Game = FileSaver.LoadFile(GameFileLocation);
        Options = FileSaver.LoadFile(OptionsFileLocation);

        routineRunner.StartCoroutine(AutoSaveRoutine());

        applicationLifecycle.LeftApplicationEvent += OnLeftApplication;
    }

    public void Save()
    {
        SerializeEvent?.Invoke();

        FileSaver.SaveFile(GameFileLocation, Game);
        FileSaver.SaveFile(OptionsFileLocation, Options);
    }

    private IEnumerator AutoSaveRoutine()
    {
        while (true)
        {
            // Real time keeps autosaving even while Time.timeScale is zero.
            yield return new WaitForSecondsRealtime(AutoSaveTime);

            Save();
        }
    }

    private void OnLeftApplication()
    {
        Save();
    }
}
