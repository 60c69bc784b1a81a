/*
 * Flies a meteorite in a straight line to a slightly jittered target over a set duration while
 * spinning its mesh. On arrival it plays impact effects and sound, stops the fire and flight
 * audio, shrinks the mesh, and then raises OnImpactEvent with the impact position. Nothing moves
 * until Initialize is called.
 */
using System.Collections;
using Audio;
using DG.Tweening;
using UnityEngine;

public class MeteoriteBehavior : MonoBehaviour {
  public delegate void OnImpactEventHandler(Vector3 position);

  public event OnImpactEventHandler OnImpactEvent;
  
  [SerializeField] private Transform _meshTransform;
  [SerializeField] private ParticleSystem _impactPS;
  [SerializeField] private ParticleSystem _firePS;
  [SerializeField] private AudioSource _flyAudioSource;
  
  private Vector3 _startPos;
  private Vector3? _target;

  private float _speed;
  private float _startTime;
  private float _journeyLength;
  private float _duration;
  private float _time;

  private void FireOnImpactEvent(Vector3 position) {
    OnImpactEvent?.Invoke(position);
  }

  public void Initialize(Vector3 target, float duration) {
    Vector2 randomOffset = Random.insideUnitCircle * 0.1f;
    // Offsets the target by up to 0.1 units in the x/z plane and keeps y.
    target = new Vector3(target.x + randomOffset.x, target.y, target.z + randomOffset.y);
    _startPos = transform.position;
    _startTime = Time.time;
    _journeyLength = Vector3.Distance(_startPos, target);
    // Speed is chosen so the trip takes duration seconds. For example, 10 units over 2 s gives 5
    // units/s and a fraction of 0.5 after 1 s.
    _speed = _journeyLength / duration;
    _target = target;
    _meshTransform.rotation = Random.rotation;
  }

  private void Update() {
    if (_target == null) {
      return;
    }
		
    float distanceCovered = (Time.time - _startTime) * _speed;
    float fractionOfJourney = distanceCovered / _journeyLength;
				
    transform.position = Vector3.Lerp(_startPos, _target.Value, fractionOfJourney);

    if (distanceCovered >= _journeyLength) {
      StartCoroutine(OnImpact(transform.position));
    }

    _meshTransform.rotation *= Quaternion.Euler(0f, 100f * Time.deltaTime, 0f);
  }

  private IEnumerator OnImpact(Vector3 impactPosition) {
    // Clearing the target first makes Update return early, so the impact coroutine starts only
    // once.
    _target = null;
    _impactPS.Play();
    _firePS.Stop();
    _flyAudioSource.Stop();
    AudioPlayer.Instance.Play(Clip.MeteorImpact, 0.5f);
    
    yield return _meshTransform.DOScale(0f, 0.2f).WaitForCompletion();
    FireOnImpactEvent(impactPosition);
  }
}
