/*
 * Groups several DOTweenAnimation components into one DOTween Sequence so they play forward or
 * backward together. The sequence is built the first time PlayForward, Pause or PlayBackwards is
 * called, and each tween is inserted at time 0 so all of them run in parallel. Reaching the end
 * raises AnimationCompleteEvent with true, and rewinding to the start raises it with false.
 * OnDestroy unhooks both callbacks and kills the sequence.
 */
using DG.Tweening;
using UnityEngine;

public class DOTweenAnimationCollection : MonoBehaviour
{
    public delegate void AnimationCompleteEventHandler(bool forward);

    public event AnimationCompleteEventHandler AnimationCompleteEvent;

    [SerializeField]
    private DOTweenAnimation[] _animations;
    [SerializeField]
    private bool _timeScaleIndependent;

    private Sequence _sequence;

    /// <summary>
    /// Reads _sequence directly, so one of the play or pause methods must have run first.
    /// </summary>
    public bool IsPlaying { get => _sequence.IsPlaying(); }

    private void OnDestroy()
    {
        if (_sequence != null)
        {
            _sequence.onComplete -= OnComplete;
            _sequence.onRewind -= OnRewind;

            _sequence.Kill();
            _sequence = null;
        }
    }

    private void TryCreateSequence()
    {
        if (_sequence != null) return;

        _sequence = DOTween.Sequence();
        // With auto-kill off, the sequence survives completion and can be replayed in either
        // direction.
        _sequence.SetAutoKill(false);

        foreach (DOTweenAnimation anim in _animations)
        {
            if (anim.tween == null)
            {
                Debug.LogWarning("Did you try to start an animation collection in the Awake method? Probably not a good idea.");
                // Builds the tween here when the animation has not created it yet.
                anim.CreateTween();
            }

            _sequence.Insert(0f, anim.tween);
        }

        _sequence.Pause();
        _sequence.SetUpdate(_timeScaleIndependent);
        _sequence.onComplete += OnComplete;
        _sequence.onRewind += OnRewind;
    }

    public void PlayForward()
    {
        TryCreateSequence();

        _sequence.PlayForward();
    }

    public void Pause()
    {
        TryCreateSequence();

        _sequence.Pause();
    }

    public void PlayBackwards()
    {
        TryCreateSequence();

        _sequence.PlayBackwards();
    }

    private void OnComplete()
    {
        AnimationCompleteEvent?.Invoke(true);
    }

    private void OnRewind()
    {
        AnimationCompleteEvent?.Invoke(false);
    }
}
