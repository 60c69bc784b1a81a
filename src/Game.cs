/*
 * A static service locator whose static constructor runs on first access to any member. It creates
 * the persistent RoutineRunner, ApplicationLifecycle and FPSCounter objects, then loads the save
 * file. GameState and Options are read from the save containers, falling back to fresh instances.
 * They are written back whenever SaveFile raises SerializeEvent, which it does just before writing
 * to disk.
 */
using Audio;
using Popups;
using UnityEngine;
using static SaveFile;

public static class Game
{
    public static RoutineRunner RoutineRunner { get; }
    public static ApplicationLifecycle ApplicationLifecycle { get; }

    public static SaveFile SaveFile { get; }
    public static GameState GameState { get; }
    public static Options Options { get; }
    public static PopupManager PopupManager { get; }
    public static AudioManager AudioManager { get; }

    private const string GameStateKey = "GameState";
    private const string OptionsKey = "Options";

    static Game()
    {
        RoutineRunner = new GameObject("RoutineRunner").AddComponent<RoutineRunner>();
        ApplicationLifecycle = new GameObject("ApplicationLifecycle").AddComponent<ApplicationLifecycle>();
        FPSCounter fpsCounter = new GameObject("FPSCounter").AddComponent<FPSCounter>();

        Object.DontDestroyOnLoad(RoutineRunner);
        Object.DontDestroyOnLoad(ApplicationLifecycle);
        Object.DontDestroyOnLoad(fpsCounter);

        SaveFile = new SaveFile(RoutineRunner, ApplicationLifecycle);
        GameState = SaveFile.Game.GetStorable(GameStateKey, new GameState());
        Options = SaveFile.Options.GetStorable(OptionsKey, new Options());
        PopupManager = new PopupManager();
        AudioManager = new AudioManager();

        SaveFile.SerializeEvent += OnSerialize;
        Options.OptionsChangedEvent += OnOptionsChanged;

        // Applies the loaded quality once at startup. PreviousGraphicsQuality starts as null, so
        // this first comparison never matches.
        OnOptionsChanged();
    }

    public static void Quit()
    {
        Application.Quit();
    }

    private static void OnSerialize()
    {
        SaveFile.Game.Set(GameStateKey, GameState);
        SaveFile.Options.Set(OptionsKey, Options);
    }

    private static GraphicsQuality? PreviousGraphicsQuality;
    private static void OnOptionsChanged()
    {
        // The enum is lifted to a nullable comparison, so an unchanged level skips the
        // SetQualityLevel call.
        if (Options.GraphicsQuality == PreviousGraphicsQuality) return;

        QualitySettings.SetQualityLevel((int)Options.GraphicsQuality);
        PreviousGraphicsQuality = Options.GraphicsQuality;
    }
}
