/*
 * Same angular sort as ClockwiseComparer, but for Vector2 points in the XY plane, using Atan2(x,
 * y) around the origin, with nearer points first when angles tie.
 */
using System.Collections;
using UnityEngine;

public class ClockwiseComparer2D : IComparer
{
    private Vector2 mOrigin;

    public ClockwiseComparer2D(Vector2 origin)
    {
        mOrigin = origin;
    }

    public int Compare(object first, object second)
    {
        var v1 = (Vector2) first;
        var v2 = (Vector2) second;
        // With the origin at zero, (-1,0) at -π/2 sorts before (0,1) at 0, which sorts before
        // (1,0) at π/2, so with y up the order runs clockwise.
        return IsClockwise(v2, v1, mOrigin);
    }

    public static int IsClockwise(Vector2 first, Vector2 second, Vector2 origin)
    {
        // Unity's Vector2 equality is approximate, so nearly identical points count as equal.
        if (first == second) return 0;

        var vFirst = first - origin;
        var vSecond = second - origin;
        var f1 = Mathf.Atan2(vFirst.x, vFirst.y);
        var f2 = Mathf.Atan2(vSecond.x, vSecond.y);

        if (f1 < f2) return 1;
        if (f1 > f2) return -1;

        // in case both vertices are on the same line from the origin ..
        if (vFirst.sqrMagnitude < vSecond.sqrMagnitude) return 1;
        // Under Compare's swapped arguments, this puts the point nearer the origin first.
        return -1;
    }
}
