// Stand-in for the Unity player: the host registers the scene table and the prefab setups, then
// the player builds the first scene and takes typed commands, printing the active objects as an
// indented text screen after each one.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.StandIn
{
    public static class Player
    {
        public const string Commands = "screen | click PATH | type PATH TEXT | pick PATH N | slide PATH V | wait SECONDS | quit";

        public static void RegisterScene(string name, Action build) { World.scenes[name] = build; }

        /// <summary>What the prefab X holds beyond its blank parts (tags, parts that start hidden).</summary>
        public static void RegisterPrefab(string name, Action<GameObject> setup) { World.prefabSetups[name] = setup; }

        /// <summary>Called once a frame with the frame time; the tween stand-in ticks here.</summary>
        public static event Action<float> Frame { add { World.frame += value; } remove { World.frame -= value; } }

        /// <summary>Called when a new run starts.</summary>
        public static event Action Reset;

        /// <summary>Exceptions thrown by the game's code, as Unity's console would log them.</summary>
        public static IReadOnlyList<Exception> Errors { get { return World.errors; } }

        /// <summary>Starts a run in the current directory from the first scene; returns the screen.</summary>
        public static string Start(string firstScene)
        {
            World.Reset();
            Reset?.Invoke();
            PlayerPrefs.Load();
            World.LoadScene(firstScene);
            Settle();
            return Screen();
        }

        /// <summary>The program's run: Random is seeded afresh from the clock, as Unity's is.</summary>
        public static void Run(string firstScene, TextReader input, TextWriter output)
        {
            Random.InitState(Environment.TickCount);
            output.WriteLine(Start(firstScene));
            output.WriteLine("commands: " + Commands);
            string line;
            while ((line = input.ReadLine()) != null)
            {
                if (line.Trim() == "quit") break;
                output.WriteLine("> " + line);
                output.WriteLine(Command(line));
            }
            PlayerPrefs.Save();
        }

        /// <summary>Does one typed command and returns the screen after it.</summary>
        public static string Command(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            string verb = words.Length > 0 ? words[0] : "screen";
            string note = null;
            if (verb == "wait")
            {
                double seconds;
                if (words.Length < 2 || !double.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                    note = "wait needs SECONDS";
                else
                {
                    double until = World.time + seconds - 1e-9;
                    while (World.time < until) World.RunFrame();
                }
            }
            else if (verb != "screen")
            {
                GameObject target = words.Length > 1 ? Resolve(words[1]) : null;
                string arg = words.Length > 2 ? words[2] : string.Empty;
                if (target == null) note = "no such object: " + (words.Length > 1 ? words[1] : string.Empty);
                else note = Act(verb, target, arg);
                if (note == null) Settle();
            }
            return (note == null ? string.Empty : "! " + note + "\n") + Screen();
        }

        static string Act(string verb, GameObject target, string arg)
        {
            switch (verb)
            {
                case "click":
                    for (Transform t = target.transform; t != null; t = t.parent)
                    {
                        IPointerClickHandler handler = t.gameObject.components.OfType<IPointerClickHandler>()
                            .FirstOrDefault(h => !(h is Behaviour b) || b.enabled);
                        if (handler == null) continue;
                        World.Guard(() => handler.OnPointerClick(new PointerEventData()));
                        return null;
                    }
                    return "nothing to click there";
                case "type":
                    InputField input = target.components.OfType<InputField>().FirstOrDefault();
                    if (input == null) return "not an input field";
                    input.text = arg;
                    return null;
                case "pick":
                    Dropdown dropdown = target.components.OfType<Dropdown>().FirstOrDefault();
                    int index;
                    if (dropdown == null || !int.TryParse(arg, out index)) return "pick needs a drop-down and a number";
                    World.Guard(() => dropdown.value = index);
                    return null;
                case "slide":
                    Slider slider = target.components.OfType<Slider>().FirstOrDefault();
                    float value;
                    if (slider == null || !float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out value)) return "slide needs a slider and a number";
                    World.Guard(() => slider.value = value);
                    return null;
                default:
                    return "unknown command; " + Commands;
            }
        }

        /// <summary>Runs a frame, then more while starts, destroys or a scene load are pending.</summary>
        static void Settle()
        {
            World.RunFrame();
            for (int i = 0; i < 10 && !World.Settled; i++) World.RunFrame();
        }

        /// <summary>
        /// PATH is object names from a root, such as "View/Config(Clone)/closeBtn"; "name#2" is
        /// the third active sibling of that name.
        /// </summary>
        static GameObject Resolve(string path)
        {
            IEnumerable<GameObject> level = World.roots;
            GameObject found = null;
            foreach (string part in path.Trim('/').Split('/'))
            {
                string name = part;
                int index = 0;
                int hash = part.LastIndexOf('#');
                if (hash > 0 && int.TryParse(part.Substring(hash + 1), out index)) name = part.Substring(0, hash);
                found = level.Where(g => g.activeSelf && !g.destroyed && g.name == name).Skip(index).FirstOrDefault();
                if (found == null) return null;
                level = found.transform.children.Select(c => c.gameObject).ToList();
            }
            return found;
        }

        /// <summary>The active objects as an indented tree with what each one shows.</summary>
        public static string Screen()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("== ").Append(World.activeScene).Append(" ==\n");
            Print(sb, World.roots.ToList(), 0);
            return sb.ToString();
        }

        static void Print(StringBuilder sb, List<GameObject> objects, int depth)
        {
            List<GameObject> shown = objects.Where(g => g.activeSelf && !g.destroyed).ToList();
            foreach (GameObject g in shown)
            {
                sb.Append(' ', depth * 2).Append(g.name);
                if (shown.Count(o => o.name == g.name) > 1) sb.Append('#').Append(shown.Where(o => o.name == g.name).ToList().IndexOf(g));
                foreach (Component c in g.components) sb.Append(Describe(c));
                sb.Append('\n');
                Print(sb, g.transform.children.Select(t => t.gameObject).ToList(), depth + 1);
            }
        }

        static string Describe(Component c)
        {
            if (c is Button) return " [button]";
            if (c is InputField input) return " [input \"" + Flat(input.text) + "\"]";
            if (c is Dropdown d) return " [drop-down " + string.Join(", ", d.options.Select((o, i) => i + ":" + o.text + (i == d.value ? "*" : string.Empty))) + "]";
            if (c is Slider s) return " [slider " + s.value.ToString(CultureInfo.InvariantCulture) + "]";
            if (c is IPointerClickHandler) return " [click]";
            if (c is Text text) return text.text.Length > 0 ? " \"" + Flat(text.text) + "\"" : string.Empty;
            if (c is Image image) return image.sprite != null ? " <" + image.sprite.name + ">" : string.Empty;
            if (c is AudioSource audio) return audio.isPlaying && audio.clip != null ? " (playing " + audio.clip.name + ")" : string.Empty;
            return string.Empty;
        }

        static string Flat(string s) { return (s ?? string.Empty).Replace("\r", string.Empty).Replace("\n", " | "); }
    }
}
