// Host: Unity's player: starts a scene, runs the player loop at 30 frames a game second, takes the typed commands and prints the screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;

namespace Host
{
    // Tests drive it in process: Start, then Run per command.
    public class GameHost
    {
        private const int FramesPerSecond = 30;
        private const int SettleFrames = 10;

        // Errors logged by Debug.LogError, exceptions thrown by game code, and failed commands.
        public readonly List<string> Errors = new List<string>();
        private List<GameObject> _tappable = new List<GameObject>();
        private static GameHost _current;

        public bool Quit => Application.QuitRequested;

        // Resets the engine and every static of the game and its stand-ins, then loads the scene.
        public string Start(string dataDir = "data", string scene = "MainMenu")
        {
            _current = this;
            Errors.Clear();
            ErrorTap.Install();
            Statics.Restore();
            PlayerLoop.Reset();
            NPBinding.NotificationService.ScheduledNotifications.Clear();
            Application.QuitRequested = false;
            Application.persistentDataPath = Path.GetFullPath(dataDir);
            Application.version = typeof(GameHost).Assembly.GetName().Version.ToString(3);
            Layout.Register();
            Guard(() => PlayerLoop.LoadScene(scene));
            return Finish(SettleFrames);
        }

        public string Run(string command)
        {
            var words = command.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return "";
            string arg = words.Length > 1 ? words[1].Trim() : null;
            int frames = SettleFrames;
            switch (words[0])
            {
                case "tap": Guard(() => Tap(Resolve(arg))); break;
                case "call": Guard(() => Call(arg)); break;
                case "back": PlayerLoop.ReleaseKey(KeyCode.Escape); break;
                case "wait":
                    if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) goto default;
                    frames = (int)Math.Round(seconds * FramesPerSecond);
                    break;
                case "scene": Guard(() => SceneManager.LoadScene(arg)); break;
                case "screen": frames = 0; break;
                case "quit": Application.Quit(); return "";
                default: Errors.Add("unknown command: " + command); return "unknown command: " + command + "\n";
            }
            return Finish(frames);
        }

        private string Finish(int frames)
        {
            for (int i = 0; i < frames && !Quit; i++)
            {
                var scene = SceneManager.GetActiveScene().GetRootGameObjects().FirstOrDefault();
                PlayerLoop.RunFrame(1f / FramesPerSecond);
                // A scene loaded at the end of the last frame is drawn after its own first frame, as Unity draws it.
                if (i == frames - 1 && SceneManager.GetActiveScene().GetRootGameObjects().FirstOrDefault() != scene) frames++;
            }
            Errors.AddRange(PlayerLoop.Errors.Select(e => e.ToString()));
            PlayerLoop.Errors.Clear();
            return Screen();
        }

        private void Guard(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Errors.Add(e.ToString());
                Console.Error.WriteLine(e);
            }
        }

        // The scene's name, then each active object that shows something, indented by depth: its
        // text, its button [N] (tap number; "off" when not interactable), its sprite <name>, a
        // skeleton's animation and visible slots.
        private string Screen()
        {
            var lines = new List<(GameObject go, string parts)>();
            _tappable = new List<GameObject>();
            foreach (var go in Objects())
            {
                var parts = new List<string>();
                var text = go.GetComponent<Text>()?.text.Replace("\0", "");
                if (!string.IsNullOrEmpty(text)) parts.Add("\"" + text.Replace("\n", "\\n") + "\"");
                if (Tappable(go))
                {
                    _tappable.Add(go);
                    var button = go.GetComponent<Button>();
                    parts.Add("[" + _tappable.Count + (button != null && !button.interactable ? " off]" : "]"));
                }
                var sprite = go.GetComponent<Image>()?.overrideSprite;
                if (sprite != null) parts.Add("<" + (string.IsNullOrEmpty(sprite.name) ? "sprite" : sprite.name) + ">");
                var skeleton = go.GetComponent<SkeletonGraphic>();
                if (skeleton != null)
                    parts.Add(string.Join(" ", skeleton.CurrentAnimationNames.Where(n => n != null).Select(n => "anim=" + n))
                              + " slots: " + string.Join(", ", skeleton.VisibleSlots.Select(s => s.data.Name + "=" + s.attachment.Name)));
                lines.Add((go, string.Join(" ", parts)));
            }
            // An object that shows nothing is listed by name only when something below it shows.
            var shown = new HashSet<GameObject>();
            foreach (var (go, parts) in lines)
                if (parts.Length > 0)
                    for (var t = go.transform; t != null && shown.Add(t.gameObject); t = t.parent) { }
            var sb = new StringBuilder(SceneManager.GetActiveScene().name + "\n");
            foreach (var (go, parts) in lines.Where(l => shown.Contains(l.go) && (l.parts.Length > 0 || l.go.transform.parent != null)))
            {
                int depth = 0;
                for (var t = go.transform.parent; t != null; t = t.parent) depth++;
                sb.Append(new string(' ', 2 * depth)).Append(go.name).AppendLine(parts.Length > 0 ? " " + parts : "");
            }
            return sb.ToString();
        }

        private static IEnumerable<GameObject> Objects() =>
            SceneManager.GetActiveScene().GetRootGameObjects().Where(r => r.activeSelf && r.transform is RectTransform)
                .SelectMany(r => new[] { r }.Concat(GameObjectUtils.GetUiChildObjects(r)));

        internal static IEnumerable<T> Own<T>(GameObject go) =>
            go.GetComponentsInChildren<T>().Where(c => ((Component)(object)c).gameObject == go);

        private static bool Tappable(GameObject go) => go.GetComponent<Button>() != null || Own<IPointerClickHandler>(go).Any();

        // Pointer down, up and click handlers, then the button's onClick; nothing while not interactable.
        private static void Tap(GameObject go)
        {
            var button = go.GetComponent<Button>();
            if (!go.activeInHierarchy || button != null && !button.interactable) return;
            var data = new PointerEventData();
            foreach (var h in Own<IPointerDownHandler>(go)) h.OnPointerDown(data);
            foreach (var h in Own<IPointerUpHandler>(go)) h.OnPointerUp(data);
            foreach (var h in Own<IPointerClickHandler>(go)) h.OnPointerClick(data);
            button?.onClick.Invoke();
        }

        // A tap number of the last screen, or a path of names ("a/b/c", the last names of the
        // object's path), "#k" picking the k-th such object.
        private GameObject Resolve(string arg)
        {
            if (arg == null) throw new ArgumentException("an object is needed");
            if (int.TryParse(arg, out int n))
            {
                if (n < 1 || n > _tappable.Count || _tappable[n - 1] == null) throw new ArgumentException("no tap number " + n);
                return _tappable[n - 1];
            }
            var hash = arg.LastIndexOf('#');
            int k = hash > 0 ? int.Parse(arg.Substring(hash + 1)) : 1;
            var names = (hash > 0 ? arg.Substring(0, hash) : arg).Split('/').Reverse().ToArray();
            return Objects().Where(go => Matches(go.transform, names)).Skip(k - 1).FirstOrDefault()
                   ?? throw new ArgumentException("no object " + arg);
        }

        private static bool Matches(Transform t, string[] names)
        {
            foreach (var name in names)
            {
                if (t == null || t.name != name) return false;
                t = t.parent;
            }
            return true;
        }

        // What a button wired to TYPE.METHOD does: on the topmost (last drawn) active component of
        // the type, with ARG converted to the parameter's type.
        private void Call(string spec)
        {
            var words = (spec ?? "").Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            var dot = words[0].LastIndexOf('.');
            var type = typeof(CommonScene).Assembly.GetType(words[0].Substring(0, dot))
                       ?? throw new ArgumentException("no type " + words[0].Substring(0, dot));
            string method = words[0].Substring(dot + 1), arg = words.Length > 1 ? words[1].Trim() : null;
            var target = Objects().SelectMany(Own<Component>).LastOrDefault(type.IsInstanceOfType)
                         ?? throw new ArgumentException("no active " + type.Name);
            var m = type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                        .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1))
                    ?? throw new ArgumentException("no method " + words[0] + (arg == null ? "()" : "(arg)"));
            if (WiredButtonOff(target, method)) return;
            m.Invoke(target, arg == null ? null : new[] { Convert(arg, m.GetParameters()[0].ParameterType) });
        }

        // A button of the target's fields whose onClick the layout wired to the method, when it is
        // inactive or not interactable: a tap on it would do nothing, so the call does nothing.
        private static bool WiredButtonOff(Component target, string method)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.GetValue(target) is Button b && b != null && Enumerable.Range(0, b.onClick.GetPersistentEventCount())
                            .Any(i => b.onClick.GetPersistentTarget(i) == target && b.onClick.GetPersistentMethodName(i) == method))
                        return !b.gameObject.activeInHierarchy || !b.interactable;
            return false;
        }

        private object Convert(string arg, Type type)
        {
            if (type == typeof(string)) return arg;
            if (type.IsEnum) return Enum.Parse(type, arg, true);
            if (type.IsPrimitive) return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
            var go = Resolve(arg);
            if (type != typeof(GameObject))
            {
                for (var t = go.transform; t != null; t = t.parent)
                    if (t.gameObject.GetComponent(type) is Component c) return c;
                throw new ArgumentException("no " + type.Name + " at " + go.name);
            }
            // The object a tapped button belongs to: itself or the nearest parent with a game script
            // other than the ButtonSound and ScaleButton that every button carries.
            for (var t = go.transform; t != null; t = t.parent)
                if (Own<MonoBehaviour>(t.gameObject).Any(c => c.GetType().Assembly == typeof(CommonScene).Assembly && !(c is ButtonSound) && !(c is ScaleButton)))
                    return t.gameObject;
            return go;
        }

        // Debug.LogError writes "error: ..." to standard error; this records those lines.
        private sealed class ErrorTap : TextWriter
        {
            private static bool _installed;
            private readonly TextWriter _out;
            private readonly StringBuilder _line = new StringBuilder();

            private ErrorTap(TextWriter output) => _out = output;

            public static void Install()
            {
                if (!_installed) Console.SetError(new ErrorTap(Console.Error));
                _installed = true;
            }

            public override Encoding Encoding => _out.Encoding;

            public override void Write(char c)
            {
                _out.Write(c);
                if (c != '\n') _line.Append(c);
                else
                {
                    var line = _line.ToString().TrimEnd('\r');
                    _line.Clear();
                    if (line.StartsWith("error: ")) _current?.Errors.Add(line);
                }
            }
        }

        // Every static field of the game and its stand-ins goes back to its value when first seen
        // (collections to their first contents); the player loop has its own Reset.
        private static class Statics
        {
            private static List<(FieldInfo field, object value, object[] items)> _saved;

            public static void Restore()
            {
                if (_saved == null)
                {
                    _saved = new List<(FieldInfo, object, object[])>();
                    foreach (var asm in new[] { typeof(CommonScene).Assembly, typeof(GameObject).Assembly })
                    // The saved data's caches are kept: they mirror the files of their folder, as a restart reads them.
                    foreach (var t in asm.GetTypes().Where(t => !t.ContainsGenericParameters && t != typeof(PlayerLoop)
                        && t != typeof(PlayerPrefs) && t != typeof(PrefHashedValContainer)))
                    foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsLiteral)
                        {
                            var v = f.GetValue(null);
                            _saved.Add((f, v, Clearable(v) ? Items(v).ToArray() : null));
                        }
                }
                foreach (var (f, v, items) in _saved)
                {
                    if (!f.IsInitOnly) f.SetValue(null, v);
                    if (items == null) continue;
                    v.GetType().GetMethod("Clear", Type.EmptyTypes).Invoke(v, null);
                    var add = v.GetType().GetMethods().FirstOrDefault(m => m.Name == "Add" && m.GetParameters().Length == 1);
                    foreach (var item in items)
                        if (v is IDictionary d) d[((DictionaryEntry)item).Key] = ((DictionaryEntry)item).Value;
                        else add?.Invoke(v, new[] { item });
                }
            }

            // A dictionary's items as DictionaryEntry.
            private static IEnumerable<object> Items(object v)
            {
                for (var e = v is IDictionary d ? d.GetEnumerator() : ((IEnumerable)v).GetEnumerator(); e.MoveNext();) yield return e.Current;
            }

            private static bool Clearable(object v) =>
                v is IEnumerable && !(v is Array) && !(v is string) && v.GetType().GetMethod("Clear", Type.EmptyTypes) != null;
        }
    }
}
