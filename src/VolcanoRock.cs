/*
 * Throws a rock to a Tile. One AnimationData moves the position from start to destination, while a
 * second one, which is awaited, rewrites the local height. When it ends, the fire stops, smoke
 * starts and the mesh shrinks to nothing.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class VolcanoRock : MonoBehaviour {

  [SerializeField] private AnimationData _heightData;
  [SerializeField] private AnimationData _distanceData;
  [SerializeField] private Transform _meshTransform;

  [SerializeField] private ParticleSystem _firePS;
  [SerializeField] private ParticleSystem _smokePS;

  public void Animate(Tile destination) {
    StartCoroutine(AnimationRoutine(destination.transform.position));
  }

  private IEnumerator AnimationRoutine(Vector3 destination) {
    Vector3 startPos = transform.position;

    // This pass is not awaited, so the height pass alone decides when the landing steps run.
    StartCoroutine(_distanceData.PerformRoutine(value => {
      transform.position = Vector3.Lerp(startPos, destination, value);
    }, false));
    yield return StartCoroutine(_heightData.PerformRoutine(value => {
      var position = transform.localPosition;
      position.y = value;
      transform.localPosition = position;
    }, false));
    
    _firePS.Stop();
    _smokePS.Play();
    
    yield return _meshTransform.DOScale(0f, 0.2f).WaitForCompletion();
  }
}
