/*
 * Extension methods that start DOTween tweens on UI RectTransforms and call an optional callback
 * when each tween completes. MovePanel and ScalePanel take both duration and easing from an
 * AnimationProperty, while TrajectoryJumpPanel takes only its duration.
 */
using System;
using System.Linq;
using DG.Tweening;
using UnityEngine;

using Debug = CustomDebugLogger;

public static class DOTweenUIExtensions
{
    public static void MovePanel(this RectTransform panel, Vector2 targetPos, AnimationProperty property, Action doneCallback)
    {
        var tweenPanelPos = panel.DOAnchorPos(targetPos, property.Duration);
        
        // Ease value 0 is DOTween's unset value, so if the ease is left unset in the inspector,
        // the curve drives the tween instead.
        if (property.Ease != 0)
        {
            tweenPanelPos.SetEase(property.Ease);
        }
        else
        {
            tweenPanelPos.SetEase(property.Curve);
        }
        tweenPanelPos.OnComplete(() =>
        {
            if(doneCallback != null) doneCallback();
        });
    }
    
    public static void TrajectoryJumpPanel(this RectTransform panel, RectTransform[] targetPositions, AnimationProperty moveProperty,
        Action doneCallback)
    {
        // Follows a Catmull-Rom path through the targets' world positions in array order; the
        // property's ease and curve are ignored.
        panel.transform.DOPath(targetPositions.Select(p => p.transform.position).ToArray(), moveProperty.Duration, PathType.CatmullRom, PathMode.Sidescroller2D).
            OnComplete(() => 
            {
                if(doneCallback != null) doneCallback();
            });
    }

    public static void ScalePanel(this RectTransform panel, Vector2 targetScale, AnimationProperty property, Action doneCallback)
    {
        // Tweens sizeDelta, the rect's size, not its localScale.
        var tweenPanelPos = panel.DOSizeDelta(targetScale, property.Duration);
        
        if (property.Ease != 0)
        {
            tweenPanelPos.SetEase(property.Ease);
        }
        else
        {
            tweenPanelPos.SetEase(property.Curve);
        }
        tweenPanelPos.OnComplete(() =>
        {
            if(doneCallback != null) doneCallback();
        });
    }
}
