/*
 * Freezes the game by setting Time.timeScale to 0 on Awake. It then shows 3, 2, 1, 0 one real
 * second apart, each with a tone and a bounce, shows START!, restores time scale 1 and destroys
 * itself 0.8 s later.
 */
using System.Collections;
using Audio;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Countdown : MonoBehaviour {
  [SerializeField] private Text _countdownText;

  private float _countdownTimer = 3f;

  private void Awake() {
    Time.timeScale = 0f;
    StartCoroutine(CountdownRoutine());
  }

  private IEnumerator BounceRoutine() {
    // SetUpdate(true) makes the scale tweens run on unscaled time while the game is frozen.
    yield return _countdownText.transform.DOScale(Vector3.one * 3f, 0.3f).SetUpdate(true);
    yield return _countdownText.transform.DOScale(Vector3.one, 0.3f).SetUpdate(true);
  }

  private IEnumerator CountdownRoutine() {
    while (_countdownTimer >= 0f) {
      yield return new WaitForSecondsRealtime(1f);
      StartCoroutine(BounceRoutine());
      _countdownText.text = $"{_countdownTimer}";

      AudioPlayer.Instance.Play(Clip.ToneCountdown);

      _countdownTimer--;
    }
    
    _countdownText.text = "START!";
    Time.timeScale = 1f;
    AudioPlayer.Instance.Play(Clip.ToneCountdownStart);
    StartCoroutine(BounceRoutine());
    
    yield return new WaitForSecondsRealtime(0.8f);
    Destroy(gameObject);
  }
}
