/*
 * After _scaleDelay, scales the object from zero to a random uniform size with an elastic ease.
 * DestroyScale shrinks it back to zero after the same delay.
 */
using Audio;
using DG.Tweening;
using UnityEngine;

public class ScaleOnSpawnBehavior : MonoBehaviour {
  private const float ScaleUpDurationDefault = 1f;
  private const float RandomScaleMinDefault = 1f;
  private const float RandomScaleMaxDefault = 1f;
  
  [SerializeField] private float _scaleDelay;
  [SerializeField] private float _scaleUpDuration = ScaleUpDurationDefault;
  [SerializeField] private float _randomScaleMin = RandomScaleMinDefault;
  [SerializeField] private float _randomScaleMax = RandomScaleMaxDefault;
  
  private void Awake() {
    transform.localScale = Vector3.zero;
    Invoke(nameof(PerformScaling), _scaleDelay);
  }

  public float DestroyScale() {
    Invoke(nameof(PerformDestroyScaling), _scaleDelay);
    // Returns how long until the shrink finishes, so callers can wait before removing the object.
    // For example, a delay of 0.5 and a duration of 1 give 1.5 s.
    return _scaleDelay + _scaleUpDuration;
  }

  private void PerformScaling() {
    AudioPlayer.Instance.Play(Clip.TileObjectSpawnScale);
    transform.DOScale(Random.Range(_randomScaleMin, _randomScaleMax), _scaleUpDuration).SetEase(Ease.OutElastic);
  }

  private void PerformDestroyScaling() {
    transform.DOScale(0f, _scaleUpDuration).SetEase(Ease.InElastic);
  }
}
