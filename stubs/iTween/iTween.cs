// Stands in for iTween (global namespace): MoveTo moves a GameObject over "time" seconds to x/y/z (local with
// "islocal") through the named ease; driven each frame by the component it adds.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutQuad, easeOutElastic }

    private Vector3 from, to;
    private bool isLocal;
    private float time, elapsed;
    private EaseType ease;

    public static void MoveTo(GameObject target, Hashtable args)
    {
        var tween = target.AddComponent<iTween>();
        tween.isLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
        tween.time = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f;
        // Without easetype this stub eases with easeOutQuad, where iTween defaults to easeOutExpo.
        // Only time, islocal, easetype and x, y, z are read.
        tween.ease = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutQuad;
        tween.from = tween.isLocal ? target.transform.localPosition : target.transform.position;
        var to = tween.from;
        if (args.ContainsKey("x")) to.x = System.Convert.ToSingle(args["x"]);
        if (args.ContainsKey("y")) to.y = System.Convert.ToSingle(args["y"]);
        if (args.ContainsKey("z")) to.z = System.Convert.ToSingle(args["z"]);
        tween.to = to;
    }

    private void Update()
    {
        elapsed += Time.deltaTime;
        float t = time <= 0f ? 1f : Mathf.Clamp01(elapsed / time);
        var position = Vector3.LerpUnclamped(from, to, Ease(t));
        if (isLocal) transform.localPosition = position; else transform.position = position;
        if (t >= 1f) Destroy(this);
    }

    private float Ease(float t)
    {
        switch (ease)
        {
            case EaseType.linear: return t;
            case EaseType.easeOutElastic:
                if (t <= 0f || t >= 1f) return t;
                return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - 0.075f) * (2f * Mathf.PI) / 0.3f) + 1f;
            default: return 1f - (1f - t) * (1f - t);
        }
    }
}
