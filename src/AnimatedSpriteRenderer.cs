/*
 * Loops a SpriteRenderer through _sprites forever: each sprite stays for _delayPerFrame seconds,
 * and _delayAtEnd is added after the last one before it restarts at index 0. The loop starts in
 * Start and is stopped in OnDestroy.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class AnimatedSpriteRenderer : MonoBehaviour {
  [SerializeField] private SpriteRenderer _spriteRenderer;
  
  [Header("Config")]
  [SerializeField] private float _delayPerFrame;
  [SerializeField] private float _delayAtEnd;
  [SerializeField] private Sprite[] _sprites;

  private IEnumerator _animateRoutine;
  
  private void Awake() {
    // Keeps a renderer assigned in the inspector; otherwise it takes the one that RequireComponent
    // guarantees.
    _spriteRenderer = _spriteRenderer ? _spriteRenderer : GetComponent<SpriteRenderer>();
  }

  private void Start() {
    StartCoroutine(_animateRoutine = AnimateRoutine());
  }

  private void OnDestroy() {
    if (_animateRoutine != null) {
      StopCoroutine(_animateRoutine);
      _animateRoutine = null;
    }
  }

  private IEnumerator AnimateRoutine() {
    while (true) {
      for (int i = 0, length = _sprites.Length; i < length; i++) {
        _spriteRenderer.sprite = _sprites[i];
        yield return new WaitForSeconds(_delayPerFrame);
      }

      yield return new WaitForSeconds(_delayAtEnd);
    }
  }
}
