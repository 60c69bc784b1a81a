// A small working replacement of DOTween: tweens advanced each frame by one hidden updater.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    /// <summary>
    /// Only four eases exist in this stub, unlike DOTween, whose Ease enum has many more.
    /// </summary>
    public enum Ease { Linear, OutQuad, InElastic, OutElastic }

    public delegate void TweenCallback();

    public class Tween
    {
        public TweenCallback onComplete, onRewind;
        internal Object target;
        internal Ease ease = Ease.OutQuad;
        internal float duration, delay, pos;
        internal bool playing = true, backwards, unscaled, autoKill = true, killed, started, completed;

        internal Tween() { Updater.Add(this); }

        internal bool Gone => killed || target is not null && target == null;

        public Tween SetEase(Ease e) { ease = e; return this; }
        public Tween SetDelay(float d) { delay = d; return this; }
        public Tween SetUpdate(bool independentOfTimeScale) { unscaled = independentOfTimeScale; return this; }
        public Tween SetAutoKill(bool on) { autoKill = on; return this; }
        public Tween Pause() { playing = false; return this; }
        public Tween Play() { playing = true; return this; }
        public Tween PlayForward() { backwards = false; return Play(); }
        public Tween PlayBackwards() { backwards = true; return Play(); }
        /// <summary>
        /// Takes no argument in this stub, unlike DOTween's Kill, which can complete the tween
        /// before killing it.
        /// </summary>
        public void Kill() { killed = true; }
        public bool IsPlaying() => playing && !Gone;
        public CustomYieldInstruction WaitForCompletion() => new Wait { t = this };

        internal void Step(float dt)
        {
            if (Gone) { killed = true; return; }
            if (!playing) return;
            if (delay > 0f)
            {
                delay -= dt;
                if (delay > 0f) return;
                dt = -delay;
                delay = 0f;
            }
            pos = Math.Clamp(pos + (backwards ? -dt : dt), 0f, duration);
            Goto(pos);
            if (!backwards && pos >= duration)
            {
                playing = false;
                completed = true;
                onComplete?.Invoke();
                if (autoKill) killed = true;
            }
            else if (backwards && pos <= 0f)
            {
                playing = completed = false;
                onRewind?.Invoke();
            }
        }

        internal virtual void Goto(float p) { }

        internal static float Eval(Ease e, float t) =>
            t >= 1f ? 1f
            : e == Ease.Linear ? t
            : e == Ease.OutQuad ? 1f - (1f - t) * (1f - t)
            : e == Ease.InElastic ? 1f - Eval(Ease.OutElastic, 1f - t)
            : 1f + MathF.Pow(2f, -10f * t) * MathF.Sin((t * 10f - 0.75f) * MathF.PI * 2f / 3f);

        private class Wait : CustomYieldInstruction
        {
            public Tween t;
            public override bool keepWaiting => !t.Gone && !t.completed;
        }
    }

    public class Tweener : Tween
    {
        private readonly Func<Vector3> _get;
        private readonly Action<Vector3> _set;
        private Vector3 _start, _end;

        internal Tweener(Object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
        {
            this.target = target;
            _get = get;
            _set = set;
            _end = end;
            this.duration = duration;
        }

        internal override void Goto(float p)
        {
            if (!started) _start = _get();
            started = true;
            _set(_start + (_end - _start) * Eval(ease, duration > 0f ? Math.Clamp(p / duration, 0f, 1f) : 1f));
        }
    }

    public class Sequence : Tween
    {
        private readonly List<(Tween t, float at)> _children = new List<(Tween, float)>();

        public Sequence Insert(float atPosition, Tween t)
        {
            Updater.tweens.Remove(t);
            _children.Add((t, atPosition));
            duration = Math.Max(duration, atPosition + t.duration);
            return this;
        }

        internal override void Goto(float p)
        {
            foreach (var (t, at) in _children)
                if (!t.Gone && (p >= at || t.started)) t.Goto(p - at);
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence() => new Sequence();
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform t, float endValue, float duration) => t.DOScale(Vector3.one * endValue, duration);

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
            new Tweener(t, () => t.localScale, v => t.localScale = v, endValue, duration);

        public static Tweener DOFillAmount(this Image i, float endValue, float duration) =>
            new Tweener(i, () => new Vector3(i.fillAmount, 0f, 0f), v => i.fillAmount = v.x, new Vector3(endValue, 0f, 0f), duration);

        public static Tweener DOFade(this AudioSource a, float endValue, float duration) =>
            new Tweener(a, () => new Vector3(a.volume, 0f, 0f), v => a.volume = v.x, new Vector3(endValue, 0f, 0f), duration);
    }

    internal class Updater : MonoBehaviour
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        private static Updater _instance;

        internal static void Add(Tween t)
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("[DOTween]");
                _instance = go.AddComponent<Updater>();
                DontDestroyOnLoad(go);
            }
            tweens.Add(t);
        }

        private void Update()
        {
            foreach (Tween t in tweens.ToArray()) t.Step(t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime);
            tweens.RemoveAll(t => t.killed);
        }
    }

    /// <summary>
    /// This stub's component can only scale its own transform to one end value, unlike DOTween
    /// Pro's DOTweenAnimation, which can also animate position, rotation, color and more.
    /// </summary>
    public class DOTweenAnimation : MonoBehaviour
    {
        [SerializeField] private Vector3 _endValue = Vector3.one;
        [SerializeField] private float _duration = 1f;

        [NonSerialized] public Tween tween;

        private void Awake()
        {
            if (tween == null) CreateTween();
        }

        public void CreateTween() => tween = transform.DOScale(_endValue, _duration).Pause().SetAutoKill(false);
        public void DOPlay() => tween.Play();
        public void DOPlayForward() => tween.PlayForward();
        public void DOPlayBackwards() => tween.PlayBackwards();
    }
}
