// The example: the host's part and no more. It opens the first scene, reads one step a line from
// standard input, runs it, and prints what the screen and speakers would show.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SuspiriaProfundis;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Drives the game from text lines. Main opens the first scene through Scenes.Play, then reads
    /// lines until input ends or Engine.quit is set. It passes each line to Step and prints
    /// Screen's report afterwards, including after a line that could not be read. Step reads its
    /// words from left to right. Hover, click and button act on UI objects straight away, while key
    /// names and the mouse move are collected and handed to Engine.Hold before Engine.Run advances
    /// time. Screen looks up objects by name to report the player, camera, UI, audio, sky and
    /// world.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Scenes.Play();
            string line;
            // Engine.quit is checked before the next line is read, so a step that quits ends the
            // loop after its report is printed.
            while (!Engine.quit && (line = System.Console.ReadLine()) != null)
            {
                try
                {
                    // If Step throws partway, earlier hover, click or button words have already
                    // acted, but Hold and Run are skipped, so no time passes for that line.
                    Step(line);
                }
                catch (System.Exception e) when (e is System.ArgumentException || e is System.FormatException || e is System.IndexOutOfRangeException)
                {
                    // Only three kinds of error are reported here and the loop goes on. These are
                    // unknown key names from Enum.Parse, bad numbers or a non-letter key, and a
                    // word such as "mouse" with too few words after it. Any other exception ends
                    // Main.
                    System.Console.WriteLine($"cannot read \"{line}\": {e.Message}");
                }
                // The report is printed after every line, whether or not the line was read
                // successfully.
                System.Console.WriteLine(Screen());
            }
        }

        // One step: the keys held (KeyCode names), "mouse X Y" moved on its first frame, "hover N" or
        // "click N" on the Nth choice, "button Label" on the prompt, and "for S" seconds (0.1 if not said).
        public static void Step(string line)
        {
            var keys = new List<KeyCode>();
            Vector2 mouse = Vector2.zero;
            float seconds = 0.1f;
            // Runs of spaces give no empty words. An empty line therefore holds nothing and runs
            // 0.1 s with no keys.
            string[] words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < words.Length; i++)
            {
                switch (words[i])
                {
                    case "mouse":
                        // Each ++i consumes the next word, and C# evaluates arguments left to
                        // right. For example, "mouse 5 -3" gives (5, -3).
                        mouse = new Vector2(Number(words[++i]), Number(words[++i]));
                        break;
                    case "for":
                        // If "for" appears twice, the last value wins.
                        seconds = Number(words[++i]);
                        break;
                    case "hover":
                        // Choices are numbered from 1, so "hover 1" is the first
                        // IPointerEnterHandler that Engine.All yields.
                        Hover((int)Number(words[++i]));
                        break;
                    // Click hovers the choice first, then invokes the Button on the same object. A
                    // number with no matching choice does nothing.
                    case "click":
                        (Hover((int)Number(words[++i])) as Component)?.GetComponent<Button>().onClick.Invoke();
                        break;
                    case "button":
                        string label = words[++i];
                        // The label must match the object's name, which Scenes.Buttons sets to the
                        // button label. It is a single word, because the line is split on spaces,
                        // and an unknown label does nothing.
                        PromptButtons().FirstOrDefault(b => b.gameObject.name == label)?.onClick.Invoke();
                        break;
                    default:
                        // Enum.Parse also accepts numeric text. Without this check, a word like 5
                        // would become whichever KeyCode has that value.
                        if (!char.IsLetter(words[i][0]))
                            throw new System.FormatException("a key is named, as W or Alpha1");
                        keys.Add(System.Enum.Parse<KeyCode>(words[i]));
                        break;
                }
            }
            // Held keys and mouse movement are set before Run, so they apply during the whole span
            // of seconds.
            Engine.Hold(keys, mouse);
            Engine.Run(seconds);
        }

        /// <summary>
        /// Invariant culture makes "0.5" parse the same way whatever the machine's locale is.
        /// </summary>
        private static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

        private static IPointerEnterHandler Hover(int number)
        {
            // The lookup is 1-based. "hover 0", a negative number or one past the count gives
            // index -1 or beyond the end, which yields null, and nothing is hovered.
            IPointerEnterHandler choice = Engine.All<IPointerEnterHandler>().ElementAtOrDefault(number - 1);
            choice?.OnPointerEnter(new PointerEventData());
            return choice;
        }

        /// <summary>
        /// Dialogue choices carry a ChoiceButton, so this leaves only the prompt's own buttons.
        /// </summary>
        private static IEnumerable<Button> PromptButtons() => Engine.All<Button>().Where(b => b.GetComponent<ChoiceButton>() == null);

        /// <summary>
        /// Returns the first object with that name in Engine.All's order, or null. Names used more
        /// than once, such as "Text", resolve to that first one.
        /// </summary>
        public static GameObject Find(string name) => Engine.All<Transform>().FirstOrDefault(t => t.gameObject.name == name)?.gameObject;

        /// <summary>
        /// Has no null check. Callers confirm an optional object is present with Find before
        /// reading its text.
        /// </summary>
        private static string TextOf(string name) => Find(name).GetComponent<TextMeshProUGUI>().text;

        public static string Screen()
        {
            var lines = new List<string>();
            PlayerManager player = Object.FindObjectOfType<PlayerManager>();
            Vector3 look = Object.FindObjectOfType<CameraManager>().rotateLayer.rotation.eulerAngles;
            // Pitch is turned from 0–360 into a signed angle: 350 prints as -10 and 20 stays 20.
            lines.Add($"[{Time.time:0.00}s] {Engine.scene}: player at {player?.transform.position}, facing {look.y:0}, pitch {(look.x > 180 ? look.x - 360 : look.x):0}");
            if (Find("Box") != null)
                lines.Add($"  aim: [{TextOf("Aim")}]");
            // The console line appears only while the console's Animator is in the "ConsoleOn"
            // state.
            if (Find("Console").GetComponent<Animator>().state == "ConsoleOn")
                lines.Add($"  console: {TextOf("ConsoleText")}");
            if (Find("Prompt") != null)
                lines.Add($"  prompt: {TextOf("PromptText")} " + string.Join(" ", PromptButtons().Select(b => $"[{b.gameObject.name}]")));
            if (Find("DialogueScreen") != null)
            {
                foreach (HistoryText history in Engine.All<HistoryText>())
                    lines.Add($"  | {history.nameObject.text}: {history.textObject.text}");
                lines.Add($"  {TextOf("Name")}: {TextOf("Line")}");
                foreach (ChoiceText choice in Engine.All<ChoiceText>())
                    lines.Add($"  {(choice.choiceObject.color == Scenes.Selected ? ">" : " ")} {choice.numberObject.text} {choice.choiceObject.text}");
            }
            // Only enabled Leaf images are listed, with the "Leaf" prefix removed, so "Leaf3"
            // prints as "3".
            lines.Add($"  eyes: {Find("Eyes").GetComponent<Animator>().state}; leaves: "
                + string.Join(" ", Engine.All<Image>().Where(i => i.gameObject.name.StartsWith("Leaf") && i.enabled).Select(i => i.gameObject.name.Substring(4))));
            AudioSource music = Object.FindObjectOfType<GameManager>().GetComponent<AudioSource>();
            // MusicVolume is read in decibels from the mixer that Scenes.Play created.
            Scenes.mixer.GetFloat("MusicVolume", out float volume);
            lines.Add($"  music: {(music.isPlaying ? music.clip.name : "none")} at {volume:0.0} dB; sounds: "
                + string.Join(" ", Engine.All<AudioSource>().Where(a => a.isPlaying && a != music).Select(a => a.clip.name)));
            if (RenderSettings.skybox != null)
                lines.Add($"  sky: {RenderSettings.skybox.name}, fog ({RenderSettings.fogColor.r}, {RenderSettings.fogColor.g}, {RenderSettings.fogColor.b}) at {RenderSettings.fogDensity}, {Find("Weather").GetComponent<Volume>().profile.name}");
            var world = new List<string>();
            world.AddRange(new[] { "RoomA", "RoomB", "Turtle" }.Where(n => Find(n) != null));
            world.AddRange(Engine.All<Animator>().Where(a => a.gameObject.name.StartsWith("Flyer") && a.enabled).Select(a => a.gameObject.name + " flying"));
            // Counts objects named "RoadPiece(Clone)", the name Unity gives to instances of the
            // RoadPiece prefab.
            int road = Engine.All<Transform>().Count(t => t.gameObject.name == "RoadPiece(Clone)");
            if (road > 0)
                world.Add($"{road} road pieces");
            Animator spider = Find("Spider").GetComponent<Animator>();
            // The spider reads "walking" when its Animator's Walking bool is set. "pawed" is the
            // number of entries in its Animator's triggers.
            world.Add($"spider {(spider.GetBool("Walking") ? "walking" : "grazing")} at {spider.transform.position}, pawed {spider.triggers.Count}x");
            lines.Add("  world: " + string.Join(", ", world));
            if (Engine.quit)
                lines.Add("The game quits.");
            return string.Join("\n", lines);
        }
    }
}
