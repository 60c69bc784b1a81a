/*
 * Starts menu music on Awake. Play switches to play music and requests the game scene with a fresh
 * GameResult, and Quit calls Game.Quit.
 */
using Audio;
using UnityEngine;

public class WelcomeSceneUI : MonoBehaviour {

  private void Awake() {
    AudioPlayer.Instance.PlayBGM(Music.MenuMusic, 0.75f);
  }

  public void OnClickPlay() {
    AudioPlayer.Instance.Play(Clip.UIButtonClick);
    AudioPlayer.Instance.PlayBGM(Music.PlayMusic, 0.7f);
    SceneLoader.RequestSceneChange(new GameSceneLoadRequest(new GameResult()));
  }

  public void OnClickQuit() {
    AudioPlayer.Instance.Play(Clip.UIButtonClick);
    Game.Quit();
  }
}
