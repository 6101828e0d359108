// Replacement for the DOTween plug-in: the transform tweens the game calls, eased and run on
// scaled time by a hidden MonoBehaviour.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Only two of DOTween's eases exist here; the real Ease enum has many more, such as Linear and
    /// the In and InOut forms.
    /// </summary>
    public enum Ease { OutQuad, OutCubic }

    public delegate void TweenCallback();

    public class Tweener
    {
        internal Transform m_Target;
        internal bool m_Local;
        internal Vector3 m_From, m_To;
        internal float m_Duration, m_Elapsed;
        internal Ease m_Ease = Ease.OutQuad;
        internal TweenCallback m_OnComplete;

        public Tweener SetEase(Ease ease)
        {
            m_Ease = ease;
            return this;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            m_OnComplete = action;
            return this;
        }

        /// <summary>Moves the target on; true once the tween has ended or its target is gone.</summary>
        internal bool Tick(float deltaTime)
        {
            if (m_Target == null)
                return true;
            m_Elapsed += deltaTime;
            float t = m_Duration > 0 ? Mathf.Min(1, m_Elapsed / m_Duration) : 1;
            float u = 1 - t;
            float eased = m_Ease == Ease.OutCubic ? 1 - u * u * u : 1 - u * u;
            var value = Vector3.Lerp(m_From, m_To, eased);
            if (m_Local)
                m_Target.localPosition = value;
            else
                m_Target.position = value;
            if (t < 1)
                return false;
            m_OnComplete?.Invoke();
            return true;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) =>
            TweenRunner.Add(new Tweener { m_Target = target, m_From = target.position, m_To = endValue, m_Duration = duration });

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            var from = target.position;
            // Unlike DOTween's DOMoveY, which changes only y, this tween holds x and z at their
            // starting values and rewrites them on every tick.
            return TweenRunner.Add(new Tweener { m_Target = target, m_From = from, m_To = new Vector3(from.x, endValue, from.z), m_Duration = duration });
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration) =>
            TweenRunner.Add(new Tweener { m_Target = target, m_Local = true, m_From = target.localPosition, m_To = endValue, m_Duration = duration });
    }

    class TweenRunner : MonoBehaviour
    {
        static TweenRunner s_Runner;
        readonly List<Tweener> m_Tweens = new List<Tweener>();

        internal static Tweener Add(Tweener tween)
        {
            if (s_Runner == null)
                s_Runner = new GameObject("[DOTween]").AddComponent<TweenRunner>();
            s_Runner.m_Tweens.Add(tween);
            return tween;
        }

        void Update()
        {
            foreach (var tween in m_Tweens.ToArray())
                if (tween.Tick(Time.deltaTime))
                    m_Tweens.Remove(tween);
        }
    }
}
