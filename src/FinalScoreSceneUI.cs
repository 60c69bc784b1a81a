/*
 * Plays the score screen using the GameResult carried by the current ScoreSceneLoadRequest. After
 * the first match it shows that match's leader and offers Continue or Quit. After the second it
 * shows match 2, then both matches summed with the winner, and offers to play again. Each round
 * reveal sets the winner text and then eases the shared ContentionUIView toward that round's score
 * split.
 */
using System.Collections;
using Audio;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FinalScoreSceneUI : MonoBehaviour {

  [SerializeField] private Image _logo;
  [SerializeField] private DOTweenAnimation _logoAnimation;
  [SerializeField] private DOTweenAnimation _totalScoreAnimation;
  [SerializeField] private DOTweenAnimation _contentionAnimation;
  [SerializeField] private DOTweenAnimation _winningPlayerAnimation;

  [SerializeField] private DOTweenAnimation _nextActionAnimation;
  [SerializeField] private DOTweenAnimation _greenButtonAnimation;
  [SerializeField] private DOTweenAnimation _redButtonAnimation;

  [SerializeField] private ContentionUIView _contentionUIView;

  [SerializeField] private Text _winningPlayerText;
  [SerializeField] private Text _nextActionText;
  [SerializeField] private Text _greenButtonText;
  [SerializeField] private Text _redButtonText;
  
  private Vector3 _contentionViewLocation;

  private void Awake() {
    // A null Match2Result means only the first match has been played. The contention view is set
    // up with player 1 as the Enterprise in that case and not in the other.
    GameResult result = (SceneLoader.CurrentSceneRequest as ScoreSceneLoadRequest).GameResult;
    if (result.Match2Result == null) {
      // Match 1
      _contentionUIView.Initialize(true);
      StartCoroutine(FirstMatchRoutine(result.Match1Result));
    }
    else {
      _contentionUIView.Initialize(false);
      StartCoroutine(ShowEndResultRoutine(result));
    }
    
    // Starts the bar at an even 0.5 split with a 0.1 s ease before any round is shown.
    _contentionUIView.UpdateContentionLevel(0, 0, 0.1f);
    
    
    StartCoroutine(WinMusicRoutine());
  }


  private IEnumerator FirstMatchRoutine(MatchResult matchResult) {
    _nextActionText.text = "The roles will be reversed in round 2!";
    _greenButtonText.text = "Continue";
    _redButtonText.text = "Quit";
    
    // Three empty frames pass before the logo animation plays.
    yield return null;
    yield return null;
    yield return null;
    _logoAnimation.DOPlay();
    yield return new WaitForSeconds(0.5f);
    yield return StartCoroutine(ShowRoundRoutine(matchResult, "has the advantage!"));

    yield return new WaitForSeconds(0.5f);
    
    _nextActionAnimation.DOPlay();
    _greenButtonAnimation.DOPlay();
    _redButtonAnimation.DOPlay();
  }

  private IEnumerator ShowEndResultRoutine(GameResult gameResult) {
    _nextActionText.text = "Play again?";
    _greenButtonText.text = "Yes";
    _redButtonText.text = "No";
    
    // Match 2
    yield return null;
    yield return null;
    yield return null;
    _logoAnimation.DOPlay();
    
    yield return new WaitForSeconds(0.5f);

    yield return StartCoroutine(ShowRoundRoutine(gameResult.Match2Result, "has the advantage!"));

    // End result
    yield return new WaitForSeconds(3f);
      
    _winningPlayerAnimation.DOPlayBackwards();

    yield return new WaitForSeconds(0.5f);

    _totalScoreAnimation.DOPlay();

    yield return new WaitForSeconds(0.5f);

    // Totals are summed per player. For example, 10 + 4 against 6 + 9 gives 14 to 15, so Player 2
    // wins.
    MatchResult trueEndResult = new MatchResult(
      false,
      gameResult.Match1Result.ScorePlayer1 + gameResult.Match2Result.ScorePlayer1,
      gameResult.Match1Result.ScorePlayer2 + gameResult.Match2Result.ScorePlayer2);

    yield return StartCoroutine(ShowRoundRoutine(trueEndResult, "wins!"));
    
    yield return new WaitForSeconds(0.5f);
    
    _nextActionAnimation.DOPlay();
    _greenButtonAnimation.DOPlay();
    _redButtonAnimation.DOPlay();
  }

  private IEnumerator ShowRoundRoutine(MatchResult matchResult, string endText) {
    
    // Update UI
    if (matchResult.ScorePlayer1 == matchResult.ScorePlayer2) {
      _winningPlayerText.text = $"It's a tie!";
    }
    else {
      string winnerName = matchResult.ScorePlayer1 > matchResult.ScorePlayer2 ? "Player 1" : "Player 2";
      _winningPlayerText.text = $"{winnerName} {endText}"; 

    }
    
    _contentionAnimation.DOPlayForward();
    
    yield return new WaitForSeconds(1.2f);
    
    // Lerp contention to end round score
    _contentionUIView.UpdateContentionLevel(matchResult.Player1WasTheEnterprise ? matchResult.ScorePlayer1 : matchResult.ScorePlayer2, matchResult.Player1WasTheEnterprise ? matchResult.ScorePlayer2 : matchResult.ScorePlayer1, 2f);

    yield return new WaitForSeconds(2f);

    _winningPlayerAnimation.DOPlayForward();
  }

  public void OnGreenButtonClicked() {
    ScoreSceneLoadRequest loadRequest = SceneLoader.CurrentSceneRequest as ScoreSceneLoadRequest;
    // This is the same test as in Awake. After match 1, Continue loads the game scene with the
    // existing GameResult; after match 2, it returns to the welcome scene.
    if (loadRequest.GameResult.Match2Result == null) {
      SceneLoader.RequestSceneChange(new GameSceneLoadRequest(loadRequest.GameResult));
    }
    else {
      SceneLoader.RequestSceneChange(new WelcomeSceneLoadRequest());
    }
  }

  public void OnRedButtonClicked() {
    SceneLoader.RequestSceneChange(new WelcomeSceneLoadRequest());
  }
  
  /// <summary>
  /// Calls FadeBGM with 0 before the win effect plays, one second in, and with 0.7 after 2.5 more
  /// seconds.
  /// </summary>
  private IEnumerator WinMusicRoutine() {
    AudioPlayer.Instance.FadeBGM(0f, 1f);
    yield return new WaitForSeconds(1f);
    AudioPlayer.Instance.Play(Clip.WinMusicEffect, 0.75f);
    yield return new WaitForSeconds(2.5f);
    AudioPlayer.Instance.FadeBGM(0.7f, 1f);
  }
}
