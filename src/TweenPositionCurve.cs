/*
 * Position tween that follows a quadratic Bezier curve from 'from' to 'to', pulled toward a center
 * transform instead of moving in a straight line. Begin sets it up like TweenPosition.Begin,
 * adding the center.
 */
using UnityEngine;

/// <summary>
/// Tween the object's position.
/// </summary>

[AddComponentMenu("NGUI/Tween/Tween PositionCurve")]
public class TweenPositionCurve : TweenPosition
{
    public Transform center;

    GameObject mObj;

    /// <summary>
    /// Cache the gameobject and return it.
    /// </summary>

    public GameObject cachedGameObject { get { if (mObj == null) mObj = gameObject; return mObj; } }



    protected override void OnUpdate(float factor, bool isFinished)
    {
        Bezier(factor);
    }
    private Vector3[] controls = new Vector3[3];
    /// <summary>
    /// De Casteljau evaluation: each pass lerps neighbouring points and drops one until one
    /// remains. At factor 0.5 with from (0,0), center (1,2) and to (2,0), the first pass gives
    /// (0.5,1) and (1.5,1), and the second gives (1,1).
    /// </summary>
    void Bezier(float factor)
    {
        var t = controls.Length;
        controls[0] = from;
        // The center is read on every update, so moving it reshapes the path mid-tween; worldSpace
        // picks the matching coordinate space.
        controls[1] = worldSpace ? center.position : center.localPosition;
        controls[2] = to;
        while (t > 1)
        {
            for (int j = 0; j < t - 1; j++)
            {
                controls[j] = Vector3.Lerp(controls[j], controls[j + 1], factor);
            }
            t --;
        }
        value = controls[t - 1];
    }

    static public TweenPositionCurve Begin(GameObject go, float duration, Vector3 pos, Transform center, bool worldSpace = false)
    {
        TweenPositionCurve comp = UITweener.Begin<TweenPositionCurve>(go, duration);
        comp.worldSpace = worldSpace;
        comp.from = comp.value;
        comp.to = pos;
        comp.center = center;

        // A zero or negative duration jumps straight to the end point and stops the tween.
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
