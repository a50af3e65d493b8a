// The host: does Unity's part for the game (registers the scenes, loads "Start", runs the frames) and answers typed
// commands, one a line, by running frames and printing the screen. See README for the commands.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Console.WriteLine(Boot());
            string line;
            while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length == 0) continue;
                Console.WriteLine("> " + line);
                Console.WriteLine(Do(line));
            }
            if (Host.QuitRequested) Console.WriteLine("(the game quit)");
        }

        // Points the game at the server stand-in (unless GAME_SERVER_URL is set), loads "Start" and runs the title.
        public static string Boot()
        {
            if (System.Environment.GetEnvironmentVariable("GAME_SERVER_URL") == null)
                System.Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:3000");
            Scenes.Register();
            UnityEngine.SceneManagement.SceneManager.LoadScene("Start");
            Host.Run(30f);
            return Screen();
        }

        // Runs one command and returns the screen after it (or what went wrong).
        public static string Do(string line)
        {
            var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            string arg = words.Length > 1 ? words[1] : null;
            switch (words[0])
            {
                case "key":
                    if (arg == null) Host.PressAnyKey();
                    else Host.PressKey(Enum.Parse<KeyCode>(arg)); // a key by its name: key Tab
                    break;
                case "click":
                case "rclick":
                case "hover":
                case "leave":
                case "type":
                case "drag":
                    var target = Find(arg);
                    if (target == null) return "no object at " + arg;
                    // click <path> <under>: what is under the pointer when target covers it (a carried item, a tutorial's
                    // overlay); hover the same; drag <cover> <from> <to> through a cover.
                    var paths = words[0] == "type" || words.Length < 3 ? new string[0] : words[2].Split(' ');
                    var unders = paths.Select(Find).ToArray();
                    if (unders.Contains(null)) return "no object at " + words[2];
                    var under = unders.FirstOrDefault();
                    if (words[0].EndsWith("click") && !Pointer.Click(target, under, words[0] == "click" ? PointerEventData.InputButton.Left
                        : PointerEventData.InputButton.Right)) return "nothing takes a click at " + arg;
                    if (words[0] == "hover") Pointer.Enter(target, under);
                    if (words[0] == "leave") Pointer.Exit(target);
                    if (words[0] == "type" && !Pointer.Type(target, words.Length > 2 ? words[2] : "")) return "no input at " + arg;
                    if (words[0] == "drag" && unders.Length == 0) return "no object at ";
                    if (words[0] == "drag" && unders.Length == 1) Pointer.Drag(target, unders[0]);
                    if (words[0] == "drag" && unders.Length > 1) Pointer.Drag(unders[0], unders[1], target);
                    break;
                case "wait":
                    Host.Run(float.Parse(arg ?? "1", System.Globalization.CultureInfo.InvariantCulture));
                    return Screen();
                case "screen":
                    return Screen();
                case "quit":
                    Host.QuitRequested = true;
                    return "bye";
                default:
                    return "commands: key [name], click <path> [<under>], rclick <path>, hover <path> [<under>], leave <path>, drag [<over>] <from> <to>, type <path> <text>, wait <seconds>, screen, quit";
            }
            Settle();
            return Screen();
        }

        // Frames for replies and short animations: 0.5 s, then on until nothing on the screen (texts, states, colours
        // but those that loop for ever) has changed for 0.3 s, at most 30 s (a note stays 2 s, so it is still seen).
        public static void Settle()
        {
            Host.Run(0.5f);
            string last = Look();
            float still = 0, end = UnityEngine.Time.time + 30f;
            while (still < 0.3f && UnityEngine.Time.time < end && !Host.QuitRequested)
            {
                Host.Frame();
                string now = Look();
                still = now == last ? still + UnityEngine.Time.deltaTime : 0;
                last = now;
            }
        }

        static string Look() => ScreenPrint.Print() + string.Join(",", UnityEngine.Object.FindObjectsOfType<Graphic>()
            .Where(g => g.enabled && g.gameObject.activeInHierarchy && !Host.Looping(g)).Select(g => $"{g.color.r} {g.color.g} {g.color.b} {g.color.a}"));

        public static string Screen()
        {
            string s = ScreenPrint.Print();
            return s.Length > 0 ? s : "(nothing on the screen)\n";
        }

        // An object by its names from a root, as transform.Find does (without making blank objects); active ones first.
        // "name#n" picks the n-th (from 0) active object of that name, where several share it.
        public static GameObject Find(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            var names = path.Split('/');
            var found = Host.Roots().Where(r => r.name == names[0]);
            foreach (var name in names.Skip(1))
            {
                var nth = name.Split('#');
                found = found.SelectMany(g => Enumerable.Range(0, g.transform.childCount).Select(i => g.transform.GetChild(i).gameObject))
                    .Where(g => g.name == nth[0]);
                if (nth.Length > 1) found = found.Where(g => g.activeInHierarchy).Skip(int.Parse(nth[1])).Take(1);
            }
            return found.OrderBy(g => g.activeInHierarchy ? 0 : 1).FirstOrDefault();
        }
    }
}
