/*
 * Loads scenes by request object. RequestSceneChange keeps the request in CurrentSceneRequest and
 * then loads the scene named by its SceneName. The Game and Score requests carry a GameResult; the
 * Welcome request carries nothing.
 */
using UnityEngine.SceneManagement;

/// <summary>
/// Keeps the request so the loaded scene can read what it was started with.
/// </summary>
public static class SceneLoader
{
    public static SceneLoadRequest CurrentSceneRequest { get; private set; }

    public static void RequestSceneChange(SceneLoadRequest request)
    {
        // Set before the load, so the request is already in place when the loaded scene reads it.
        CurrentSceneRequest = request;
        SceneManager.LoadScene(request.SceneName);
    }
}

public abstract class SceneLoadRequest
{
    public abstract string SceneName { get; }
}

public class WelcomeSceneLoadRequest : SceneLoadRequest
{
    public override string SceneName => "Welcome";
}

public class GameSceneLoadRequest : SceneLoadRequest
{
    public override string SceneName => "Game";
    public GameResult GameResult { get; }

    public GameSceneLoadRequest(GameResult gameResult)
    {
        GameResult = gameResult;
    }
}

public class ScoreSceneLoadRequest : SceneLoadRequest
{
    public override string SceneName => "Score";
    public GameResult GameResult { get; }

    public ScoreSceneLoadRequest(GameResult gameResult)
    {
        GameResult = gameResult;
    }
}
