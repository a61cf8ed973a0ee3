/*
 * Internal tween target: applies a percentage, exposes duration and time-scale choice, validates
 * the target, finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace UnityEngine.UI.Extensions.Tweens
{
    interface ITweenValue
    {
        void TweenValue(float floatPercentage);

        bool ignoreTimeScale { get; }
        float duration { get; }

        bool ValidTarget();
        void Finished();
    }
}
