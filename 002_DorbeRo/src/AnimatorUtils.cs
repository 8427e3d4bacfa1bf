/*
 * Static helpers for DOTween animations: they measure a polyline's length, scale canvas sizes into
 * world units, build a callback sequence, and make three-point paths whose middle point bends the
 * flight between a start and a target.
 */
using System.Linq;
using DG.Tweening;

using UnityEngine;
using System.Collections.Generic;

public class AnimatorUtils
{
    public static float CalculatePathLength(Vector3[] path)
    {
        var result = 0f;
        // Sums the lengths of consecutive segments from the last point back; an array with zero or
        // one point returns 0.
        for(var i = path.Length - 1; i > 0; i--)
        {
            result += Vector3.Distance(path[i], path[i-1]);
        }
        return result;
    }

    public static Vector3 ConvertCanvasToWorldScale(Vector2 sizeDelta, Vector3 canvasScale)
    {
        return new Vector3(sizeDelta.x * canvasScale.x, sizeDelta.y * canvasScale.y, sizeDelta.y * canvasScale.z);
    }
    public static Sequence GenerateContiniousDelayedCallSequence(float delay, float duration, TweenCallback callback)
    {
        // The callback fires after delay, and the empty call holds the sequence open for duration
        // more, so its total length is delay plus duration.
        Sequence s = DOTween.Sequence();
        s.Append(DOVirtual.DelayedCall(delay, callback));
        s.Append(DOVirtual.DelayedCall(duration, () => { }));
        return s;
    }

    public static Vector3[] GenerateFlyPathByMiddlePointHeight(Vector3 initialPosition, Vector3 targetPosition, float middlePointOrigin, float middlePointHeight)
    {
        List<Vector3> points = new List<Vector3>();
        points.Add(initialPosition);
        // The x lies a fraction of the way to the target (0.5 gives halfway), and a positive
        // height drops y below the start.
        points.Add(new Vector3(initialPosition.x + (targetPosition.x - initialPosition.x) * middlePointOrigin, initialPosition.y - middlePointHeight, targetPosition.z));
        points.Add(targetPosition);
        return points.ToArray();
    }
    public static Vector3[] GenerateFlyPathByMiddlePointOrigin(Vector3 initialPosition, Vector3 targetPosition, Vector2 middlePointOrigin)
    {
        List<Vector3> points = new List<Vector3>();
        points.Add(initialPosition);
        // The middle point is the midpoint of start and target, shifted by the given x and y
        // offset.
        points.Add(new Vector3((targetPosition.x + initialPosition.x) / 2f + middlePointOrigin.x, (targetPosition.y + initialPosition.y) / 2f + middlePointOrigin.y, targetPosition.z));
        points.Add(targetPosition);
        return points.ToArray();
    }
}
