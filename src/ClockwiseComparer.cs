/*
 * Non-generic IComparer that sorts Vector3 points by angle around an origin in the XZ plane and
 * ignores y. When two points share an angle, the nearer one comes first.
 */
using System.Collections;
using UnityEngine;

public class ClockwiseComparer : IComparer
{
    private Vector3 mOrigin;

    public ClockwiseComparer(Vector3 origin)
    {
        mOrigin = origin;
    }

    public int Compare(object first, object second)
    {
        var v1 = (Vector3) first;
        var v2 = (Vector3) second;
        // The arguments are swapped, so points sort by ascending Atan2(x, z): with the origin at
        // zero, (0,0,1) at angle 0 comes before (1,0,0) at π/2.
        return IsClockwise(v2, v1, mOrigin);
    }

    public static int IsClockwise(Vector3 first, Vector3 second, Vector3 origin)
    {
        if (first == second) return 0;

        var vFirst = first - origin;
        var vSecond = second - origin;
        var f1 = Mathf.Atan2(vFirst.x, vFirst.z);
        var f2 = Mathf.Atan2(vSecond.x, vSecond.z);

        if (f1 < f2) return 1;
        if (f1 > f2) return -1;

        // in case both vertices are on the same line from the origin ..
        if (vFirst.sqrMagnitude < vSecond.sqrMagnitude) return 1;
        // Under Compare's swapped arguments, this puts the point nearer the origin first.
        return -1;
    }
}
