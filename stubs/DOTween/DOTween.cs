// Stand-in replacement for the DOTween tween plug-in, written here from how the game scripts call it.
// Only the members the scripts use are provided. Tweens advance on scaled game time: the engine host
// calls DOTween.Update(Time.deltaTime) once per frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear, InQuad, OutQuad, InOutQuad, InCirc
    }

    public enum LoopType { Restart, Yoyo }

    public enum PathType { Linear, CatmullRom }

    /// <summary>Base of every tween: timing, loops, delay, callbacks and play state.</summary>
    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal bool hasTarget;
        internal float duration, delay, delayLeft, elapsed, lastTotal;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;
        internal bool autoKill = true, isRelative, playing = true, started, complete, killed, nested;
        internal float seqStart;   // position inside the owning sequence
        internal TweenCallback onComplete;

        internal Tween() { DOTween.active.Add(this); }

        internal abstract void Startup();
        /// <summary>Applies the tween at a time inside one loop (0..duration).</summary>
        internal abstract void ApplyLoop(float loopTime);

        /// <summary>Loop count actually used (a nested infinite tween plays once).</summary>
        internal int Loops => nested && loops < 0 ? 1 : loops;
        internal float FullDuration => Loops < 0 ? float.PositiveInfinity : duration * Loops;

        bool TargetGone => hasTarget && target == null;

        public void Play() { if (!killed && !complete) playing = true; }
        public void Pause() { playing = false; }

        public void Kill()
        {
            killed = true;
            playing = false;
            DOTween.active.Remove(this);
        }

        /// <summary>Rewinds to the start and plays again from the beginning.</summary>
        public void Restart(bool includeDelay = true)
        {
            if (killed || nested) return;
            if (started) Goto(0f);
            elapsed = 0f;
            complete = false;
            playing = true;
            delayLeft = includeDelay ? delay : 0f;
        }

        internal void EnsureStarted()
        {
            if (started) return;
            started = true;
            Startup();
        }

        int LoopIndex(float total, out float local)
        {
            int n = Loops;
            if (duration <= 0f) { local = 0f; return n < 0 ? 0 : n - 1; }
            if (n >= 0 && total >= duration * n) { local = duration; return n - 1; }
            int i = (int)Math.Floor(total / duration);
            if (i < 0) i = 0;
            local = total - i * duration;
            return i;
        }

        float Map(int index, float local) => loopType == LoopType.Yoyo && (index & 1) == 1 ? duration - local : local;

        /// <summary>Moves to a total time (all loops); loop boundaries crossed are passed through in order.</summary>
        internal void Goto(float total)
        {
            if (TargetGone) return;
            EnsureStarted();
            int oi = LoopIndex(lastTotal, out _), ni = LoopIndex(total, out float local);
            if (ni - oi > 2) oi = ni - 2;
            else if (oi - ni > 2) oi = ni + 2;
            while (oi < ni) { ApplyLoop(Map(oi, duration)); oi++; ApplyLoop(Map(oi, 0f)); }
            while (oi > ni) { ApplyLoop(Map(oi, 0f)); oi--; ApplyLoop(Map(oi, duration)); }
            ApplyLoop(Map(ni, local));
            lastTotal = total;
        }

        /// <summary>One frame of a top-level tween.</summary>
        internal void Step(float dt)
        {
            if (killed || nested || !playing || complete) return;
            if (TargetGone) { Kill(); return; }
            if (delayLeft > 0f)
            {
                delayLeft -= dt;
                if (delayLeft > 0f) return;
                dt = -delayLeft;
                delayLeft = 0f;
            }
            EnsureStarted();
            elapsed += dt;
            if (duration > 0f)
            {
                // Summing float frame times drifts (60 x 1/60f < 1): snap onto an exact loop boundary.
                float edge = (float)Math.Round(elapsed / duration) * duration;
                if (Math.Abs(elapsed - edge) < 1e-4f) elapsed = edge;
            }
            float full = FullDuration;
            if (elapsed >= full)
            {
                elapsed = full;
                Goto(full);
                complete = true;
                playing = false;
                DOTween.Fire(onComplete);
                if (autoKill && complete) Kill();
            }
            else Goto(elapsed);
        }
    }

    /// <summary>A tween of one value from a start to an end value.</summary>
    public abstract class Tweener : Tween
    {
        internal Tweener() { }

        internal override void ApplyLoop(float loopTime)
        {
            float t = duration > 0f ? loopTime / duration : 1f;
            ApplyValue(t >= 1f ? 1f : t <= 0f ? 0f : DOTween.Evaluate(ease, t));
        }

        internal abstract void ApplyValue(float easedT);
        internal abstract void ChangeEnd(object newEnd, bool snapStartValue);

        /// <summary>Sets a new end value and rewinds (without pausing); snapStartValue takes the
        /// target's current value as the new start.</summary>
        public Tweener ChangeEndValue(object newEndValue, bool snapStartValue = false)
        {
            ChangeEnd(newEndValue, snapStartValue && started);
            if (started && !nested)
            {
                Goto(0f);
                elapsed = 0f;
                complete = false;
            }
            return this;
        }
    }

    /// <summary>Tweener over a value read and written through a getter and a setter.</summary>
    internal sealed class ValueTweener<T> : Tweener
    {
        readonly Func<T> get;
        readonly Action<T> set;
        readonly Func<T, T, float, T> lerp;
        readonly Func<T, T, T> add;      // for SetRelative
        readonly Func<T, T, T> fixEnd;   // optional adjustment of an absolute end (shortest rotation)
        T endRaw, start, end;

        internal ValueTweener(UnityEngine.Object tgt, Func<T> get, Action<T> set, T endValue, float dur,
            Func<T, T, float, T> lerp, Func<T, T, T> add, Func<T, T, T> fixEnd = null)
        {
            target = tgt; hasTarget = true; duration = dur;
            this.get = get; this.set = set; this.lerp = lerp; this.add = add; this.fixEnd = fixEnd;
            endRaw = endValue;
        }

        internal override void Startup() { start = get(); ComputeEnd(); }

        void ComputeEnd()
        {
            end = isRelative ? add(start, endRaw) : fixEnd != null ? fixEnd(start, endRaw) : endRaw;
        }

        internal override void ApplyValue(float easedT) =>
            set(easedT == 1f ? end : easedT == 0f ? start : lerp(start, end, easedT));

        internal override void ChangeEnd(object newEnd, bool snapStartValue)
        {
            if (newEnd is T v) endRaw = v;
            else if (typeof(T) == typeof(Vector3) && newEnd is Vector2 v2) endRaw = (T)(object)(Vector3)v2;
            else if (typeof(T) == typeof(float) && newEnd is IConvertible c) endRaw = (T)(object)c.ToSingle(null);
            else throw new ArgumentException("ChangeEndValue: a " + typeof(T).Name + " is needed, got " + newEnd);
            if (snapStartValue) start = get();
            if (started) ComputeEnd();
        }
    }

    /// <summary>Moves a transform along waypoints at even speed (the path starts at the target's
    /// position when the tween starts).</summary>
    public sealed class PathTweener : Tweener
    {
        const int Samples = 32;   // samples per segment for the arc-length table
        readonly Transform tr;
        readonly Vector3[] waypoints;
        readonly PathType type;
        internal bool closed;
        internal float lookAhead = -1f;
        Vector3[] pts;
        int segs;
        float[] lens, us;

        internal PathTweener(Transform t, Vector3[] path, float dur, PathType pathType)
        {
            tr = t; target = t; hasTarget = true; duration = dur; type = pathType;
            waypoints = path == null ? new Vector3[0] : (Vector3[])path.Clone();
        }

        internal override void Startup()
        {
            Vector3 s = tr.position;
            pts = new Vector3[waypoints.Length + 1];
            pts[0] = s;
            for (int i = 0; i < waypoints.Length; i++) pts[i + 1] = isRelative ? s + waypoints[i] : waypoints[i];
            segs = closed ? pts.Length : pts.Length - 1;
            int n = segs * Samples;
            lens = new float[n + 1];
            us = new float[n + 1];
            Vector3 prev = Eval(0f);
            for (int i = 1; i <= n; i++)
            {
                us[i] = (float)i / Samples;
                Vector3 p = Eval(us[i]);
                lens[i] = lens[i - 1] + Vector3.Distance(prev, p);
                prev = p;
            }
        }

        Vector3 Pt(int i)
        {
            int n = pts.Length;
            if (closed) return pts[((i % n) + n) % n];
            return pts[i < 0 ? 0 : i >= n ? n - 1 : i];
        }

        /// <summary>Point at parameter u (segment index + fraction).</summary>
        Vector3 Eval(float u)
        {
            if (segs <= 0) return pts[0];
            int i = (int)Math.Floor(u);
            if (i >= segs) i = segs - 1;
            if (i < 0) i = 0;
            float t = u - i;
            Vector3 p1 = Pt(i), p2 = Pt(i + 1);
            if (type == PathType.Linear) return Vector3.LerpUnclamped(p1, p2, t);
            Vector3 p0 = Pt(i - 1), p3 = Pt(i + 2);
            float t2 = t * t, t3 = t2 * t;
            return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2
                + (3f * p1 - p0 - 3f * p2 + p3) * t3);
        }

        /// <summary>Point at a fraction (0..1) of the path's length.</summary>
        Vector3 At(float f)
        {
            int n = lens.Length - 1;
            float total = lens[n];
            if (n <= 0 || total <= 0f) return pts[0];
            float L = Mathf.Clamp01(f) * total;
            int lo = 0, hi = n;
            while (hi - lo > 1)
            {
                int mid = (lo + hi) / 2;
                if (lens[mid] <= L) lo = mid; else hi = mid;
            }
            float seg = lens[hi] - lens[lo];
            float k = seg > 0f ? (L - lens[lo]) / seg : 0f;
            return Eval(us[lo] + (us[hi] - us[lo]) * k);
        }

        internal override void ApplyValue(float easedT)
        {
            Vector3 pos = easedT >= 1f ? (closed ? pts[0] : pts[pts.Length - 1]) : At(easedT);
            tr.position = pos;
            if (lookAhead < 0f) return;
            float fa = easedT + lookAhead;
            Vector3 dir;
            if (closed) dir = At(fa > 1f ? fa - 1f : fa) - pos;
            else if (fa <= 1f) dir = At(fa) - pos;
            else dir = pos - At(easedT - lookAhead);
            if (dir.magnitude < 1e-6f) return;
            float pitch = -Mathf.Atan2(dir.y, Mathf.Sqrt(dir.x * dir.x + dir.z * dir.z)) * Mathf.Rad2Deg;
            float yaw = Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg;
            tr.eulerAngles = new Vector3(pitch < 0f ? pitch + 360f : pitch, yaw < 0f ? yaw + 360f : yaw, 0f);
        }

        internal override void ChangeEnd(object newEnd, bool snapStartValue)
        {
            throw new NotSupportedException("ChangeEndValue is not supported on path tweens");
        }
    }

    /// <summary>A group of tweens placed on one timeline and driven together.</summary>
    public sealed class Sequence : Tween
    {
        readonly List<Tween> children = new List<Tween>();   // ordered by start time
        float lastLoopTime;
        bool applied;

        internal Sequence() { ease = Ease.Linear; }

        /// <summary>Adds a tween at the current end of the sequence.</summary>
        public Sequence Append(Tween t) => Insert(duration, t);

        /// <summary>Adds a tween at the given time.</summary>
        public Sequence Insert(float atTime, Tween t)
        {
            if (t == null || t.nested || t == this) return this;
            t.nested = true;
            DOTween.active.Remove(t);
            t.seqStart = atTime + t.delay;
            int i = children.Count;
            while (i > 0 && children[i - 1].seqStart > t.seqStart) i--;
            children.Insert(i, t);
            duration = Math.Max(duration, t.seqStart + t.FullDuration);
            return this;
        }

        internal override void Startup() { }

        // Sweeps from the last applied time to the new one, touching the tweens on the way in order
        // (forward: by start time; backward: in reverse) so each is left at its exact start or end.
        internal override void ApplyLoop(float to)
        {
            float from = applied ? lastLoopTime : 0f;
            applied = true;
            lastLoopTime = to;
            bool forward = to >= from;
            float lo = forward ? from : to, hi = forward ? to : from;
            for (int k = 0; k < children.Count; k++)
            {
                Tween c = children[forward ? k : children.Count - 1 - k];
                if (c.killed) continue;
                float full = c.FullDuration;
                if (c.seqStart + full < lo || c.seqStart > hi) continue;
                float local = Mathf.Clamp(to - c.seqStart, 0f, full);
                c.Goto(local);
                bool atEnd = local >= full;
                if (atEnd && forward && !c.complete) { c.complete = true; DOTween.Fire(c.onComplete); }
                else if (!atEnd) c.complete = false;
            }
        }
    }

    /// <summary>The tween manager: creates sequences and advances every tween once per frame.</summary>
    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();

        public static Sequence Sequence() => new DG.Tweening.Sequence();

        /// <summary>Called by the engine host once per frame with the scaled delta time.</summary>
        internal static void Update(float deltaTime)
        {
            if (deltaTime < 0f) deltaTime = 0f;
            foreach (Tween t in active.ToArray())
                if (!t.killed && !t.nested) t.Step(deltaTime);
        }

        /// <summary>Kills every tween (for a host that reloads the scene).</summary>
        internal static void Clear()
        {
            foreach (Tween t in active.ToArray()) t.Kill();
        }

        internal static void Fire(TweenCallback cb)
        {
            if (cb == null) return;
            try { cb(); }
            catch (Exception e) { UnityEngine.Host.Errors.Add(e); UnityEngine.Debug.LogWarning("An error inside a tween callback was caught: " + e); }
        }

        internal static int ForTarget(UnityEngine.Object target, Action<Tween> action)
        {
            int n = 0;
            foreach (Tween t in active.ToArray())
                if (!t.killed && ReferenceEquals(t.target, target)) { action(t); n++; }
            return n;
        }

        internal static float Evaluate(Ease ease, float t)
        {
            t = Mathf.Clamp01(t);
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                case Ease.InCirc: return 1f - Mathf.Sqrt(1f - t * t);
                default: return t * (2f - t);   // OutQuad, also the default
            }
        }
    }

    /// <summary>Chainable settings; generic so the chain keeps the tween's type.</summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops < 0 ? -1 : loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loopType = loopType;
            return t.SetLoops(loops);
        }

        /// <summary>The end value is taken relative to the start value.</summary>
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
        {
            if (!t.started) t.isRelative = isRelative;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            if (!t.started) t.delayLeft = delay;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
        {
            t.autoKill = autoKillOnCompletion;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        /// <summary>closePath: the path returns to its first point.</summary>
        public static PathTweener SetOptions(this PathTweener t, bool closePath)
        {
            t.closed = closePath;
            return t;
        }

        /// <summary>The target's forward axis points lookAhead (fraction of the path) further on.</summary>
        public static PathTweener SetLookAt(this PathTweener t, float lookAhead)
        {
            t.lookAhead = Mathf.Clamp(lookAhead, 0.0001f, 0.9999f);
            return t;
        }
    }

    /// <summary>Shortcuts that create tweens on engine objects.</summary>
    public static class ShortcutExtensions
    {
        static Vector3 AddV(Vector3 a, Vector3 b) => a + b;
        static float DeltaAngle(float a, float b)
        {
            float d = (b - a) % 360f;
            if (d > 180f) d -= 360f;
            if (d < -180f) d += 360f;
            return d;
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new ValueTweener<Vector3>(target, () => target.position, v => target.position = v,
                endValue, duration, Vector3.LerpUnclamped, AddV);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return new ValueTweener<float>(target, () => target.position.x,
                x => { Vector3 p = target.position; p.x = x; target.position = p; },
                endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new ValueTweener<Vector3>(target, () => target.localScale, v => target.localScale = v,
                endValue, duration, Vector3.LerpUnclamped, AddV);
        }

        /// <summary>Rotates to the given euler angles, each axis the short way round (unless relative).</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return new ValueTweener<Vector3>(target, () => target.eulerAngles, v => target.eulerAngles = v,
                endValue, duration, Vector3.LerpUnclamped, AddV,
                (s, e) => new Vector3(s.x + DeltaAngle(s.x, e.x), s.y + DeltaAngle(s.y, e.y), s.z + DeltaAngle(s.z, e.z)));
        }

        public static PathTweener DOPath(this Transform target, Vector3[] path, float duration,
            PathType pathType = PathType.Linear)
        {
            return new PathTweener(target, path, duration, pathType);
        }

        public static Tweener DOColor(this Material target, Color endValue, float duration)
        {
            return new ValueTweener<Color>(target, () => target.color, c => target.color = c,
                endValue, duration, Color.LerpUnclamped,
                (a, b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a));
        }

        /// <summary>Pauses every tween whose target is this object; returns how many.</summary>
        public static int DOPause(this Component target) => DOTween.ForTarget(target, t => t.Pause());

        public static int DOPlay(this Component target) => DOTween.ForTarget(target, t => t.Play());

        public static int DORestart(this Component target, bool includeDelay = true) =>
            DOTween.ForTarget(target, t => t.Restart(includeDelay));
    }
}
