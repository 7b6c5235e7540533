// Scene-building helpers for the player: placeholder art, objects, UI pieces and the repository paths.
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Lean.Localization;

namespace Example
{
    /// <summary>
    /// Placeholder art: every sprite is a blank 1x1 texture with a name, so that `show` can tell
    /// which art an object holds. Sprites, clips and fonts are assets, made once and shared by
    /// every load of every scene.
    /// </summary>
    public static class Art
    {
        static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
        static readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();
        static readonly Dictionary<string, Font> fonts = new Dictionary<string, Font>();

        /// <summary>The sprite of that name (one object per key).</summary>
        public static Sprite Sprite(string name)
        {
            return SpriteWithKey(name, name);
        }

        static Sprite SpriteWithKey(string key, string name)
        {
            Sprite s;
            if (!sprites.TryGetValue(key, out s))
            {
                Texture2D tex = new Texture2D(1, 1);
                tex.name = name;
                s = UnityEngine.Sprite.Create(tex, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
                s.name = name;
                sprites[key] = s;
            }
            return s;
        }

        /// <summary>
        /// A set of ten digit sprites named "0".."9"; each set (font of digits) is its own objects.
        /// </summary>
        public static Sprite[] Digits(string set)
        {
            Sprite[] d = new Sprite[10];
            for (int i = 0; i < 10; i++)
            {
                d[i] = SpriteWithKey(set + "#" + i, i.ToString());
            }
            return d;
        }

        public static AudioClip Clip(string name)
        {
            AudioClip c;
            if (!clips.TryGetValue(name, out c))
            {
                c = new AudioClip();
                c.name = name;
                clips[name] = c;
            }
            return c;
        }

        public static Font Font(string name)
        {
            Font f;
            if (!fonts.TryGetValue(name, out f))
            {
                f = new Font();
                f.name = name;
                fonts[name] = f;
            }
            return f;
        }
    }

    /// <summary>
    /// Object helpers. Children are parented without keeping their world position (as the
    /// engine's editor does), so a local position given here is a local position under a scaled
    /// parent such as the canvas.
    /// </summary>
    public static class B
    {
        public static Color Rgba(float r, float g, float b, float a)
        {
            return new Color(r, g, b, a);
        }

        public static GameObject Node(string name, Transform parent, float x = 0, float y = 0, float z = 0)
        {
            GameObject go = new GameObject(name);
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            go.transform.localPosition = new Vector3(x, y, z);
            return go;
        }

        public static GameObject Node(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
        {
            return Node(name, parent == null ? null : parent.transform, x, y, z);
        }

        /// <summary>An object with a SpriteRenderer; the sprite is named after the object unless given.</summary>
        public static SpriteRenderer Spr(string name, GameObject parent, float x = 0, float y = 0, float z = 0, string sprite = null)
        {
            GameObject go = Node(name, parent, x, y, z);
            SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
            sr.sprite = Art.Sprite(sprite ?? name);
            return sr;
        }

        /// <summary>A UI image; the sprite is named after the object unless given.</summary>
        public static Image Img(string name, GameObject parent, float x = 0, float y = 0, string sprite = null)
        {
            GameObject go = Node(name, parent, x, y);
            Image img = go.AddComponent<Image>();
            img.sprite = Art.Sprite(sprite ?? name);
            return img;
        }

        public static Image Img(string name, GameObject parent, float x, float y, Color color, string sprite = null)
        {
            Image img = Img(name, parent, x, y, sprite);
            img.color = color;
            return img;
        }

        public static Text Txt(string name, GameObject parent, float x, float y, string text)
        {
            GameObject go = Node(name, parent, x, y);
            Text t = go.AddComponent<Text>();
            t.text = text;
            t.font = Art.Font("Arial");
            return t;
        }

        /// <summary>A text whose content comes from a phrase; the English text is its fallback.</summary>
        public static Text LocTxt(string name, GameObject parent, float x, float y, string phrase)
        {
            Text t = Txt(name, parent, x, y, Phrases.English(phrase));
            Loc<LeanLocalizedText>(t.gameObject, phrase);
            return t;
        }

        /// <summary>A button: an Image the button tints, and the Button.</summary>
        public static Button Btn(string name, GameObject parent, float x = 0, float y = 0, string sprite = null)
        {
            Image img = Img(name, parent, x, y, sprite);
            return img.gameObject.AddComponent<Button>();
        }

        /// <summary>A button with a localized label child named "Text".</summary>
        public static Button Btn(string name, GameObject parent, float x, float y, string sprite, string phrase)
        {
            Button b = Btn(name, parent, x, y, sprite);
            LocTxt("Text", b.gameObject, 0, 0, phrase);
            return b;
        }

        /// <summary>
        /// A dialog backdrop: a full-screen transparent black image with a button (the dialog's
        /// "bgbutton"), faded in by the code when the dialog opens.
        /// </summary>
        public static Button Backdrop(string name, GameObject parent)
        {
            Button b = Btn(name, parent, 0, 0, "backdrop");
            b.GetComponent<Image>().color = new Color(0, 0, 0, 0);
            return b;
        }

        /// <summary>
        /// Adds a localized component and gives it its phrase the way the scene file would (the
        /// serialized field), without the refresh that setting PhraseName does before Awake.
        /// </summary>
        public static T Loc<T>(GameObject go, string phrase) where T : LeanLocalizedBehaviour
        {
            T c = go.AddComponent<T>();
            FieldInfo f = typeof(LeanLocalizedBehaviour).GetField("phraseName", BindingFlags.Instance | BindingFlags.NonPublic);
            f.SetValue(c, phrase);
            return c;
        }

        public static GameObject Camera(float x, float y)
        {
            GameObject go = Node("Main Camera", (Transform)null, x, y, -10);
            go.tag = "MainCamera";
            Camera cam = go.AddComponent<Camera>();
            cam.orthographic = true;
            cam.orthographicSize = 6.67f;
            cam.backgroundColor = new Color(0.93f, 0.92f, 0.88f, 1);
            return go;
        }

        /// <summary>The world-space canvas: at the origin, 1 UI unit = 0.01 world units.</summary>
        public static GameObject Canvas()
        {
            GameObject go = Node("Canvas", (Transform)null);
            go.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
            return go;
        }

        public static GameObject Inactive(GameObject go)
        {
            go.SetActive(false);
            return go;
        }

        public static T Inactive<T>(T c) where T : Component
        {
            c.gameObject.SetActive(false);
            return c;
        }
    }

    /// <summary>Where the repository and its folders are.</summary>
    public static class Repo
    {
        /// <summary>
        /// The repository root (the folder holding Game.csproj and src/), looked for upwards from
        /// the given folder; null when there is none.
        /// </summary>
        public static string RootFrom(string dir)
        {
            DirectoryInfo d = string.IsNullOrEmpty(dir) ? null : new DirectoryInfo(dir);
            while (d != null)
            {
                if (File.Exists(Path.Combine(d.FullName, "Game.csproj")) && Directory.Exists(Path.Combine(d.FullName, "src")))
                {
                    return d.FullName;
                }
                d = d.Parent;
            }
            return null;
        }

        /// <summary>The repository root, found from the current folder or from the player's own folder.</summary>
        public static string Root()
        {
            return RootFrom(Directory.GetCurrentDirectory()) ?? RootFrom(System.AppContext.BaseDirectory);
        }

        /// <summary>
        /// The remote switch file: stubs/remote.json of the repository whose src/ is
        /// Application.dataPath; when the assets are a copy elsewhere, the one of the repository
        /// the player runs from.
        /// </summary>
        public static string RemoteSwitchFile()
        {
            string dataPath = Application.dataPath.TrimEnd('/', '\\');
            DirectoryInfo parent = Directory.GetParent(Path.GetFullPath(dataPath));
            if (parent != null)
            {
                string candidate = Path.Combine(parent.FullName, "stubs", "remote.json");
                if (File.Exists(candidate))
                {
                    return candidate;
                }
            }
            string root = Root();
            string fallback = root == null ? null : Path.Combine(root, "stubs", "remote.json");
            if (fallback != null && File.Exists(fallback))
            {
                return fallback;
            }
            return parent == null ? Path.GetFullPath("stubs/remote.json") : Path.Combine(parent.FullName, "stubs", "remote.json");
        }
    }
}
