// Stand-in for DOTween (DG.Tweening): transform tweens that advance with game time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum PathType
    {
        Linear,
        CatmullRom
    }

    public enum PathMode
    {
        Ignore,
        Full3D
    }

    public class Tween
    {
        internal Transform m_Target;
        internal float m_Duration;
        internal float m_Elapsed;
        internal Action<float> m_Apply;
        internal bool m_Killed;
    }

    public class Tweener : Tween
    {
    }

    public sealed class Sequence : Tween
    {
    }

    public static class DOTween
    {
        static readonly List<Tween> s_Tweens = new List<Tween>();

        internal static Tweener Add(Transform target, float duration, Action<float> apply)
        {
            Tweener t = new Tweener { m_Target = target, m_Duration = duration, m_Apply = apply };
            s_Tweens.Add(t);
            return t;
        }

        internal static int Kill(Transform target, bool complete)
        {
            int count = 0;
            foreach (Tween t in s_Tweens)
            {
                if (t.m_Target == (object)target && !t.m_Killed)
                {
                    if (complete)
                    {
                        t.m_Apply(1);
                    }
                    t.m_Killed = true;
                    count++;
                }
            }
            return count;
        }

        internal static void Step(float deltaTime)
        {
            foreach (Tween t in s_Tweens.ToArray())
            {
                if (t.m_Killed || t.m_Target == null)
                {
                    t.m_Killed = true;
                    continue;
                }
                t.m_Elapsed += deltaTime;
                // Progress is linear in elapsed time, unlike DOTween, whose tweens default to an
                // OutQuad ease.
                t.m_Apply(t.m_Duration <= 0 ? 1 : Math.Min(1, t.m_Elapsed / t.m_Duration));
                t.m_Killed = t.m_Elapsed >= t.m_Duration;
            }
            s_Tweens.RemoveAll(t => t.m_Killed);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 from = target.localScale;
            return DOTween.Add(target, duration, k => target.localScale = Vector3.Lerp(from, Vector3.one * endValue, k));
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            float from = target.localPosition.y;
            return DOTween.Add(target, duration, k => target.localPosition.y = Mathf.Lerp(from, endValue, k));
        }

        /// <summary>
        /// Moves through the waypoints, from where the target stands, at an even speed.
        /// </summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10)
        {
            // pathType, pathMode and resolution are ignored, so the target always moves along
            // straight segments, unlike DOTween, where CatmullRom curves through the waypoints.
            List<Vector3> points = new List<Vector3> { target.position };
            points.AddRange(path);
            float total = 0;
            for (int i = 1; i < points.Count; i++)
            {
                total += Vector3.Distance(points[i - 1], points[i]);
            }
            return DOTween.Add(target, duration, k =>
            {
                float along = k * total;
                for (int i = 1; i < points.Count; i++)
                {
                    float length = Vector3.Distance(points[i - 1], points[i]);
                    if (along <= length || i == points.Count - 1)
                    {
                        target.position = Vector3.Lerp(points[i - 1], points[i], length > 0 ? along / length : 1);
                        return;
                    }
                    along -= length;
                }
            });
        }

        public static int DOKill(this Transform target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }
    }
}
