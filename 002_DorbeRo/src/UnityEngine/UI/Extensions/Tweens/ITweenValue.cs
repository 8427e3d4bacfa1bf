/*
 * Internal tween target: takes a float percentage and reports its duration, time-scale use,
 * validity and finish.
 */
namespace UnityEngine.UI.Extensions.Tweens {
    internal interface ITweenValue {
        void TweenValue(float floatPercentage);

        bool ignoreTimeScale {
            get;
        }

        float duration {
            get;
        }

        bool ValidTarget();

        void Finished();
    }
}
