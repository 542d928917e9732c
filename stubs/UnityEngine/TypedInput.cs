// Stand-in for the device's touch screen: the start program's typed input (one command a line, each
// echoed, then half a second of frames): calls on a scene's scripts, taps on buttons, writing in
// fields, screen taps, keys, drags, waits, and `show`, the screen as text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class StandInPlayer
    {
        private static readonly Vector3 screenCentre = new Vector3(540, 960, 0);

        /// <summary>Shows the loaded scene for half a second, then plays the commands read from input until its end (or Application.Quit).</summary>
        public static void RunInput(TextReader input)
        {
            RunSeconds(0.5f);
            string line;
            while ((line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0) continue;
                Console.WriteLine("> " + line);
                try { Command(line); }
                catch (Exception e)
                {
                    if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
                    Console.WriteLine("error: " + e.Message);
                }
                RunSeconds(0.5f);
                if (QuitRequested) break;
            }
            RunEnded?.Invoke();
        }

        private static void Command(string line)
        {
            string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            string rest = line.Substring(w[0].Length).Trim();
            switch (w[0])
            {
                case "wait": RunSeconds(Number(w, 1)); return;
                case "key": PressKey((KeyCode)Enum.Parse(typeof(KeyCode), Word(w, 1), true)); return;
                case "click":
                    SetMouse(true, screenCentre); RunFrame();
                    SetMouse(false, screenCentre); return;
                case "drag":
                    var from = new Vector3(Number(w, 1), Number(w, 2), 0);
                    var to = new Vector3(Number(w, 3), Number(w, 4), 0);
                    for (int i = 0; i <= 10; i++) { SetMouse(true, from + (to - from) * (i / 10f)); RunFrame(); }
                    SetMouse(false, to); return;
                case "tap":
                    Button b = Widget<Button>(Resolve(Word(w, 1)), "Button");
                    if (!b.isActiveAndEnabled) throw new Exception(b.name + " is not on screen");
                    if (!b.interactable) throw new Exception(b.name + " is not interactable");
                    // A tap calls the button's onClick listeners directly, without the event
                    // system's raycast, so an object covering the button does not block it as it
                    // would block a real touch on the device. Where Unity's button ignores a press
                    // while inactive or not interactable, the command stops with an error naming
                    // the button.
                    b.onClick.Invoke();
                    return;
                case "write":
                    object target = Resolve(Word(w, 1));
                    string text = rest.Substring(w[1].Length).Trim();
                    GameObject g = GameObjectOf(target as Object);
                    if (target is Slider || (!(target is InputField) && g?.Existing(typeof(Slider)) != null))
                        Widget<Slider>(target, "Slider").value = float.Parse(text, CultureInfo.InvariantCulture);
                    else Widget<InputField>(target, "InputField").text = text;
                    return;
                case "show":
                    IEnumerable<GameObject> roots = w.Length == 1 ? RootObjects
                        : new[] { GameObjectOf(Resolve(w[1]) as Object) ?? throw new Exception(w[1] + " is not an object") };
                    List<string> lines = roots.SelectMany(r => Show(r, "")).ToList();
                    Console.WriteLine(lines.Count == 0 ? "(nothing on screen)" : string.Join(Environment.NewLine, lines));
                    return;
            }
            int dot = w[0].LastIndexOf('.');
            if (dot <= 0) throw new Exception("unknown command: " + w[0]);
            CallMethod(Resolve(w[0].Substring(0, dot)), w[0].Substring(dot + 1), Regex.Matches(rest, "\"[^\"]*\"|\\S+").Select(m => m.Value.Trim('"')).ToArray());
        }

        private static string Word(string[] w, int i) => i < w.Length ? w[i] : throw new Exception("missing argument " + i + " of " + w[0]);
        private static float Number(string[] w, int i) => float.Parse(Word(w, i), CultureInfo.InvariantCulture);

        private static T Widget<T>(object target, string what) where T : Component =>
            target as T ?? (T)GameObjectOf(target as Object)?.Existing(typeof(T)) ?? throw new Exception("no " + what + " there");

        /// <summary>Calls the public method on the component (or, for an object, its first component having one); an IEnumerator result runs as a coroutine.</summary>
        private static void CallMethod(object target, string method, string[] args)
        {
            GameObject g = GameObjectOf(target as Object);
            IEnumerable<object> candidates = new[] { target }.Concat(g != null ? g.components.Cast<object>() : Enumerable.Empty<object>());
            foreach (object c in candidates)
                foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).Where(m => m.Name == method))
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (args.Length > ps.Length || args.Length < ps.Count(p => !p.IsOptional)) continue;
                    object[] values = ps.Select((p, i) => i < args.Length ? ArgValue(args[i], p.ParameterType) : p.DefaultValue).ToArray();
                    object r = m.Invoke(c, values);
                    if (r is IEnumerator routine) ((c as MonoBehaviour) ?? throw new Exception(method + " returns a coroutine but is not on a script")).StartCoroutine(routine);
                    else if (m.ReturnType != typeof(void)) Console.WriteLine("= " + (r ?? "null"));
                    return;
                }
            throw new Exception("no public method " + method + " taking " + args.Length + " argument(s) there");
        }

        private static object ArgValue(string s, Type t)
        {
            if (t == typeof(string)) return s;
            if (t.IsEnum) return Enum.Parse(t, s, true);
            return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A path "target/seg/...": target is a GameObject name, else a component type name (#n: the n-th match, from 0);
        /// each next segment is a public field or property of the current object (of one of its components), else a child
        /// of that name (#n: the n-th such child); [i] takes element i of a collection.
        /// </summary>
        private static object Resolve(string path)
        {
            object cur = null;
            string[] segs = path.Split('/');
            for (int s = 0; s < segs.Length; s++)
            {
                Match m = Regex.Match(segs[s], @"^([^#\[]*)(?:#(\d+))?(?:\[(\d+)\])?$");
                if (!m.Success) throw new Exception("bad path segment: " + segs[s]);
                string name = m.Groups[1].Value;
                int n = m.Groups[2].Success ? int.Parse(m.Groups[2].Value) : 0;
                if (s == 0)
                {
                    List<GameObject> all = RootObjects.SelectMany(r => r.Subtree(true)).Where(g => !g.markedForDestroy).ToList();
                    List<object> found = all.Where(g => g._name == name).Cast<object>().ToList();
                    if (found.Count == 0)
                        found = all.SelectMany(g => g.components).Where(c => c.GetType().Name == name && !c.markedForDestroy).Cast<object>().ToList();
                    cur = n < found.Count ? found[n] : throw new Exception("not found: " + segs[s]);
                }
                else if (name.Length > 0) cur = Member(cur, name, n, segs[s]);
                if (m.Groups[3].Success)
                {
                    if (!(cur is IEnumerable list) || cur is string) throw new Exception(segs[s] + " is not a collection");
                    int i = int.Parse(m.Groups[3].Value);
                    cur = list.Cast<object>().Skip(i).FirstOrDefault() ?? throw new Exception(segs[s] + ": no element " + i);
                }
            }
            return cur ?? throw new Exception(path + " is null");
        }

        private static object Member(object cur, string name, int n, string seg)
        {
            GameObject g = GameObjectOf(cur as Object);
            if (n == 0)
                foreach (object o in new[] { cur }.Concat(g != null ? g.components.Cast<object>() : Enumerable.Empty<object>()))
                {
                    const BindingFlags pub = BindingFlags.Public | BindingFlags.Instance;
                    FieldInfo f = o.GetType().GetField(name, pub);
                    if (f != null) return f.GetValue(o) ?? throw new Exception(seg + " is null");
                    PropertyInfo p = o.GetType().GetProperty(name, pub);
                    if (p != null && p.GetIndexParameters().Length == 0) return p.GetValue(o) ?? throw new Exception(seg + " is null");
                }
            if (g == null) throw new Exception("no " + seg + " in " + cur);
            Transform child = g.transform.children.Where(c => c.go._name == name && !c.go.markedForDestroy).Skip(n).FirstOrDefault();
            return (object)child?.go ?? throw new Exception("no " + seg + " under " + g._name);
        }

        /// <summary>The active objects under g that show something (texts, sprites, sliders, buttons, fields), indented.</summary>
        private static List<string> Show(GameObject g, string indent)
        {
            var lines = new List<string>();
            if (!g.activeInHierarchy) return lines;
            foreach (Transform t in g.transform.children.ToList()) lines.AddRange(Show(t.go, indent + "  "));
            var parts = new List<string>();
            foreach (Component c in g.components)
                switch (c)
                {
                    case Text x: parts.Add("\"" + x.text + "\""); break;
                    case Image x when x.sprite != null: parts.Add("image " + x.sprite.name); break;
                    case SpriteRenderer x when x.sprite != null: parts.Add("sprite " + x.sprite.name); break;
                    case Slider x: parts.Add("slider " + x.value.ToString(CultureInfo.InvariantCulture)); break;
                    case InputField x: parts.Add("input \"" + x.text + "\"" + (x.interactable ? "" : " disabled")); break;
                    case Button x: parts.Add(x.interactable ? "button" : "button disabled"); break;
                }
            int n = g.transform.parentT?.children.TakeWhile(t => t != g.transform).Count(t => t.go._name == g._name) ?? 0;
            if (parts.Count > 0 || lines.Count > 0) lines.Insert(0, indent + g._name + (n > 0 ? "#" + n : "") + (parts.Count > 0 ? ": " + string.Join(", ", parts) : ""));
            return lines;
        }
    }
}
