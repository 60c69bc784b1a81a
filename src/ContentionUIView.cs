/*
 * Drives a two-sided bar that shows one side's share of the combined score. Initialize picks which
 * side's art fills the slider and must run first. UpdateContentionLevel turns the two scores into
 * a 0..1 target and starts a coroutine that eases the slider and both percentage labels toward it,
 * cancelling any ease still running.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ContentionUIView : MonoBehaviour {
  [SerializeField] private Slider _slider;
  [SerializeField] private Image _backgroundImage;
  [SerializeField] private Image _sliderImage;
  [SerializeField] private Sprite _theEnterpriseSprite;
  [SerializeField] private Sprite _daddyNatureSprite;
  [SerializeField] private Text _leftPlayerText;
  [SerializeField] private Text _rightPlayerText;
  [SerializeField] private AnimationCurve _lerpCurve;
  [SerializeField] private float _timeToLerp;


  private Coroutine _lerpRoutine;
  private bool _player1IsTheEnterprise;

  public void Initialize(bool player1IsTheEnterprise) {
    _player1IsTheEnterprise = player1IsTheEnterprise;
    _sliderImage.sprite = player1IsTheEnterprise ? _theEnterpriseSprite : _daddyNatureSprite;
    _backgroundImage.sprite = player1IsTheEnterprise ? _daddyNatureSprite : _theEnterpriseSprite;
  }
  
  public void UpdateContentionLevel(int theEnterpriseScore, int daddyNatureScore, float timeToLerp = -1f) {
    if (_lerpRoutine != null) {
      StopCoroutine(_lerpRoutine);
    }
    int playerAScore = _player1IsTheEnterprise ? theEnterpriseScore : daddyNatureScore;
    int playerBScore = _player1IsTheEnterprise ? daddyNatureScore : theEnterpriseScore;
    float total = playerAScore + playerBScore;

    // Example: Enterprise 3 and Nature 1, with player 1 as the Enterprise, give 3 / 4 = 0.75,
    // shown as 75% left and 25% right. Two zero scores give an even 0.5. A timeToLerp of -1
    // selects _timeToLerp.
    float valueToLerpTo = total == 0 ? 0.5f : playerAScore / total;
    _lerpRoutine = StartCoroutine(LerpToValueRoutine(valueToLerpTo, timeToLerp == -1f ? _timeToLerp : timeToLerp));
  }

  private IEnumerator LerpToValueRoutine(float toValue, float timeToLerp) {
    float fromValue = _slider.value;
    float progress = 0f;

    // Unscaled time keeps the ease running while Time.timeScale is 0. The assignment after the
    // loop snaps the slider to the exact target, because the last progress step can overshoot 1.
    while (progress < 1f) {
      progress += Time.unscaledDeltaTime / timeToLerp;

      float curveValue = Mathf.Lerp(fromValue, toValue, _lerpCurve.Evaluate(progress));
      _slider.value = curveValue;
      _leftPlayerText.text = $"{Mathf.RoundToInt(curveValue * 100)}%";
      _rightPlayerText.text = $"{Mathf.RoundToInt((1f - curveValue) * 100f)}%";
      yield return null;
    }

    _slider.value = toValue;
  }
}
