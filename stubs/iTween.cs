// A small working replacement of the iTween library for the engine stand-in, written from its
// callers in src/. Each tween is an iTween component on the tweened object, driven by its Update.
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Launch stops a running tween of the same kind, adds a component and reads time, delay, ease and
/// loop from the hash. Each public method then sets two closures: begin, which reads start values
/// once the delay runs out, and apply, which writes the eased value. Update calls onupdate every
/// frame and oncomplete at the end, then kills the tween or restarts its loop, reversed for
/// pingPong.
/// </summary>
public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInSine, easeOutSine, easeInOutSine, easeInBack, easeOutBack }
    public enum LoopType { none, loop, pingPong }

    // There is no GetComponents in the stand-in, so live tweens are found through this list.
    static List<iTween> tweens = new List<iTween>();

    string type;
    Hashtable args;
    float time, delay, elapsed, value;
    EaseType ease;
    LoopType loop;
    bool started, stopped, paused, back;
    System.Action begin;
    System.Action<float> apply;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(System.StringComparer.OrdinalIgnoreCase);
        // An odd number of arguments silently drops the last one here; the real iTween logs an
        // error and returns null.
        for (int i = 0; i + 1 < args.Length; i += 2)
            table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Transform tr = target.transform;
        bool local = Bool(args, "islocal");
        Vector3 from = Vector3.zero, to = Vector3.zero;
        iTween t = Launch(target, args, "move");
        t.begin = () =>
        {
            from = Position(tr, local);
            // Besides position, only x is read, so y and z keep their start values; the real
            // MoveTo also takes y and z.
            to = args.Contains("position") ? (Vector3)args["position"]
                : new Vector3(Float(args, "x", from.x), from.y, from.z);
        };
        t.apply = v => Place(tr, local, Lerp(from, to, v));
    }

    public static void MoveBy(GameObject target, Hashtable args)
    {
        Transform tr = target.transform;
        Vector3 amount = (Vector3)args["amount"], from = Vector3.zero, to = Vector3.zero;
        bool world = args.Contains("space") && (Space)args["space"] == Space.World;
        iTween t = Launch(target, args, "move");
        t.begin = () =>
        {
            from = tr.position;
            // Space.Self moves along the object's own axes: the amount turned by its z rotation.
            float r = world ? 0 : tr.rotation.eulerAngles.z * Mathf.Deg2Rad;
            float cos = Mathf.Cos(r), sin = Mathf.Sin(r);
            to = from + new Vector3(amount.x * cos - amount.y * sin, amount.x * sin + amount.y * cos, amount.z);
        };
        t.apply = v => tr.position = Lerp(from, to, v);
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Transform tr = target.transform;
        Vector3 from = Vector3.zero, to = (Vector3)args["scale"];
        iTween t = Launch(target, args, "scale");
        t.begin = () => from = tr.localScale;
        t.apply = v => tr.localScale = Lerp(from, to, v);
    }

    public static void FadeTo(GameObject target, Hashtable args)
    {
        // Only a SpriteRenderer, Text or Image on the object itself is faded, never its children;
        // the real FadeTo works through renderer materials and includes children by default.
        SpriteRenderer sprite = target.GetComponent<SpriteRenderer>();
        Text text = target.GetComponent<Text>();
        Image image = target.GetComponent<Image>();
        float from = 0, to = Float(args, "alpha", 0);
        iTween t = Launch(target, args, "color");
        t.begin = () => from = sprite != null ? sprite.color.a : text != null ? text.color.a : image.color.a;
        t.apply = v =>
        {
            float a = Lerp(from, to, v);
            if (sprite != null)
                sprite.color = Alpha(sprite.color, a);
            else if (text != null)
                text.color = Alpha(text.color, a);
            else
                image.color = Alpha(image.color, a);
        };
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        float from = Float(args, "from", 0), to = Float(args, "to", 0);
        iTween t = Launch(target, args, "value");
        t.apply = v => t.value = Lerp(from, to, v);
    }

    // Shakes get the plain progress p: the random offset dies away linearly and is zero at the end.
    public static void ShakePosition(GameObject target, Hashtable args)
    {
        Transform tr = target.transform;
        bool local = Bool(args, "islocal");
        Vector3 amount = (Vector3)args["amount"], from = Vector3.zero;
        iTween t = Launch(target, args, "shake");
        t.begin = () => from = Position(tr, local);
        t.apply = p => Place(tr, local, from + Shake(amount, p));
    }

    public static void ShakeRotation(GameObject target, Hashtable args)
    {
        Transform tr = target.transform;
        Vector3 amount = (Vector3)args["amount"], from = Vector3.zero;
        Quaternion start = Quaternion.identity;
        iTween t = Launch(target, args, "shake");
        t.begin = () =>
        {
            start = tr.rotation;
            from = start.eulerAngles;
        };
        t.apply = p =>
        {
            Vector3 e = from + Shake(amount, p);
            tr.rotation = p < 1 ? Quaternion.Euler(e.x, e.y, e.z) : start;
        };
    }

    public static void ShakeScale(GameObject target, Hashtable args)
    {
        Transform tr = target.transform;
        Vector3 amount = (Vector3)args["amount"], from = Vector3.zero;
        iTween t = Launch(target, args, "shake");
        t.begin = () => from = tr.localScale;
        t.apply = p => tr.localScale = from + Shake(amount, p);
    }

    public static void Stop(GameObject target)
    {
        Stop(target, null);
    }

    public static void Stop(GameObject target, string type)
    {
        Each(target, type, t => t.Kill());
    }

    public static void Pause(GameObject target, string type)
    {
        Each(target, type, t => t.paused = true);
    }

    public static void Resume(GameObject target, string type)
    {
        Each(target, type, t => t.paused = false);
    }

    static iTween Launch(GameObject target, Hashtable args, string type)
    {
        // A new tween replaces one of the same kind still running on the object.
        Stop(target, type);
        iTween t = target.AddComponent<iTween>();
        t.type = type;
        t.args = args;
        t.time = Float(args, "time", 1);
        t.delay = Float(args, "delay", 0);
        // The default ease is easeOutSine here, whereas the real library defaults to easeOutExpo.
        t.ease = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutSine;
        t.loop = args.Contains("looptype") ? (LoopType)args["looptype"] : LoopType.none;
        tweens.Add(t);
        return t;
    }

    static void Each(GameObject target, string type, System.Action<iTween> action)
    {
        tweens.RemoveAll(t => t == null || t.gameObject == null);
        foreach (iTween t in tweens.ToArray())
        {
            if (t.gameObject == target && (type == null || t.type == type))
                action(t);
        }
    }

    void Kill()
    {
        if (stopped)
            return;
        stopped = true;
        tweens.Remove(this);
        // Destroy waits for the end of the frame; the stopped flag keeps Update from running until then.
        Destroy(this);
    }

    void Update()
    {
        if (stopped || paused)
        {
            return;
        }

        if (!started)
        {
            // Start values are read when the delay is over, so a chained tween starts where the last ended.
            delay -= Time.deltaTime;
            if (delay > 0)
            {
                return;
            }
            started = true;
            if (begin != null)
            {
                begin();
            }
        }

        elapsed += Time.deltaTime;
        float p = time > 0 ? Mathf.Clamp01(elapsed / time) : 1;
        apply(type == "shake" ? p : Ease(ease, back ? 1 - p : p));

        string update = args["onupdate"] as string;
        if (update != null)
        {
            if (type == "value")
            {
                gameObject.SendMessage(update, value);
            }
            else
            {
                gameObject.SendMessage(update);
            }
        }
        if (stopped || p < 1)
        {
            return;
        }

        string complete = args["oncomplete"] as string;
        if (complete != null)
        {
            GameObject target = args["oncompletetarget"] as GameObject ?? gameObject;
            if (args.Contains("oncompleteparams"))
            {
                target.SendMessage(complete, args["oncompleteparams"]);
            }
            else
            {
                target.SendMessage(complete);
            }
        }

        // The callback may have stopped this tween (Tween.Stop after loopTimes) or replaced it.
        if (stopped)
        {
            return;
        }
        if (loop == LoopType.none)
        {
            Kill();
        }
        else
        {
            elapsed = 0;
            back = loop == LoopType.pingPong && !back;
        }
    }

    static float Ease(EaseType ease, float t)
    {
        const float s = 1.70158f;
        if (t <= 0 || t >= 1)
        {
            return t;
        }
        switch (ease)
        {
            case EaseType.easeInSine: return 1 - Mathf.Cos(t * Mathf.PI / 2);
            case EaseType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2);
            case EaseType.easeInOutSine: return (1 - Mathf.Cos(t * Mathf.PI)) / 2;
            case EaseType.easeInBack: return t * t * ((s + 1) * t - s);
            case EaseType.easeOutBack: t -= 1; return t * t * ((s + 1) * t + s) + 1;
            default: return t;
        }
    }

    // Unclamped, so Back can overshoot; exact at the end.
    static Vector3 Lerp(Vector3 a, Vector3 b, float t)
    {
        return t == 1 ? b : Vector3.LerpUnclamped(a, b, t);
    }

    static float Lerp(float a, float b, float t)
    {
        return t == 1 ? b : Mathf.LerpUnclamped(a, b, t);
    }

    static Vector3 Shake(Vector3 a, float p)
    {
        return new Vector3(Random.Range(-a.x, a.x), Random.Range(-a.y, a.y), Random.Range(-a.z, a.z)) * (1 - p);
    }

    static Color Alpha(Color c, float a)
    {
        return new Color(c.r, c.g, c.b, a);
    }

    static Vector3 Position(Transform tr, bool local)
    {
        return local ? tr.localPosition : tr.position;
    }

    static void Place(Transform tr, bool local, Vector3 position)
    {
        if (local)
            tr.localPosition = position;
        else
            tr.position = position;
    }

    static float Float(Hashtable args, string key, float fallback)
    {
        return args.Contains(key) ? System.Convert.ToSingle(args[key]) : fallback;
    }

    static bool Bool(Hashtable args, string key)
    {
        return args.Contains(key) && (bool)args[key];
    }
}
