// Stand-in for the iTween library: each tween is an iTween component on the moving object, destroyed when it
// ends; arguments come in a Hashtable, callbacks go out by SendMessage. Curves come from the DOTween stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInQuart, easeOutQuart,
        easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint, easeInSine, easeOutSine, easeInOutSine, easeInExpo,
        easeOutExpo, easeInOutExpo, easeInCirc, easeOutCirc, easeInOutCirc, linear, spring, easeInBounce,
        easeOutBounce, easeInOutBounce, easeInBack, easeOutBack, easeInOutBack, easeInElastic, easeOutElastic,
        easeInOutElastic, punch
    }
    public enum LoopType { none, loop, pingPong }

    public string type, method;
    public EaseType easeType;
    public float time, delay;
    public LoopType loopType;
    public bool isRunning, isPaused;

    Hashtable args;
    DG.Tweening.Ease curve;
    bool isLocal, reverse, looping, disposed;
    float delayLeft, elapsed, percentage;
    readonly Vector3[] v = new Vector3[4];   // from, to, current, previous (add tweens apply the change since the last step)
    Vector3[] path;                          // Catmull-Rom points of a path move, with a control point at each end
    Component[] painted;                     // colour tweens: the SpriteRenderers and Graphics of the object
    Color[] fromColors, toColors;
    float fromValue, toValue;

    // ---- the functions ----

    public static Hashtable Hash(params object[] args)
    {
        if (args.Length % 2 != 0) { Debug.LogError("Tween Error: Hash requires an even number of arguments!"); return null; }
        Hashtable h = new Hashtable(args.Length / 2);
        for (int i = 0; i < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move", "to"); }
    public static void MoveAdd(GameObject target, Hashtable args) { Launch(target, args, "move", "add"); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale", "to"); }
    public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, args, "rotate", "add"); }
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, "value", "float"); }
    public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, "shake", "position"); }
    public static void ShakeScale(GameObject target, Hashtable args) { Launch(target, args, "shake", "scale"); }

    // Sets the rotation given at once and turns back to the present one.
    public static void RotateFrom(GameObject target, Hashtable args)
    {
        args = CleanArgs(args);
        bool local = Bool(args, "islocal", false);
        Transform t = target.transform;
        Vector3 now = local ? t.localEulerAngles : t.eulerAngles, from = Target(args, "rotation", now);
        if (local) t.localEulerAngles = from; else t.eulerAngles = from;
        args["rotation"] = now;
        Launch(target, args, "rotate", "to");
    }

    // Children get their own tweens (without callbacks) unless includechildren is false.
    public static void ColorTo(GameObject target, Hashtable args)
    {
        args = CleanArgs(args);
        if (Bool(args, "includechildren", true))
            foreach (Transform child in target.transform)
            {
                Hashtable copy = (Hashtable)args.Clone();
                copy["ischild"] = true;
                ColorTo(child.gameObject, copy);
            }
        if (!args.Contains("easetype")) args["easetype"] = EaseType.linear;
        Launch(target, args, "color", "to");
    }
    public static void FadeTo(GameObject target, Hashtable args) { ColorTo(target, args); }

    // Sets the colour (or alpha) given at once and goes back to the present one.
    public static void FadeFrom(GameObject target, Hashtable args)
    {
        args = CleanArgs(args);
        if (Bool(args, "includechildren", true))
            foreach (Transform child in target.transform)
            {
                Hashtable copy = (Hashtable)args.Clone();
                copy["ischild"] = true;
                FadeFrom(child.gameObject, copy);
            }
        if (!args.Contains("easetype")) args["easetype"] = EaseType.linear;
        Component[] paint = Painted(target);
        Color now = paint.Length > 0 ? GetColor(paint[0]) : Color.white, from = ColorTarget(args, now);
        foreach (Component c in paint) SetColor(c, from);
        args.Remove("alpha");
        args.Remove("amount");
        args["color"] = now;
        Launch(target, args, "color", "to");
    }

    // Called every frame: turns part of the way toward the rotation given (a smooth damp over time * 0.05).
    public static void RotateUpdate(GameObject target, Hashtable args)
    {
        args = CleanArgs(args);
        float smooth = args.Contains("time") ? F(args["time"]) * 0.05f : 0.05f;
        bool local = Bool(args, "islocal", false);
        Transform t = target.transform;
        Vector3 now = local ? t.localEulerAngles : t.eulerAngles, to = Target(args, "rotation", now);
        Vector3 r = new Vector3(Damp(now.x, to.x, smooth), Damp(now.y, to.y, smooth), Damp(now.z, to.z, smooth));
        if (local) t.localEulerAngles = r; else t.eulerAngles = r;
    }

    public static void Stop(GameObject target) { foreach (iTween t in target.GetComponents<iTween>()) t.Dispose(); }
    public static void Pause(GameObject target) { foreach (iTween t in target.GetComponents<iTween>()) { t.isPaused = true; t.enabled = false; } }
    public static void Resume(GameObject target) { foreach (iTween t in target.GetComponents<iTween>()) { t.isPaused = false; t.enabled = true; } }

    static void Launch(GameObject target, Hashtable args, string type, string method)
    {
        args = CleanArgs(args);
        iTween t = target.AddComponent<iTween>();
        t.args = args;
        t.type = type;
        t.method = method;
        // A speed argument is not read here, so the duration always comes from time, whereas
        // iTween can work it out from speed.
        t.time = args.Contains("time") ? F(args["time"]) : 1f;
        t.delay = t.delayLeft = args.Contains("delay") ? F(args["delay"]) : 0f;
        t.isLocal = Bool(args, "islocal", false);
        t.easeType = EnumArg(args, "easetype", EnumArg(args, "ease", EaseType.easeOutExpo));
        t.loopType = EnumArg(args, "looptype", LoopType.none);
        if (!Enum.TryParse(t.easeType.ToString().Replace("ease", ""), out t.curve)) t.curve = DG.Tweening.Ease.Linear;
    }

    // Keys to lower case, ints and doubles to floats, as iTween does.
    static Hashtable CleanArgs(Hashtable args)
    {
        Hashtable clean = new Hashtable(args.Count);
        foreach (DictionaryEntry e in args)
            clean[e.Key.ToString().ToLower()] = e.Value is int || e.Value is double ? (object)Convert.ToSingle(e.Value) : e.Value;
        return clean;
    }

    // ---- the running tween ----

    // Delay first; then from the values found when it starts to the target, which is set exactly at the end.
    void Update()
    {
        if (args == null) Dispose();   // a copy made by Instantiate: the arguments are not copied, as in iTween
        if (disposed) return;
        // Scaled deltaTime is always used here, so iTween's ignoretimescale argument has no
        // effect.
        float dt = Time.deltaTime;
        if (!isRunning)
        {
            if (delayLeft > 0) { delayLeft -= dt; if (delayLeft > 0) return; dt = -delayLeft; }
            if (!looping) { ConflictCheck(); if (disposed) return; GenerateTargets(); }
            isRunning = true;
        }
        elapsed += dt;
        float p = time > 0 ? Mathf.Clamp01(elapsed / time) : 1f;
        percentage = reverse ? 1f - p : p;
        if (p < 1f) { Apply(); CallBack("onupdate"); }
        else TweenComplete();
    }

    void TweenComplete()
    {
        isRunning = false;
        percentage = percentage > 0.5f ? 1f : 0f;
        Apply();
        if (type == "value") CallBack("onupdate");
        if (loopType == LoopType.none) Dispose();
        else
        {
            elapsed = 0;
            delayLeft = delay;
            looping = true;
            if (loopType == LoopType.loop) { percentage = 0; Apply(); }
            else reverse = !reverse;
        }
        CallBack("oncomplete");
    }

    void Dispose() { disposed = true; Destroy(this); }

    // A tween of the same kind already running is replaced, unless it is the very same tween: then this one goes.
    void ConflictCheck()
    {
        foreach (iTween item in GetComponents<iTween>())
        {
            if (item.type == "value") return;
            if (item == this || item.disposed || !item.isRunning || item.type != type) continue;
            if (item.method != method) return;
            if (item.args.Count != args.Count) { item.Dispose(); return; }
            foreach (DictionaryEntry e in args)
                if (!item.args.Contains(e.Key) || !object.Equals(item.args[e.Key], e.Value)) { item.Dispose(); return; }
            Dispose();
            return;
        }
    }

    void GenerateTargets()
    {
        Transform t = transform;
        switch (type + method)
        {
            case "moveto":
                // Only the points are used, so path options iTween reads, such as orienttopath and
                // lookahead, have no effect here.
                if (args.Contains("path")) MakePath((Vector3[])args["path"]);
                else { v[0] = Pos(); v[1] = Target(args, "position", v[0]); }
                break;
            case "moveadd":
            case "rotateadd":
                // The space argument iTween accepts for add tweens is not read here, so moves
                // always follow the object's own axes and turns apply to its local rotation.
                v[0] = v[3] = Vector3.zero;
                v[1] = Target(args, "amount", Vector3.zero);
                break;
            case "scaleto":
                v[0] = t.localScale;
                v[1] = Target(args, "scale", v[0]);
                break;
            case "rotateto":
                v[0] = isLocal ? t.localEulerAngles : t.eulerAngles;
                Vector3 to = Target(args, "rotation", v[0]);
                v[1] = new Vector3(Clerp(v[0].x, to.x), Clerp(v[0].y, to.y), Clerp(v[0].z, to.z));
                break;
            case "colorto":
                painted = Painted(gameObject);
                fromColors = new Color[painted.Length];
                toColors = new Color[painted.Length];
                for (int i = 0; i < painted.Length; i++)
                {
                    fromColors[i] = GetColor(painted[i]);
                    toColors[i] = ColorTarget(args, fromColors[i]);
                }
                break;
            case "valuefloat":
                // Only floats work here, because from and to go through Convert.ToSingle, whereas
                // iTween's ValueTo also tweens Vector2, Vector3, Color and Rect values.
                fromValue = F(args["from"]);
                toValue = F(args["to"]);
                break;
            case "shakeposition":
                v[0] = Pos();
                v[1] = Target(args, "amount", Vector3.zero);
                break;
            case "shakescale":
                v[0] = t.localScale;
                v[1] = Target(args, "amount", Vector3.zero);
                break;
        }
    }

    void Apply()
    {
        Transform t = transform;
        float e = Curve(percentage);
        switch (type + method)
        {
            case "moveto":
                SetPos(path != null ? Interp(path, Mathf.Clamp01(e)) : Vector3.LerpUnclamped(v[0], v[1], e));
                break;
            case "moveadd":   // a translation along the object's own axes
                v[2] = Vector3.LerpUnclamped(v[0], v[1], e);
                t.position += t.rotation * (v[2] - v[3]);
                v[3] = v[2];
                break;
            case "rotateadd":
                v[2] = Vector3.LerpUnclamped(v[0], v[1], e);
                t.localRotation = t.localRotation * Quaternion.Euler(v[2] - v[3]);
                v[3] = v[2];
                break;
            case "scaleto":
                t.localScale = Vector3.LerpUnclamped(v[0], v[1], e);
                break;
            case "rotateto":
                Quaternion r = Quaternion.Euler(Vector3.LerpUnclamped(v[0], v[1], e));
                if (isLocal) t.localRotation = r; else t.rotation = r;
                break;
            case "colorto":
                for (int i = 0; i < painted.Length; i++)
                    if (painted[i]) SetColor(painted[i], fromColors[i] + (toColors[i] - fromColors[i]) * e);
                break;
            case "valuefloat":
                args["onupdateparams"] = Mathf.LerpUnclamped(fromValue, toValue, e);
                break;
            case "shakeposition":
                SetPos(v[0] + Shake());
                break;
            case "shakescale":
                t.localScale = v[0] + Shake();
                break;
        }
    }

    // A random offset within amount, shrinking to nothing at the end.
    Vector3 Shake()
    {
        float k = 1f - percentage;
        return new Vector3(UnityEngine.Random.Range(-v[1].x * k, v[1].x * k), UnityEngine.Random.Range(-v[1].y * k, v[1].y * k),
            UnityEngine.Random.Range(-v[1].z * k, v[1].z * k));
    }

    float Curve(float p)
    {
        if (easeType == EaseType.spring)
            return (Mathf.Sin(p * Mathf.PI * (0.2f + 2.5f * p * p * p)) * Mathf.Pow(1f - p, 2.2f) + p) * (1f + 1.2f * (1f - p));
        return DG.Tweening.EaseCurve.Evaluate(curve, p);
    }

    // Callbacks by name on the target (the tweened object by default); none for a child's colour tween.
    // A missing receiver is not an error, as with iTween.
    void CallBack(string kind)
    {
        if (!args.Contains(kind) || args.Contains("ischild")) return;
        GameObject target = args[kind + "target"] as GameObject;
        if (ReferenceEquals(target, null)) target = gameObject;
        string name = args[kind] as string;
        if (name == null || !target || !HasReceiver(target, name)) return;
        if (args.Contains(kind + "params")) target.SendMessage(name, args[kind + "params"]);
        else target.SendMessage(name);
    }

    static bool HasReceiver(GameObject go, string name)
    {
        foreach (MonoBehaviour m in go.GetComponents<MonoBehaviour>())
            for (Type t = m.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                if (t.GetMember(name, MemberTypes.Method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Length > 0)
                    return true;
        return false;
    }

    // ---- helpers ----

    Vector3 Pos() { return isLocal ? transform.localPosition : transform.position; }
    void SetPos(Vector3 p) { if (isLocal) transform.localPosition = p; else transform.position = p; }

    void MakePath(Vector3[] points)
    {
        Vector3 now = Pos();
        List<Vector3> list = new List<Vector3> { Vector3.zero };
        if (now != points[0] && Bool(args, "movetopath", true)) list.Add(now);
        list.AddRange(points);
        list.Add(Vector3.zero);
        path = list.ToArray();
        int n = path.Length;
        path[0] = path[1] + (path[1] - path[2]);
        path[n - 1] = path[n - 2] + (path[n - 2] - path[n - 3]);
    }

    static Vector3 Interp(Vector3[] pts, float t)
    {
        int sections = pts.Length - 3;
        int i = Mathf.Min(Mathf.FloorToInt(t * sections), sections - 1);
        float u = t * sections - i;
        Vector3 a = pts[i], b = pts[i + 1], c = pts[i + 2], d = pts[i + 3];
        return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
    }

    // The end angle the short way round from start.
    static float Clerp(float start, float end)
    {
        float d = end - start;
        return d < -180f ? end + 360f : d > 180f ? end - 360f : end;
    }

    // The engine's SmoothDampAngle from rest over one frame.
    static float Damp(float current, float target, float smoothTime)
    {
        target = current + Mathf.DeltaAngle(current, target);
        float omega = 2f / Mathf.Max(0.0001f, smoothTime), x = omega * Time.deltaTime;
        float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
        float change = current - target;
        float result = target + (change + omega * change * Time.deltaTime) * exp;
        return target - current > 0f == result > target ? target : result;
    }

    static Component[] Painted(GameObject go)
    {
        List<Component> list = new List<Component>(go.GetComponents<SpriteRenderer>());
        list.AddRange(go.GetComponents<Graphic>());
        return list.ToArray();
    }
    static Color GetColor(Component c) { return c is SpriteRenderer ? ((SpriteRenderer)c).color : ((Graphic)c).color; }
    static void SetColor(Component c, Color col) { if (c is SpriteRenderer) ((SpriteRenderer)c).color = col; else ((Graphic)c).color = col; }

    static Color ColorTarget(Hashtable h, Color c)
    {
        if (h.Contains("color")) c = (Color)h["color"];
        else
        {
            if (h.Contains("r")) c.r = F(h["r"]);
            if (h.Contains("g")) c.g = F(h["g"]);
            if (h.Contains("b")) c.b = F(h["b"]);
            if (h.Contains("a")) c.a = F(h["a"]);
        }
        if (h.Contains("amount")) c.a = F(h["amount"]);
        else if (h.Contains("alpha")) c.a = F(h["alpha"]);
        return c;
    }

    // The vector under key, else the given one with any x, y, z keys put in.
    static Vector3 Target(Hashtable h, string key, Vector3 v)
    {
        if (h.Contains(key)) return (Vector3)h[key];
        if (h.Contains("x")) v.x = F(h["x"]);
        if (h.Contains("y")) v.y = F(h["y"]);
        if (h.Contains("z")) v.z = F(h["z"]);
        return v;
    }

    static float F(object o) { return Convert.ToSingle(o); }
    static bool Bool(Hashtable h, string key, bool def) { return h.Contains(key) ? (bool)h[key] : def; }
    static T EnumArg<T>(Hashtable h, string key, T def) where T : struct
    {
        object o = h[key];
        T e;
        if (o is T) return (T)o;
        return o is string && Enum.TryParse((string)o, true, out e) ? e : def;
    }
}
