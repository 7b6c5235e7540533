// The console player: it does the engine's part for the game (loads a scene, runs frames at the fixed step, delivers input) and reads its commands from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// dotnet run --project example -- [--scene Main] [--data DIR] [--assets DIR] [--screen WxH]
    ///
    /// One command a line (blank lines and lines starting with # are skipped); the game's log is
    /// printed as it runs, each command echoed first as "> command":
    ///   load SCENE                 load a scene by name or build index
    ///   wait SECONDS               run frames at the fixed 1/60 s step
    ///   quit                       OnApplicationQuit, then exit
    ///   tap PATH                   a mouse click at the object's screen point, then one frame
    ///   click X Y                  a mouse click at a screen point, then one frame
    ///   hold PATH                  a still (Stationary) touch at the object's screen point for one frame
    ///                              (a point outside the screen touches nothing)
    ///   send PATH [Component.]METHOD [ARG]
    ///                              with a component: call that component's public method (a UI
    ///                              button's click); without: SendMessage to the object (a platform callback)
    ///   set PATH VALUE             type into an InputField, choose a Dropdown entry (by its text, else by index), or move a Slider
    ///   swipe left|right           a swipe gesture to the FingerGestures object
    ///   drag DX DY                 a drag gesture over three frames (started, moved by DX,DY screen pixels, ended)
    ///   key escape                 the back key for one frame
    ///   focus on|off               OnApplicationFocus
    ///   pause SECONDS              OnApplicationPause(true), the time passes, OnApplicationPause(false)
    ///   net on|off                 internet reachability
    ///   show [PATH]                the active objects under PATH (or every root object)
    /// tap and hold find PATH like GameObject.Find (active objects only); send, set and show
    /// also find inactive objects.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string scene = "Main";
            string data = null;
            string assets = null;
            int width = 750, height = 1334;
            for (int i = 0; i < args.Length; i++)
            {
                string a = args[i];
                string v = i + 1 < args.Length ? args[i + 1] : null;
                switch (a)
                {
                    case "--scene": scene = v; i++; break;
                    case "--data": data = v; i++; break;
                    case "--assets": assets = v; i++; break;
                    case "--screen":
                        string[] wh = (v ?? "").ToLowerInvariant().Split('x');
                        if (wh.Length != 2 || !int.TryParse(wh[0], out width) || !int.TryParse(wh[1], out height))
                        {
                            Console.Error.WriteLine("--screen wants WIDTHxHEIGHT, e.g. 750x1334");
                            return 2;
                        }
                        i++;
                        break;
                    default:
                        Console.Error.WriteLine("usage: example [--scene NAME] [--data DIR] [--assets DIR] [--screen WxH]");
                        return 2;
                }
            }

            data = Path.GetFullPath(data ?? Path.Combine(Directory.GetCurrentDirectory(), "data"));
            Directory.CreateDirectory(data);
            if (assets == null)
            {
                string root = Repo.Root();
                if (root == null)
                {
                    Console.Error.WriteLine("the repository's src/ folder was not found; give it with --assets DIR");
                    return 2;
                }
                assets = Path.Combine(root, "src");
            }
            assets = Path.GetFullPath(assets).TrimEnd('/', '\\');

            Engine.Init(assets, data, width, height);
            Scenes.Register();
            Load(scene);
            return Run(Console.In);
        }

        /// <summary>Reads and runs commands until quit, the end of the input, or the game quits.</summary>
        public static int Run(TextReader input)
        {
            string line;
            while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                Console.WriteLine("> " + line);
                try
                {
                    if (!Execute(line))
                    {
                        break;
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("! " + e.Message);
                }
            }
            return 0;
        }

        static void Load(string scene)
        {
            int index;
            if (int.TryParse(scene, out index))
            {
                Engine.LoadScene(index);
            }
            else
            {
                Engine.LoadScene(scene);
            }
        }

        /// <summary>Runs one command line (as read from the input); false when the player should stop.</summary>
        public static bool Execute(string line)
        {
            string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            string verb = w[0].ToLowerInvariant();
            switch (verb)
            {
                case "load":
                    Need(w, 2);
                    Load(w[1]);
                    return true;

                case "wait":
                    Need(w, 2);
                    Wait(Float(w[1]));
                    return true;

                case "quit":
                    Engine.Quit();
                    return false;

                case "tap":
                    Need(w, 2);
                    OffScreen(Engine.Click(ScreenPoint(Active(Rest(line, 1)))));
                    Frame();
                    return true;

                case "click":
                    Need(w, 3);
                    OffScreen(Engine.Click(new Vector2(Float(w[1]), Float(w[2]))));
                    Frame();
                    return true;

                case "hold":
                    Need(w, 2);
                    OffScreen(Engine.Hold(ScreenPoint(Active(Rest(line, 1)))));
                    Frame();
                    return true;

                case "send":
                    Need(w, 3);
                    Send(Any(w[1]), w[2], w.Length > 3 ? Rest(line, 3) : null);
                    return true;

                case "set":
                    Need(w, 3);
                    Set(Any(w[1]), Rest(line, 2));
                    return true;

                case "swipe":
                    Need(w, 2);
                    Swipe(w[1].ToLowerInvariant());
                    return true;

                case "drag":
                    Need(w, 3);
                    Drag(new Vector2(Float(w[1]), Float(w[2])));
                    return true;

                case "key":
                    Need(w, 2);
                    if (w[1].ToLowerInvariant() != "escape")
                    {
                        throw new ArgumentException("only `key escape` is known");
                    }
                    Engine.KeyDown(KeyCode.Escape);
                    Frame();
                    return true;

                case "focus":
                    Need(w, 2);
                    Engine.Focus(OnOff(w[1]));
                    return true;

                case "pause":
                    Need(w, 2);
                    Engine.Pause(true, Float(w[1]));
                    Engine.Pause(false, 0f);
                    return true;

                case "net":
                    Need(w, 2);
                    Engine.Online = OnOff(w[1]);
                    return true;

                case "show":
                    if (w.Length > 1)
                    {
                        Show(Any(Rest(line, 1)), 0);
                    }
                    else
                    {
                        foreach (GameObject root in Engine.Roots())
                        {
                            if (root && root.activeSelf)
                            {
                                Show(root, 0);
                            }
                        }
                    }
                    return true;

                default:
                    throw new ArgumentException("unknown command `" + w[0] + "`");
            }
        }

        // ------------------------------------------------------------------ time and input

        static void Frame()
        {
            Engine.Step();
        }

        static void Wait(float seconds)
        {
            int frames = (int)Math.Round(seconds / Engine.FrameStep);
            for (int i = 0; i < frames && !Engine.QuitRequested; i++)
            {
                Engine.Step();
            }
        }

        static void OffScreen(bool touched)
        {
            if (!touched)
            {
                Console.WriteLine("(outside the screen: nothing touched)");
            }
        }

        static Vector2 ScreenPoint(GameObject go)
        {
            Camera cam = Camera.main;
            if (cam == null)
            {
                throw new InvalidOperationException("no main camera");
            }
            Vector3 p = cam.WorldToScreenPoint(go.transform.position);
            return new Vector2(p.x, p.y);
        }

        static void Swipe(string direction)
        {
            FingerGestures.SwipeDirection d;
            switch (direction)
            {
                case "left": d = FingerGestures.SwipeDirection.Left; break;
                case "right": d = FingerGestures.SwipeDirection.Right; break;
                case "up": d = FingerGestures.SwipeDirection.Up; break;
                case "down": d = FingerGestures.SwipeDirection.Down; break;
                default: throw new ArgumentException("swipe left|right");
            }
            Gestures().SendMessage("OnSwipe", new SwipeGesture(d));
        }

        /// <summary>
        /// A drag over three frames: it starts, moves by the whole amount, and ends there with the
        /// finger still (a drag is never shorter than a frame, so what its start stops, such as a
        /// tween Destroyed at the end of the frame, is gone when it ends).
        /// </summary>
        static void Drag(Vector2 move)
        {
            GameObject g = Gestures();
            g.SendMessage("OnDrag", new DragGesture(ContinuousGesturePhase.Started, Vector2.zero, Vector2.zero));
            Frame();
            g.SendMessage("OnDrag", new DragGesture(ContinuousGesturePhase.Updated, move, move));
            Frame();
            g.SendMessage("OnDrag", new DragGesture(ContinuousGesturePhase.Ended, move, Vector2.zero));
            Frame();
        }

        static GameObject Gestures()
        {
            GameObject g = GameObject.Find("FingerGestures");
            if (g == null)
            {
                throw new InvalidOperationException("no FingerGestures object in this scene");
            }
            return g;
        }

        // ------------------------------------------------------------------ send and set

        static void Send(GameObject go, string target, string arg)
        {
            int dot = target.LastIndexOf('.');
            if (dot < 0)
            {
                if (arg == null)
                {
                    go.SendMessage(target);
                }
                else
                {
                    go.SendMessage(target, MessageArgument(go, target, arg));
                }
                return;
            }

            string typeName = target.Substring(0, dot);
            string methodName = target.Substring(dot + 1);
            Component comp = null;
            foreach (Component c in go.GetComponents<Component>())
            {
                if (c != null && (c.GetType().Name == typeName || c.GetType().FullName == typeName))
                {
                    comp = c;
                    break;
                }
            }
            if (comp == null)
            {
                throw new ArgumentException(go.name + " has no component " + typeName);
            }

            int given = arg == null ? 0 : 1;
            MethodInfo method = null;
            foreach (MethodInfo m in comp.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
            {
                if (m.Name != methodName)
                {
                    continue;
                }
                ParameterInfo[] ps = m.GetParameters();
                bool fits = ps.Length >= given;
                for (int i = given; fits && i < ps.Length; i++)
                {
                    fits = ps[i].IsOptional;
                }
                if (fits && (method == null || ps.Length < method.GetParameters().Length))
                {
                    method = m;
                }
            }
            if (method == null)
            {
                throw new ArgumentException(typeName + " has no public method " + methodName + " taking " + given + " argument(s)");
            }

            ParameterInfo[] parameters = method.GetParameters();
            object[] values = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                values[i] = i < given ? Convert(arg, parameters[i].ParameterType) : parameters[i].DefaultValue;
            }
            try
            {
                method.Invoke(comp, values);
            }
            catch (TargetInvocationException e)
            {
                // as the engine does with a script's exception: print it and go on
                Debug.LogException(e.InnerException ?? e);
            }
        }

        /// <summary>The argument of a message, converted to the type its receiver takes (a string otherwise).</summary>
        static object MessageArgument(GameObject go, string method, string arg)
        {
            foreach (MonoBehaviour m in go.GetComponents<MonoBehaviour>())
            {
                if (m == null)
                {
                    continue;
                }
                foreach (MethodInfo mi in m.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    ParameterInfo[] ps = mi.GetParameters();
                    if (mi.Name == method && ps.Length == 1)
                    {
                        return Convert(arg, ps[0].ParameterType);
                    }
                }
            }
            return arg;
        }

        static object Convert(string s, Type type)
        {
            if (type == typeof(string)) return s;
            if (type == typeof(int)) return int.Parse(s, CultureInfo.InvariantCulture);
            if (type == typeof(long)) return long.Parse(s, CultureInfo.InvariantCulture);
            if (type == typeof(float)) return float.Parse(s, CultureInfo.InvariantCulture);
            if (type == typeof(double)) return double.Parse(s, CultureInfo.InvariantCulture);
            if (type == typeof(bool)) return OnOff(s);
            if (type.IsEnum) return Enum.Parse(type, s, true);
            if (typeof(GameObject).IsAssignableFrom(type)) return Any(s);
            throw new ArgumentException("cannot pass \"" + s + "\" as a " + type.Name);
        }

        static void Set(GameObject go, string value)
        {
            InputField field = go.GetComponent<InputField>();
            if (field != null)
            {
                field.text = value;
                return;
            }
            Dropdown drop = go.GetComponent<Dropdown>();
            if (drop != null)
            {
                int index = drop.options.FindIndex(o => o.text == value);
                if (index < 0 && !int.TryParse(value, out index))
                {
                    throw new ArgumentException(go.name + " has no entry \"" + value + "\"");
                }
                if (index < 0 || index >= drop.options.Count)
                {
                    throw new ArgumentException(go.name + " has no entry " + index);
                }
                drop.value = index;
                return;
            }
            Slider slider = go.GetComponent<Slider>();
            if (slider != null)
            {
                slider.value = Float(value);
                return;
            }
            throw new ArgumentException(go.name + " has no InputField, Dropdown or Slider");
        }

        // ------------------------------------------------------------------ show

        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        static void Show(GameObject go, int depth)
        {
            Console.WriteLine(Describe(go, depth));
            if (!go.activeSelf)
            {
                return;
            }
            foreach (Transform child in go.transform)
            {
                if (child != null && child.gameObject.activeSelf)
                {
                    Show(child.gameObject, depth + 1);
                }
            }
        }

        /// <summary>
        /// One line: indented name, world position, then what the object shows: its sprite (of a
        /// SpriteRenderer or Image) or its text, the colour's alpha, the angle about z and the
        /// scale when they are not the resting ones, a text's font, an input field's text, a
        /// dropdown's choice and a sound's clip.
        /// </summary>
        public static string Describe(GameObject go, int depth)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(' ', depth * 2);
            sb.Append(go.name);
            if (!go.activeSelf)
            {
                sb.Append(" (inactive)");
            }
            Vector3 p = go.transform.position;
            sb.Append(" (").Append(F(p.x)).Append(", ").Append(F(p.y)).Append(", ").Append(F(p.z)).Append(")");

            SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
            Image img = go.GetComponent<Image>();
            Text txt = go.GetComponent<Text>();
            if (sr != null)
            {
                sb.Append(" sprite=").Append(sr.sprite == null ? "none" : sr.sprite.name);
                sb.Append(" a=").Append(F(sr.color.a));
                if (!sr.enabled)
                {
                    sb.Append(" disabled");
                }
            }
            else if (img != null)
            {
                sb.Append(" sprite=").Append(img.sprite == null ? "none" : img.sprite.name);
                sb.Append(" a=").Append(F(img.color.a));
                if (!img.enabled)
                {
                    sb.Append(" disabled");
                }
            }
            else if (txt != null)
            {
                sb.Append(" text=\"").Append((txt.text ?? "").Replace("\n", "\\n")).Append("\"");
                sb.Append(" a=").Append(F(txt.color.a));
                if (txt.font != null && txt.font.name != "Arial")
                {
                    sb.Append(" font=").Append(txt.font.name);
                }
            }
            InputField field = go.GetComponent<InputField>();
            if (field != null)
            {
                sb.Append(" input=\"").Append(field.text ?? "").Append("\"");
            }
            Dropdown drop = go.GetComponent<Dropdown>();
            if (drop != null)
            {
                sb.Append(" value=").Append(drop.value);
                if (drop.value >= 0 && drop.value < drop.options.Count)
                {
                    sb.Append(" \"").Append(drop.options[drop.value].text).Append("\"");
                }
                sb.Append(" of ").Append(drop.options.Count);
            }
            AudioSource audio = go.GetComponent<AudioSource>();
            if (audio != null)
            {
                sb.Append(" clip=").Append(audio.clip == null ? "none" : audio.clip.name);
                if (audio.mute)
                {
                    sb.Append(" muted");
                }
            }

            float z = go.transform.eulerAngles.z % 360f;
            if (z < 0) z += 360f;
            if (z > 0.05f && z < 359.95f)
            {
                sb.Append(" rot=").Append(F(z));
            }
            Vector3 s = go.transform.localScale;
            if (Mathf.Abs(s.x - 1) > 0.001f || Mathf.Abs(s.y - 1) > 0.001f)
            {
                sb.Append(" scale=(").Append(F(s.x)).Append(", ").Append(F(s.y)).Append(")");
            }
            return sb.ToString();
        }

        static string F(float v)
        {
            if (Math.Abs(v) < 0.005f) v = 0f;
            return v.ToString("0.##", Inv);
        }

        // ------------------------------------------------------------------ arguments

        static GameObject Active(string path)
        {
            GameObject go = GameObject.Find(path);
            if (go == null)
            {
                throw new ArgumentException("no active object " + path);
            }
            return go;
        }

        static GameObject Any(string path)
        {
            GameObject go = Engine.FindAny(path);
            if (go == null)
            {
                throw new ArgumentException("no object " + path);
            }
            return go;
        }

        static void Need(string[] w, int count)
        {
            if (w.Length < count)
            {
                throw new ArgumentException("`" + w[0] + "` needs " + (count - 1) + " argument(s)");
            }
        }

        /// <summary>The line from its n-th word on (a path or a value may hold spaces).</summary>
        static string Rest(string line, int n)
        {
            string s = line.Trim();
            for (int i = 0; i < n; i++)
            {
                int sp = s.IndexOfAny(new[] { ' ', '\t' });
                s = sp < 0 ? "" : s.Substring(sp).TrimStart();
            }
            return s;
        }

        static float Float(string s)
        {
            return float.Parse(s, CultureInfo.InvariantCulture);
        }

        static bool OnOff(string s)
        {
            switch (s.ToLowerInvariant())
            {
                case "on": case "true": case "1": case "yes": return true;
                case "off": case "false": case "0": case "no": return false;
                default: throw new ArgumentException("on|off, not " + s);
            }
        }
    }
}
