/*
 * Drives the game through Session's text commands and checks the menu, the round countdown and
 * timer, the crosshairs and the score screen by reading printed sound lines, scene names, UI text
 * and game state. Each in-process test builds a fresh Session, which resets the shared static
 * input, pads and time scale, and then runs its commands in order. The quit test instead starts
 * the separate program with its own save folder. Results are read through whichever scene request
 * is current.
 */
using System.IO;
using Audio;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    /// <summary>
    /// Reads the result from the game request first and otherwise casts to the score request, so
    /// any other request type makes the cast throw.
    /// </summary>
    private static GameResult Result => (SceneLoader.CurrentSceneRequest as GameSceneLoadRequest)?.GameResult ?? ((ScoreSceneLoadRequest)SceneLoader.CurrentSceneRequest).GameResult;
    /// <summary>
    /// Takes the first live Text whose transform path matches exactly; First throws if there is
    /// none.
    /// </summary>
    private static string Text(string path) => Session.Find<Text>(path).text;

    [Fact]
    public void PlayStartsRoundOneWithThePlayMusic()
    {
        var session = new Session("pad 1");
        // The menu music line is already printed before any command runs.
        Assert.Contains("[sound] MenuMusic 0.75 loop", session.Output);
        session.Run("click OnClickPlay", "wait 0.1");
        Assert.Contains("[sound] UIButtonClick", session.Output);
        Assert.Contains("[sound] PlayMusic 0.7 loop", session.Output);
        Assert.Equal("Game", Engine.SceneName);
        // No round has finished yet, so the first match has no result.
        Assert.Null(Result.Match1Result);
    }

    [Fact]
    public void QuitEndsTheProgramAndSaves()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        // The look command runs after the quit, so PlayButton being absent from the output shows
        // the menu was not listed after quitting.
        string output = Session.RunProgram(folder, "click OnClickQuit", "look");
        Assert.Contains("[sound] UIButtonClick", output);
        Assert.DoesNotContain("PlayButton", output);
        Assert.True(File.Exists(Path.Combine(folder, "game.dat")) && File.Exists(Path.Combine(folder, "options.dat")));
    }

    [Fact]
    public void RoundCountsDownThenRunsTwoMinutes()
    {
        // At 1.5 s into the countdown the display reads 3, at 3.5 s it reads 1 and at 4.1 s it
        // reads START!.
        var session = new Session("pad 1").Run("click OnClickPlay", "wait 1.5");
        Assert.Equal("3", Text("HUD/Countdown"));
        float timeLeft = GameBootstrapper.Instance.TimeLeft;
        session.Run("wait 2");
        Assert.Equal("1", Text("HUD/Countdown"));
        // Game time is frozen during the countdown, so TimeLeft holds at its starting 120 seconds.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(timeLeft, GameBootstrapper.Instance.TimeLeft);
        Assert.Equal(120f, timeLeft, 1);
        Assert.Equal("50%", Text("HUD/Contention/Left"));
        session.Run("wait 0.6");
        Assert.Equal("START!", Text("HUD/Countdown"));
        // Splitting on the text gives one more piece than there are matches, so this counts four
        // countdown tones.
        Assert.Equal(4, session.Output.Split("[sound] ToneCountdown 1").Length - 1);
        Assert.Contains("[sound] ToneCountdownStart", session.Output);
        session.Run("wait 59.9");
        Assert.Equal("01:00", Text("HUD/Timer"));
        session.Run("wait 60.2");
        Assert.Equal("Score", Engine.SceneName);
        // With no input the round ends 0–0, and player 1 was the Enterprise.
        Assert.Equal((true, 0, 0), (Result.Match1Result.Player1WasTheEnterprise, Result.Match1Result.ScorePlayer1, Result.Match1Result.ScorePlayer2));
        session.Run("wait 4");
        Assert.Equal("It's a tie!", Text("FinalScoreSceneUI/WinningPlayer"));
        session.Run("click OnRedButtonClicked", "wait 0.1");
        Assert.Equal("Welcome", Engine.SceneName);
    }

    [Fact]
    public void PadOnePlaysTheLeftSideInBothRounds()
    {
        // With the stick and mouse pushed left, only the Enterprise crosshair moves, from 960 to
        // about 230.
        var session = new Session("pad 1").StartRound().Run("pad 1 rightstick -1 0", "mouse move -5 0", "wait 0.5");
        Assert.Equal(230f, Session.Find<Crosshair>("The Enterprise/Canvas/Crosshair").Position.x, 1f);
        Assert.Equal(960f, Session.Find<Crosshair>("Daddy Nature/Canvas/Crosshair").Position.x, 1f);
        // Inputs are released and the round is waited out. Pad 2 connects before Continue, and
        // then the round-two countdown passes.
        session.Run("pad 1 rightstick 0 0", "mouse move 0 0", "wait 121", "pad 2 connect", "click OnGreenButtonClicked", "wait 5");
        session.Run("pad 1 rightstick -1 0", "pad 2 rightstick 1 0", "mouse move -5 0", "wait 0.5");
        Assert.Equal(230f, Session.Find<Crosshair>("Daddy Nature/Canvas/Crosshair").Position.x, 1f);
        Assert.Equal(1690f, Session.Find<Crosshair>("The Enterprise/Canvas/Crosshair").Position.x, 1f);
    }

    [Fact]
    public void ScoreAfterRoundOneShowsTheLeaderThenStartsRoundTwo()
    {
        // A single press of A for 0.1 s gives the 1–0 score checked at the end, and 121 s outlasts
        // the round.
        var session = new Session("pad 1").StartRound().Run("pad 1 A down", "wait 0.1", "pad 1 A up", "wait 119", "wait 2");
        // The second AudioSource is taken as the music source, which is silent just after the
        // score scene appears.
        AudioSource music = Game.AudioManager.AudioPlayer.gameObject.GetComponents<AudioSource>()[1];
        Assert.Equal(0f, music.volume, 2);
        session.Run("wait 3.5");
        Assert.Contains("[sound] WinMusicEffect 0.75", session.Output);
        Assert.Equal(0.7f, music.volume, 2);
        Assert.Equal("Player 1 has the advantage!", Text("FinalScoreSceneUI/WinningPlayer"));
        // A 1–0 score puts the slider fully at player 1's end.
        Assert.Equal(1f, Session.Find<Slider>("FinalScoreSceneUI/Contention/Slider").value);
        Assert.Equal("The roles will be reversed in round 2!", Text("FinalScoreSceneUI/NextAction"));
        Assert.Equal(("Continue", "Quit"), (Text("FinalScoreSceneUI/GreenButton"), Text("FinalScoreSceneUI/RedButton")));
        Assert.Equal(Vector3.one, Session.Find<Image>("FinalScoreSceneUI/Logo").transform.localScale);
        session.Run("click OnGreenButtonClicked", "wait 0.1");
        Assert.Equal("Game", Engine.SceneName);
        Assert.Equal((1, 0), (Result.Match1Result.ScorePlayer1, Result.Match1Result.ScorePlayer2));
    }

    [Fact]
    public void ScoreAfterRoundTwoShowsTheRoundThenTheTotal()
    {
        var session = new Session();
        // Loads the score scene directly with both rounds filled in, so no play is needed.
        SceneLoader.RequestSceneChange(new ScoreSceneLoadRequest(new GameResult { Match1Result = new MatchResult(true, 5, 1), Match2Result = new MatchResult(false, 1, 4) }));
        session.Run("wait 5");
        Assert.Equal("Player 2 has the advantage!", Text("FinalScoreSceneUI/WinningPlayer"));
        // First shows round two alone, where player 1 scored 1 and player 2 scored 4, giving
        // 1/(1+4) = 0.2.
        Assert.Equal(0.2f, Session.Find<Slider>("FinalScoreSceneUI/Contention/Slider").value, 2);
        session.Run("wait 8");
        Assert.Equal("Player 1 wins!", Text("FinalScoreSceneUI/WinningPlayer"));
        // The totals are 5+1 = 6 against 1+4 = 5, so player 1 wins with 6/11.
        Assert.Equal(6f / 11f, Session.Find<Slider>("FinalScoreSceneUI/Contention/Slider").value, 2);
        Assert.Equal(("Play again?", "Yes", "No"), (Text("FinalScoreSceneUI/NextAction"), Text("FinalScoreSceneUI/GreenButton"), Text("FinalScoreSceneUI/RedButton")));
        session.Run("click OnGreenButtonClicked", "wait 0.1");
        Assert.Equal("Welcome", Engine.SceneName);
    }
}
