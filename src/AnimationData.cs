/*
 * Inspector-tuned animation that keeps a normalized progress from 0 to 1, advances it by elapsed
 * seconds over a set duration and returns the curve's value there times intensity; looping wraps
 * progress, otherwise it clamps at 1 and reports Done.
 */
using UnityEngine;

[System.Serializable]
public class AnimationData
{
    [SerializeField] private AnimationCurve _animationCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
    [SerializeField] private float _animationDuration = 1;
    [SerializeField] private float _animationIntensity = 1;
    [SerializeField] private bool _looping;

    private float _normalizedProgress;

    public float Progress
    {
        get { return _normalizedProgress * _animationDuration; }
    }

    public bool Done
    {
        get { return _normalizedProgress >= 1; }
    }

    public void Reset()
    {
        _normalizedProgress = 0;
    }

    public float Update()
    {
        return Update(Time.deltaTime);
    }

    public float Update(float deltaTime)
    {
        // Duration 2 and deltaTime 0.5 add 0.25; when looping, 0.9 becomes 1.15 % 1 = 0.15.
        _normalizedProgress += 1 / _animationDuration * deltaTime;

        if (_looping)
            _normalizedProgress %= 1;
        else
            _normalizedProgress = Mathf.Min(_normalizedProgress, 1);

        return GetValue();
    }

    public float GetValue()
    {
        // The curve is read at normalized progress, so its keys should span 0 to 1, as the default
        // ease does.
        return _animationIntensity * _animationCurve.Evaluate(_normalizedProgress);
    }
}
