// Hidden runner of the DOTween stand-in: an object kept across scenes (re-created if destroyed) that steps every live tween each frame.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Steps a snapshot of the list each frame, so tweens made during a step start next frame;
    /// stopped tweens are dropped after the pass.
    /// </summary>
    internal class TweenRunner : MonoBehaviour
    {
        static TweenRunner instance;
        internal static readonly List<Tweener> tweens = new List<Tweener>();

        internal static void Add(Tweener tween)
        {
            if (instance == null)
            {
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<TweenRunner>();
            }
            tweens.Add(tween);
        }

        internal static void Kill(object target, bool complete)
        {
            foreach (var tween in tweens.ToArray())
            {
                if (tween.target == target)
                {
                    tween.Stop(complete);
                }
            }
        }

        void Update()
        {
            foreach (var tween in tweens.ToArray())
            {
                tween.Step(Time.deltaTime);
            }
            tweens.RemoveAll(t => !t.active);
        }
    }
}
