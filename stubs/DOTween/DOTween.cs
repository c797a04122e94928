// Stand-in for the DOTween tween library (DG.Tweening) as src/ uses it: sequences of fades, moves
// and paths that advance on the stand-in engine's frames, with their callbacks fired in order.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum PathType { Linear, CatmullRom }

    public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }

    public abstract class Tween
    {
        internal float elapsed;
        internal abstract float Duration { get; }

        /// <summary>Moves to the given time; true once the tween is complete.</summary>
        internal abstract bool Goto(float time);
    }

    public abstract class Tweener : Tween
    {
        internal bool from;

        /// <summary>Plays from the given value back to the current one.</summary>
        public Tweener From() { from = true; return this; }
    }

    public sealed class Sequence : Tween
    {
        readonly List<KeyValuePair<float, object>> items = new List<KeyValuePair<float, object>>();
        readonly HashSet<object> done = new HashSet<object>();
        float end;
        float lastStart;

        internal override float Duration { get { return end; } }

        public Sequence Append(Tween t)
        {
            DOTween.Adopt(t);
            lastStart = end;
            items.Add(new KeyValuePair<float, object>(end, t));
            end += t.Duration;
            return this;
        }

        public Sequence Join(Tween t)
        {
            DOTween.Adopt(t);
            items.Add(new KeyValuePair<float, object>(lastStart, t));
            end = Math.Max(end, lastStart + t.Duration);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            lastStart = end;
            end += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            items.Add(new KeyValuePair<float, object>(end, callback));
            return this;
        }

        internal override bool Goto(float time)
        {
            foreach (KeyValuePair<float, object> item in items)
            {
                if (time < item.Key || done.Contains(item.Value)) continue;
                if (item.Value is TweenCallback callback)
                {
                    done.Add(callback);
                    callback();
                }
                else if (((Tween)item.Value).Goto(time - item.Key)) done.Add(item.Value);
            }
            return time >= end && done.Count == items.Count;
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> playing = new List<Tween>();

        static DOTween()
        {
            Player.Frame += Update;
            Player.Reset += () => playing.Clear();
        }

        public static Sequence Sequence() { return Play(new Sequence()); }

        internal static T Play<T>(T t) where T : Tween { playing.Add(t); return t; }

        /// <summary>A tween put into a sequence plays as part of it, not on its own.</summary>
        internal static void Adopt(Tween t) { playing.Remove(t); }

        static void Update(float deltaTime)
        {
            foreach (Tween t in playing.ToList())
            {
                t.elapsed += deltaTime;
                if (t.Goto(t.elapsed)) playing.Remove(t);
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            return Fade(target, endValue, duration);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return Fade(target, endValue, duration);
        }

        static Tweener Fade(Graphic g, float endValue, float duration)
        {
            return DOTween.Play(new TweenerCore(duration, () => new[] { g.color.a }, v => { Color c = g.color; c.a = v[0]; g.color = c; }, new[] { endValue }));
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return DOTween.Play(new TweenerCore(duration, () => new[] { target.position.x }, v => target.position = new Vector3(v[0], target.position.y, target.position.z), new[] { endValue }));
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return DOTween.Play(new TweenerCore(duration, () => new[] { target.position.y }, v => target.position = new Vector3(target.position.x, v[0], target.position.z), new[] { endValue }));
        }

        /// <summary>Moves through the waypoints in turn, an equal share of the time each.</summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D)
        {
            // pathType and pathMode are ignored, so a CatmullRom path still moves in straight
            // lines with equal time per waypoint, unlike DOTween, which curves through the points
            // and spreads the time by distance.
            float[] ends = path.SelectMany(p => new[] { p.x, p.y, p.z }).ToArray();
            return DOTween.Play(new TweenerCore(duration, () => new[] { target.position.x, target.position.y, target.position.z },
                v => target.position = new Vector3(v[0], v[1], v[2]), ends, 3));
        }
    }
}

namespace DG.Tweening.Core
{
    /// <summary>
    /// A tween of float values from where the target stands when it starts to the end values;
    /// with stride 3 the end values are a path of waypoints.
    /// </summary>
    public sealed class TweenerCore : Tweener
    {
        readonly float duration;
        readonly Func<float[]> getter;
        readonly Action<float[]> setter;
        readonly float[] ends;
        readonly int stride;
        float[] points;

        internal TweenerCore(float duration, Func<float[]> getter, Action<float[]> setter, float[] ends, int stride = 1)
        {
            this.duration = duration;
            this.getter = getter;
            this.setter = setter;
            this.ends = ends;
            this.stride = stride;
        }

        internal override float Duration { get { return duration; } }

        internal override bool Goto(float time)
        {
            if (points == null)
            {
                float[] start = getter();
                points = from ? ends.Skip(ends.Length - stride).Concat(start).ToArray() : start.Concat(ends).ToArray();
            }
            int segments = points.Length / stride - 1;
            // Progress maps to position linearly with no easing, unlike DOTween, whose tweens
            // default to Ease.OutQuad.
            float p = duration <= 0f ? 1f : Math.Min(1f, time / duration);
            float position = p * segments;
            int seg = Math.Min((int)position, segments - 1);
            float local = position - seg;
            float[] value = new float[stride];
            for (int i = 0; i < stride; i++)
                value[i] = points[seg * stride + i] + (points[(seg + 1) * stride + i] - points[seg * stride + i]) * local;
            setter(value);
            return p >= 1f;
        }
    }
}
