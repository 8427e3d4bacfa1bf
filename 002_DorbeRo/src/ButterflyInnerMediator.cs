/*
 * Plays the butterfly animation on a repeating schedule driven by the shared one-second timer. It
 * subscribes to the timer when mediation starts and unsubscribes when it ends, and counts ticks in
 * between.
 */
using Base.UI;
using Base.UI.Data;
using Injection;
using Managers;
using UnityEngine;
using UnityEngine.UI;
using DorbeRo.Constants;
using DorbeRo.Managers;

public class ButterflyInnerMediator : BaseHudMediator<ButterflyInnerView>
{
    [Inject]
    private ITimer _timer;

    private const int AnimationSecondsDelay = 5;

    private int _secondsPassed;

    public override void Mediate(object value)
    {
        base.Mediate(value);
        _timer.ONE_SECOND_TICK += Animate;

    }


    public override void UnMediate()
    {
        _timer.ONE_SECOND_TICK -= Animate;

        base.UnMediate();
    }

    private void Animate()
    {
        // Ticks one to five only raise the counter from 0 to 5. The sixth tick finds 5, so it
        // animates and resets. That gives one animation every six seconds.
        if (_secondsPassed < AnimationSecondsDelay)
        {
            _secondsPassed++;
            return;
        }


        Target.Animate();

        _secondsPassed = 0;
    }
}
