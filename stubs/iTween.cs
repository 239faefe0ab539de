// Stand-in for the iTween tweening library: the calls the scripts use (Move/Scale/Fade/Shake), state only.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class iTween : MonoBehaviour {

    // "move", "scale", "fade" or "shake"; a new tween replaces running ones of the same type.
    private string type;
    private Hashtable args;
    private float time;
    private float delay;
    private string easeType;
    private bool isLocal;
    private bool started = false;
    private bool disposed = false;
    private float runningTime = 0;
    private Vector3 from;
    private Vector3 to;
    private List<Graphic> graphics;
    private List<Renderer> renderers;
    private List<float> startAlphas;

    /// <summary>
    /// An odd number of arguments silently drops the last key here, whereas iTween's own Hash logs
    /// an error and returns null.
    /// </summary>
    public static Hashtable Hash(params object[] args) {
        Hashtable table = new Hashtable(args.Length / 2);
        for (int i = 0; i + 1 < args.Length; i += 2) {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) {
        launch(target, args, "move", false);
    }

    public static void MoveFrom(GameObject target, Vector3 position, float time) {
        MoveFrom(target, Hash("position", position, "time", time));
    }

    public static void MoveFrom(GameObject target, Hashtable args) {
        args = cleanArgs(args);
        bool local = getBool(args, "islocal");
        Vector3 current = local ? target.transform.localPosition : target.transform.position;
        Vector3 start = targetVector(args, "position", current);
        // Jumps to the given value at once, then tweens back to where it was.
        if (local) {
            target.transform.localPosition = start;
        } else {
            target.transform.position = start;
        }
        args["position"] = current;
        launch(target, args, "move", true);
    }

    public static void MoveBy(GameObject target, Hashtable args) {
        args = cleanArgs(args);
        args["moveby"] = true;
        launch(target, args, "move", false);
    }

    public static void ScaleTo(GameObject target, Hashtable args) {
        launch(target, args, "scale", false);
    }

    public static void ScaleFrom(GameObject target, Hashtable args) {
        args = cleanArgs(args);
        Vector3 current = target.transform.localScale;
        target.transform.localScale = targetVector(args, "scale", current);
        args["scale"] = current;
        launch(target, args, "scale", true);
    }

    public static void FadeTo(GameObject target, Hashtable args) {
        launch(target, args, "fade", false);
    }

    public static void ShakePosition(GameObject target, Vector3 amount, float time) {
        launch(target, Hash("amount", amount, "time", time), "shake", false);
    }

    // Keys are matched without case, and the callers' ints and doubles are read as floats.
    private static Hashtable cleanArgs(Hashtable args) {
        Hashtable clean = new Hashtable();
        foreach (DictionaryEntry e in args) {
            object v = e.Value;
            if (v is int || v is double || v is long) {
                v = System.Convert.ToSingle(v);
            }
            clean[e.Key.ToString().ToLowerInvariant()] = v;
        }
        return clean;
    }

    private static bool getBool(Hashtable args, string key) {
        return args.Contains(key) && (bool)args[key];
    }

    private static float getFloat(Hashtable args, string key, float otherwise) {
        return args.Contains(key) ? (float)args[key] : otherwise;
    }

    // Whole vector from "key" (Vector3, Vector2 or Transform), else per axis from "x", "y", "z".
    private static Vector3 targetVector(Hashtable args, string key, Vector3 current) {
        if (args.Contains(key)) {
            object v = args[key];
            if (v is Transform) {
                return ((Transform)v).position;
            }
            if (v is Vector2) {
                Vector2 v2 = (Vector2)v;
                return new Vector3(v2.x, v2.y, current.z);
            }
            return (Vector3)v;
        }
        return new Vector3(getFloat(args, "x", current.x), getFloat(args, "y", current.y), getFloat(args, "z", current.z));
    }

    /// <summary>
    /// Only time, delay, easetype, islocal, position, x, y, z, scale, amount and alpha are read, so
    /// iTween options such as oncomplete, onupdate, looptype, speed and ignoretimescale do nothing
    /// here.
    /// </summary>
    private static void launch(GameObject target, Hashtable args, string type, bool fromTween) {
        args = cleanArgs(args);
        // A newer tween of the same type takes over from a running one.
        foreach (iTween old in target.GetComponents<iTween>()) {
            if (old.type == type && !old.disposed) {
                old.dispose();
            }
        }
        iTween tween = target.AddComponent<iTween>();
        tween.type = type;
        tween.args = args;
        tween.time = getFloat(args, "time", 1f);
        tween.delay = getFloat(args, "delay", 0f);
        tween.easeType = args.Contains("easetype") ? args["easetype"].ToString() : "easeOutExpo";
        tween.isLocal = getBool(args, "islocal");
        // A "to" tween with no time and no delay applies at once.
        if (!fromTween && tween.time <= 0 && tween.delay <= 0) {
            tween.begin();
            tween.apply(1f);
            DestroyImmediate(tween);
        }
    }

    private void dispose() {
        disposed = true;
        Destroy(this);
    }

    // Start values are taken when the tween starts running, after its delay.
    private void begin() {
        started = true;
        Transform t = transform;
        switch (type) {
            case "move":
                from = isLocal ? t.localPosition : t.position;
                if (args.Contains("moveby")) {
                    Vector3 amount = targetVector(args, "amount", Vector3.zero);
                    to = from + (isLocal ? amount : t.TransformDirection(amount));
                } else {
                    to = targetVector(args, "position", from);
                }
                break;
            case "scale":
                from = t.localScale;
                to = targetVector(args, "scale", from);
                break;
            case "fade":
                graphics = new List<Graphic>(GetComponentsInChildren<Graphic>());
                // Renderers without a material have no colour to fade.
                renderers = new List<Renderer>(GetComponentsInChildren<Renderer>());
                renderers.RemoveAll(r => r.sharedMaterial == null);
                startAlphas = new List<float>();
                foreach (Graphic g in graphics) {
                    startAlphas.Add(g.color.a);
                }
                foreach (Renderer r in renderers) {
                    startAlphas.Add(r.material.color.a);
                }
                to = new Vector3(getFloat(args, "alpha", getFloat(args, "amount", 0f)), 0, 0);
                break;
            case "shake":
                from = isLocal ? t.localPosition : t.position;
                to = targetVector(args, "amount", Vector3.zero);
                break;
        }
    }

    private void apply(float percentage) {
        float e = ease(easeType, percentage);
        switch (type) {
            case "move":
                setPosition(from + (to - from) * e);
                break;
            case "scale":
                transform.localScale = from + (to - from) * e;
                break;
            case "fade":
                int ix = 0;
                foreach (Graphic g in graphics) {
                    Color c = g.color;
                    c.a = Mathf.Lerp(startAlphas[ix++], to.x, e);
                    g.color = c;
                }
                foreach (Renderer r in renderers) {
                    Color c = r.material.color;
                    c.a = Mathf.Lerp(startAlphas[ix++], to.x, e);
                    r.material.color = c;
                }
                break;
            case "shake":
                // The shake shrinks as it runs and ends back where it began.
                float left = percentage >= 1f ? 0f : 1f - percentage;
                setPosition(from + new Vector3(Random.Range(-to.x, to.x) * left, Random.Range(-to.y, to.y) * left, Random.Range(-to.z, to.z) * left));
                break;
        }
    }

    private void setPosition(Vector3 p) {
        if (isLocal) {
            transform.localPosition = p;
        } else {
            transform.position = p;
        }
    }

    void Update() {
        if (disposed) {
            return;
        }
        if (delay > 0) {
            delay -= Time.deltaTime;
            return;
        }
        if (!started) {
            begin();
        }
        runningTime += Time.deltaTime;
        if (time <= 0 || runningTime >= time) {
            apply(1f);
            dispose();
        } else {
            apply(runningTime / time);
        }
    }

    /// <summary>
    /// Only these sine, quad and expo curves are shaped; any other name, including iTween's bounce,
    /// elastic and spring eases, runs linearly here.
    /// </summary>
    private static float ease(string name, float t) {
        switch (name.ToLowerInvariant()) {
            case "easeinsine": return 1f - Mathf.Cos(t * Mathf.PI / 2f);
            case "easeoutsine": return Mathf.Sin(t * Mathf.PI / 2f);
            case "easeinoutsine": return (1f - Mathf.Cos(t * Mathf.PI)) / 2f;
            case "easeinquad": return t * t;
            case "easeoutquad": return t * (2f - t);
            case "easeinexpo": return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
            case "easeoutexpo": return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
            default: return t;
        }
    }
}
