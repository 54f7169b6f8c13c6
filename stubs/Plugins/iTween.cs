// Stand-in for the iTween tweening plug-in: MoveTo, ScaleTo and RotateAdd move, scale or rotate the
// object to the target over the given time (linearly); shakes change nothing.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutQuint, easeOutBounce, easeInOutSine, spring }

    string kind;
    Vector3[] points;
    Vector3 from;
    int leg;
    float time, elapsed;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time) => Launch(target, "move", new[] { position }, time);
    public static void MoveTo(GameObject target, GameObject position, float time) => MoveTo(target, position.transform.position, time);

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Vector3[] path;
        if (args["path"] is Transform[] transforms) path = System.Array.ConvertAll(transforms, t => t.position);
        else if (args["path"] is Vector3[] vectors) path = vectors;
        else
        {
            Vector3 p = target.transform.position;
            if (args.Contains("x")) p.x = System.Convert.ToSingle(args["x"]);
            if (args.Contains("y")) p.y = System.Convert.ToSingle(args["y"]);
            if (args.Contains("z")) p.z = System.Convert.ToSingle(args["z"]);
            path = new[] { p };
        }
        // Only path, x, y, z and time are read here; iTween's easetype, delay and oncomplete keys
        // are ignored, so every tween runs linearly.
        Launch(target, "move", path, Time(args));
    }

    public static void ScaleTo(GameObject target, Vector3 scale, float time) => Launch(target, "scale", new[] { scale }, time);

    public static void RotateAdd(GameObject target, Hashtable args) =>
        Launch(target, "rotate", new[] { target.transform.localEulerAngles + (Vector3)args["amount"] }, Time(args));

    /// <summary>
    /// Both shakes do nothing in this stub, whereas iTween shakes the object and settles it back.
    /// </summary>
    public static void ShakeRotation(GameObject target, Vector3 amount, float time) { }
    public static void ShakeScale(GameObject target, Vector3 amount, float time) { }

    static float Time(Hashtable args) => args.Contains("time") ? System.Convert.ToSingle(args["time"]) : 1;

    static void Launch(GameObject target, string kind, Vector3[] points, float time)
    {
        foreach (iTween running in target.GetComponents<iTween>())
            if (running.kind == kind) Destroy(running);
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.points = points;
        tween.time = time / points.Length;
        tween.from = tween.Current;
    }

    Vector3 Current
    {
        get => kind == "move" ? transform.position : kind == "scale" ? transform.localScale : transform.localEulerAngles;
        set
        {
            if (kind == "move") transform.position = value;
            else if (kind == "scale") transform.localScale = value;
            else transform.localEulerAngles = value;
        }
    }

    void Update()
    {
        elapsed += UnityEngine.Time.deltaTime;
        float t = time <= 0 ? 1 : Mathf.Clamp01(elapsed / time);
        Current = kind == "rotate" ? from + (points[leg] - from) * t : Vector3.Lerp(from, points[leg], t);
        if (t < 1) return;
        if (++leg < points.Length)
        {
            from = points[leg - 1];
            elapsed = 0;
            return;
        }
        Destroy(this);
    }
}
