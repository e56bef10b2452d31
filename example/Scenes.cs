// The host's part: builds the scenes' objects in code, as Unity's scene files would, with blank
// placeholders for art and sound.
using System.Collections.Generic;
using SuspiriaProfundis;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Builds, in code, every object the game's scripts expect, and fills their serialized fields
    /// by name through Set. Play resets the Engine and registers a builder for each of six scene
    /// names, paired by index with a soundtrack. It then opens the first scene and adds the
    /// GameManager object with its input, mixer, music source and a SoundtrackManager filled with
    /// named clips. Build lays out the same room for every scene: floor, spawns, player, camera
    /// rig, canvas UI, ambience, a ring of usable things, walk-in triggers and a spider. It hands
    /// all of these to a LevelManager, which a ScenicManager exposes. Clips, materials and profiles
    /// are given only names, which Program.Screen prints back.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// Selected is given to DialogueManager as its selected colour, and Program.Screen compares
        /// against it to mark the current choice, so the two stay in step.
        /// </summary>
        public static readonly Color Plain = new Color(1, 1, 1), Selected = new Color(1, 0.8f, 0.2f);
        /// <summary>
        /// Set by Play and kept here so Program.Screen can read the music volume. It is null until
        /// Play runs.
        /// </summary>
        public static AudioMixer mixer;
        /// <summary>
        /// names and tracks are paired by index. Play reads tracks[i] for every name, so both
        /// arrays must keep the same length and order.
        /// </summary>
        private static readonly string[] names = { "HotelRoom", "Bedroom", "SleepOne", "SleepTwo", "Lake", "Island" };
        private static readonly Soundtrack[] tracks = { Soundtrack.hotel, Soundtrack.backHome, Soundtrack.sleep, Soundtrack.ufo, Soundtrack.outside, Soundtrack.openRoad };

        // Registers the scenes and opens the first one with the GameManager in it.
        public static void Play(string first = "HotelRoom")
        {
            Engine.Reset();
            for (int i = 0; i < names.Length; i++)
            {
                // The name and track are copied into loop locals so each closure captures its own
                // pair. Capturing i instead would make every builder read i after the loop, which
                // equals names.Length, and index past the end.
                string sceneName = names[i];
                Soundtrack track = tracks[i];
                // Build runs later, when the Engine opens that scene, not at registration.
                Engine.scenes[sceneName] = () => Build(sceneName, track);
            }
            Engine.Open(first);
            // GameManager.Start looks up a ScenicManager. The scene opened above must already
            // contain one when Start runs.
            GameObject manager = Make("GameManager", Vector3.zero);
            SoundtrackManager soundtrack = manager.AddComponent<SoundtrackManager>();
            // Each clip is stored on the SoundtrackManager under the field of the same name.
            foreach (string clip in new[] { "withering", "hotel", "bathroom", "openRoad", "daorNepo", "sleep", "outside", "entryway", "ufo", "backHome", "bathBlues" })
                soundtrack.Set(clip, new AudioClip { name = clip });
            mixer = new AudioMixer { name = "Mixer" };
            // This object gets only one AudioSource, the music source, which is why Program.Screen
            // can find the music with GetComponent on GameManager.
            manager.AddComponent<GameManager>().Set("input", manager.AddComponent<InputManager>()).Set("mixer", mixer)
                .Set("musicSource", manager.AddComponent<AudioSource>()).Set("soundtrack", soundtrack);
        }

        // Every scene is the same place: the Lake has the turtle where the others have the bed.
        private static void Build(string sceneName, Soundtrack track)
        {
            // The Lake differs from the other scenes in three ways. It has the boat and turtle
            // instead of the bed, and its door and passage lead back to HotelRoom instead of to
            // the Lake.
            bool lake = sceneName == "Lake";
            // The floor sits on the Ground layer, which PlayerMove's ground mask selects. It is 1
            // thick and centred at -0.5, so its top is at y = 0.
            Solid(Make("Floor", new Vector3(0, -0.5f, 0), layer: "Ground"), new Vector3(80, 1, 80));
            // The array index is the spawn number. Index 1, at z = -14, is the one the boat and
            // the passage ask for through spawnNum.
            Transform[] spawns = { Make("Spawn0", new Vector3(0, 1, 0)).transform, Make("Spawn1", new Vector3(0, 1, -14)).transform };
            Sound(spawns[1].gameObject, "DoorClose");

            // The player is registered as a prefab through Engine.Prefab and tagged Player.
            GameObject player = Engine.Prefab(Make("Player", Vector3.zero, tag: "Player"));
            Rigidbody body = player.AddComponent<Rigidbody>();
            Solid(player, new Vector3(0.8f, 2, 0.8f));
            // The same Orientation child is given to both PlayerLook and PlayerMove.
            Transform orientation = Make("Orientation", Vector3.zero, player.transform).transform;
            PlayerLook look = player.AddComponent<PlayerLook>().Set("orientation", orientation).Set("horiSens", 100f).Set("vertiSens", 100f);
            // LayerMask.GetMask returns an int. The cast makes the stored value a LayerMask.
            PlayerMove move = player.AddComponent<PlayerMove>().Set("ground", (LayerMask)LayerMask.GetMask("Ground")).Set("rb", body)
                .Set("orientation", orientation).Set("feet", Make("Feet", new Vector3(0, -1, 0), player.transform).transform)
                .Set("playerSpeed", 40f).Set("groundDamping", 8f).Set("airDamping", 1f);
            // The Interactable mask matches the layer that Ring puts every usable thing on.
            PlayerInteract interact = player.AddComponent<PlayerInteract>().Set("interactable", (LayerMask)LayerMask.GetMask("Interactable"));
            PlayerAudio steps = player.AddComponent<PlayerAudio>().Set("audioer", Sound(player, "Footsteps")).Set("rb", body);
            player.AddComponent<PlayerManager>().Set("look", look).Set("move", move).Set("interact", interact).Set("audioer", steps)
                .Set("head", Make("Head", new Vector3(0, 0.8f, 0), player.transform).transform);

            // The rig moves while its RotateLayer child turns. Both cameras are children of
            // RotateLayer, and Program.Screen reads the view angles from it.
            CameraManager rig = Make("CameraRig", Vector3.zero).AddComponent<CameraManager>();
            rig.rotateLayer = Make("RotateLayer", Vector3.zero, rig.transform).transform;
            Camera mainCam = Make("MainCamera", Vector3.zero, rig.rotateLayer).AddComponent<Camera>();
            Camera overlayCam = Make("OverlayCamera", Vector3.zero, rig.rotateLayer).AddComponent<Camera>();
            Volume dof = Make("DepthOfField", Vector3.zero).AddComponent<Volume>();
            Volume weather = Make("Weather", Vector3.zero).AddComponent<Volume>();
            // The weather starts on the "Clear" profile. StormActivator is given the same Volume
            // along with the "Rain" profile, and Screen prints whichever profile name is set.
            weather.profile = new VolumeProfile { name = "Clear" };

            // The UI
            var canvasObj = new GameObject("Canvas", typeof(RectTransform));
            ((RectTransform)canvasObj.transform).sizeDelta = new Vector2(1920, 1080);
            Transform canvas = canvasObj.transform;
            // The Text, Choices and Histories panels sit under DialogueScreen, so they share its
            // presence.
            GameObject screen = Panel("DialogueScreen", canvas), textObj = Panel("Text", screen.transform);
            GameObject choices = Panel("Choices", screen.transform), histories = Panel("Histories", screen.transform);
            // The choice and history rows are built without a parent and registered as prefab
            // templates through Engine.Prefab.
            GameObject choiceLine = Engine.Prefab(Panel("Choice", null));
            choiceLine.AddComponent<Button>();
            // The ChoiceButton marker is how Program.PromptButtons tells choice buttons apart from
            // prompt buttons.
            choiceLine.AddComponent<ChoiceButton>();
            ChoiceText choiceText = choiceLine.AddComponent<ChoiceText>();
            choiceText.choiceObject = Text("Text", choiceLine.transform);
            choiceText.numberObject = Text("Number", choiceLine.transform);
            GameObject historyLine = Engine.Prefab(Panel("History", null));
            HistoryText historyText = historyLine.AddComponent<HistoryText>();
            historyText.nameObject = Text("Name", historyLine.transform);
            historyText.textObject = Text("Text", historyLine.transform);
            // The name and line texts are children of the Text panel, named "Name" and "Line",
            // which Program.Screen looks up by those names.
            DialogueManager dialogue = Panel("Dialogue", canvas).AddComponent<DialogueManager>().Set("dialogueScreenObject", screen)
                .Set("textObject", textObj).Set("choicesObject", choices).Set("choiceObject", choiceLine).Set("historiesObject", histories)
                .Set("historyObject", historyLine).Set("nameText", Text("Name", textObj.transform)).Set("dialogueText", Text("Line", textObj.transform))
                .Set("portrait", Panel("Portrait", screen.transform).AddComponent<Image>()).Set("defaultColor", Plain).Set("selectedColor", Selected);
            GameObject consoleObj = Panel("Console", canvas);
            // Animated puts the Animator on the Console object itself. This lets Screen find its
            // state with GetComponent on "Console".
            Console console = consoleObj.AddComponent<Console>().Set("consoleTextObject", Text("ConsoleText", consoleObj.transform)).Set("anim", Animated(consoleObj));
            GameObject prompt = Panel("Prompt", canvas);
            GameObject leaves = Panel("Leaves", canvas);
            LeafUI leafUI = leaves.AddComponent<LeafUI>().Set("isActive", true);
            for (int i = 1; i <= 4; i++)
                leafUI.Set("leaf" + i, Panel("Leaf" + i, leaves.transform).AddComponent<Image>());
            GameObject selectionObj = Panel("SelectionBox", canvas), box = Panel("Box", selectionObj.transform);
            // The selection box starts inactive.
            box.SetActive(false);
            var borders = new RectTransform[4];
            for (int i = 0; i < 4; i++)
                borders[i] = (RectTransform)Panel("Border" + i, box.transform).transform;
            SelectionBox selection = selectionObj.AddComponent<SelectionBox>().Set("theBox", box).Set("text", Text("Aim", box.transform))
                .Set("borders", borders).Set("defaultWidth", 50f).Set("defaultHeight", 50f);
            // The eye Animator lives on the "Eyes" panel, whose state Program.Screen reports.
            UIManager ui = Panel("UI", canvas).AddComponent<UIManager>().Set("dialogue", dialogue).Set("console", console)
                .Set("promptHolder", prompt).Set("promptText", Text("PromptText", prompt.transform)).Set("crosshair", Panel("Crosshair", canvas))
                .Set("eyeAnimator", Animated(Panel("Eyes", canvas))).Set("cursor", new Texture2D { name = "Cursor" }).Set("leaf", leafUI);

            GameObject ambience = Make("Ambience", Vector3.zero);
            AudioSource birds = Sound(ambience, "Birds");
            // The birds source is both a scene audio here and the storm's offAudio below.
            LevelAudioManager levelAudio = ambience.AddComponent<LevelAudioManager>().Set("sceneAudios", new[] { birds, Sound(ambience, "Wind") });
            // One ValueAccessor is shared by the key, the leaves and the level's valuers list.
            ValueAccessor accessor = Make("Values", Vector3.zero).AddComponent<ValueAccessor>();

            // What the player can use, in a ring around the first spawn point, 30 degrees apart
            var activatables = new List<Activatable>();
            // The action indices run from 0 to 6. Choosing "Who are you?" jumps to 2, which shows
            // a line and falls through to the choices at 3. Choosing "Goodnight." jumps to 6, the
            // End.
            Interactable stranger = Ring<Interactable>(0, "Stranger", "Interactable", activatables);
            stranger.Set("character", new Character { screenName = "Stranger", portrait = new Sprite { name = "Stranger" } })
                .Set("sitPosition", Make("Seat", new Vector3(0, 1.6f, 1)).transform)
                .Set("actions", new List<InteractAction>
                {
                    Line("Another guest, at this hour?"),
                    Choices(("Who are you?", 2), ("Where am I?", 4), ("Goodnight.", 6)),
                    Line("Nobody you would remember."),
                    Choices(("Fair enough.", 6), ("Where am I?", 4)),
                    Line("Deeper than you think."),
                    Choices(("Who are you?", 2), ("Goodnight.", 6)),
                    new InteractAction { type = ActionType.End }
                });
            Ring<PickupKey>(30, "Key", "Untagged", activatables).Set("accessor", accessor).Set("whichKey", "RoomKey");
            Ring<PickupLeaf>(60, "Leaf", "Untagged", activatables).Set("leaf", leafUI).Set("accessor", accessor).Set("whichLeaf", 1);
            // The Note is tagged ConsoleActivate and shows its text in the console for 3 seconds.
            Ring<ConsoleActivator>(90, "Note", "ConsoleActivate", activatables).Set("text", "Checkout was at noon. Yesterday.").Set("duration", 3f);
            SoundActivator radio = Ring<SoundActivator>(120, "Radio", "Untagged", activatables);
            radio.Set("audioSource", Sound(radio.gameObject, "Static"));
            // Both flyers start with their Animators disabled. Screen lists a flyer as flying only
            // when its Animator is enabled.
            Ring<FlyerActivator>(150, "Flyers", "Untagged", activatables).Set("thing1", Flyer("Flyer1")).Set("thing2", Flyer("Flyer2"));
            // The RoadPiece object registered here is the template that Program.Screen later
            // counts clones of.
            Ring<OpenRoad>(180, "Road", "Untagged", activatables).Set("leObject", Engine.Prefab(Make("RoadPiece", Vector3.zero)))
                .Set("offsetZ", true).Set("zOffsetF", 10f).Set("zOffsetB", 10f).Set("zCountF", 2).Set("zCountB", 1);
            SceneActivatable door = Ring<SceneActivatable>(210, "Door", "SceneActivate", activatables);
            // The door leads to the Lake from every other scene, and from the Lake back to
            // HotelRoom, with a creak sound on the door itself.
            door.Set("sceneName", lake ? "HotelRoom" : "Lake").Set("newThing", true).Set("changeMusic", true).Set("sound", Sound(door.gameObject, "DoorCreak"));
            LevelManager level = Make("Level", Vector3.zero).AddComponent<LevelManager>();
            if (lake)
            {
                // The boat ride goes to the Island at spawn 1.
                BoatThing boat = Make("Boat", Vector3.zero).AddComponent<BoatThing>().Set("sceneName", "Island").Set("spawnNum", 1);
                GameObject turtle = Make("Turtle", new Vector3(-3, 0.5f, -3));
                // The turtle starts inactive and is handed to the water activatable.
                turtle.SetActive(false);
                Ring<TurtActivator>(240, "Water", "PanelActivate2", activatables).Set("ui", ui).Set("boatThing", boat).Set("turt", turtle.AddComponent<Turtle>());
                // The prompt buttons Ride and Cancel call the boat directly. These labels are what
                // "button Ride" in Program.Step matches.
                Buttons(prompt, ("Ride", boat.Ride), ("Cancel", boat.Cancel));
                level.Set("boatThing", boat);
            }
            else
            {
                SleepThing sleep = Make("Sleep", Vector3.zero).AddComponent<SleepThing>();
                // The bed is tagged PanelActivate, while the Lake's water uses PanelActivate2.
                Ring<BedActivatable>(240, "Bed", "PanelActivate", activatables).Set("ui", ui).Set("sleepThing", sleep).Set("question", "Go to bed?");
                // The three prompt buttons are bound to SleepThing's Rest, Sleep and Cancel.
                Buttons(prompt, ("Rest", sleep.Rest), ("Sleep", sleep.Sleep), ("Cancel", sleep.Cancel));
                level.Set("sleepThing", sleep);
            }
            // RoadDoor is built without Ring, so it gets no collider or ring place. It is added to
            // the list by hand and serves as the road leaf's sceneChanger.
            SceneActivatable roadDoor = Make("RoadDoor", Vector3.zero, tag: "SceneActivate").AddComponent<SceneActivatable>()
                .Set("sceneName", "Island").Set("newThing", true).Set("changeMusic", true);
            activatables.Add(roadDoor);
            // The road leaf is leaf 2 and carries a sprite and a LeafMesh child.
            PickupLeaf roadLeaf = Ring<PickupLeaf>(270, "Road leaf", "Untagged", activatables);
            roadLeaf.Set("leaf", leafUI).Set("sprite", roadLeaf.gameObject.AddComponent<SpriteRenderer>()).Set("accessor", accessor)
                .Set("thingMesh", Make("LeafMesh", Vector3.zero, roadLeaf.transform)).Set("sceneChanger", roadDoor).Set("whichLeaf", 2).Set("isRoad", true);

            // What the player walks into
            GameObject stormObj = Trigger("Storm", new Vector3(0, 1, 8), new Vector3(8, 2, 1));
            // Walking into the storm strip at z = 8 is given the RainSky material, the Rain
            // profile, a rain sound and a grey fog colour.
            stormObj.AddComponent<StormActivator>().Set("levelAudio", levelAudio).Set("rainSky", new Material { name = "RainSky" })
                .Set("volume", weather).Set("rainProfile", new VolumeProfile { name = "Rain" }).Set("onAudio", Sound(stormObj, "Rain"))
                .Set("offAudio", birds).Set("fogColor", new Color(0.3f, 0.3f, 0.35f));
            GameObject roomA = Make("RoomA", new Vector3(-4, 0, -10)), roomB = Make("RoomB", new Vector3(4, 0, -10));
            GameObject thingsA = Make("RoomAThings", Vector3.zero), thingsB = Make("RoomBThings", Vector3.zero);
            // Room A and its things start inactive while Room B stays active. The hallway trigger
            // receives A as roomActive and B as roomDeactive.
            roomA.SetActive(false);
            thingsA.SetActive(false);
            Trigger("Hallway", new Vector3(0, 1, -7), new Vector3(8, 2, 1)).AddComponent<HallwayController>()
                .Set("roomActive", roomA).Set("roomDeactive", roomB).Set("activatorsActive", thingsA).Set("activatorsDecative", thingsB);
            // The passage is 8 units east and uses spawn 1. It is also the only entry in the
            // level's levelMovers list.
            SceneAutoActive passage = Trigger("Passage", new Vector3(8, 1, 0), new Vector3(1, 2, 8)).AddComponent<SceneAutoActive>()
                .Set("sceneName", lake ? "HotelRoom" : "Lake").Set("spawnNum", 1);
            // The Abyss trigger, 8 units west, carries the die component.
            Trigger("Abyss", new Vector3(-8, 1, 0), new Vector3(1, 2, 8)).AddComponent<die>();

            GameObject spider = Make("Spider", new Vector3(20, 0.5f, 20));
            spider.AddComponent<Collider>();
            Rigidbody spiderBody = spider.AddComponent<Rigidbody>();
            // Linear damping of 5 is applied to the spider's Rigidbody.
            spiderBody.linearDamping = 5;
            // The two grazing spots lie 8 units from the spider's start, one along z and one along
            // x.
            spider.AddComponent<SpiderGuy>().Set("rb", spiderBody).Set("anim", spider.AddComponent<Animator>())
                .Set("grazingSpots", new[] { Make("Spot1", new Vector3(20, 0.5f, 28)).transform, Make("Spot2", new Vector3(28, 0.5f, 20)).transform });

            // The LevelManager receives every object built above, including the spawn array and
            // the scene's soundtrack.
            level.Set("playerObj", player).Set("cam", rig).Set("actualCam", mainCam).Set("overyLay", overlayCam).Set("dofVolume", dof)
                .Set("canvas", canvasObj.AddComponent<Canvas>()).Set("selectionBox", selection).Set("levelAudio", levelAudio).Set("spawnPoint", spawns)
                .Set("valuers", new List<ValueAccessor> { accessor }).Set("activatables", activatables)
                .Set("levelMovers", new List<SceneAutoActive> { passage }).Set("levelTrack", track);
            ScenicManager scenic = Make("Scenic", Vector3.zero).AddComponent<ScenicManager>();
            // GameManager.LevelStart wires and starts the level only when gameLevel is true.
            scenic.gameLevel = true;
            scenic.level = level;
        }

        /// <summary>
        /// LayerMask.NameToLayer turns the layer name into its index. SetParent with false keeps
        /// the local values, so the position given is relative to the parent when there is one.
        /// </summary>
        private static GameObject Make(string name, Vector3 place, Transform parent = null, string layer = "Default", string tag = "Untagged")
        {
            var obj = new GameObject(name) { tag = tag, layer = LayerMask.NameToLayer(layer) };
            obj.transform.SetParent(parent, false);
            obj.transform.localPosition = place;
            return obj;
        }

        /// <summary>
        /// Panels get a RectTransform for the UI and no position.
        /// </summary>
        private static GameObject Panel(string name, Transform parent)
        {
            var obj = new GameObject(name, typeof(RectTransform));
            obj.transform.SetParent(parent, false);
            return obj;
        }

        private static TextMeshProUGUI Text(string name, Transform parent) => Panel(name, parent).AddComponent<TextMeshProUGUI>();

        /// <summary>
        /// Each source gets an empty clip carrying only a name. Program.Screen prints the clip
        /// names of sources that are playing.
        /// </summary>
        private static AudioSource Sound(GameObject obj, string clip)
        {
            AudioSource source = obj.AddComponent<AudioSource>();
            source.clip = new AudioClip { name = clip };
            return source;
        }

        /// <summary>
        /// Sets the Collider's size directly; Trigger and Ring reuse this.
        /// </summary>
        private static Collider Solid(GameObject obj, Vector3 size)
        {
            Collider box = obj.AddComponent<Collider>();
            box.size = size;
            return box;
        }

        private static GameObject Trigger(string name, Vector3 place, Vector3 size)
        {
            GameObject obj = Make(name, place);
            Solid(obj, size).isTrigger = true;
            return obj;
        }

        /// <summary>
        /// Converts degrees to radians and places the object 2 units from the origin at height 1.8.
        /// For example, 90° gives (2, 1.8, 0) and 180° gives about (0, 1.8, -2). Each thing goes on
        /// the Interactable layer with a 0.5 trigger box, takes its label as activatableName and is
        /// appended to the level's list.
        /// </summary>
        private static T Ring<T>(float degrees, string label, string tag, List<Activatable> activatables) where T : Activatable
        {
            float angle = degrees * System.MathF.PI / 180;
            GameObject obj = Make(label, new Vector3(2 * System.MathF.Sin(angle), 1.8f, 2 * System.MathF.Cos(angle)), layer: "Interactable", tag: tag);
            Solid(obj, new Vector3(0.5f, 0.5f, 0.5f)).isTrigger = true;
            T thing = obj.AddComponent<T>();
            thing.activatableName = label;
            activatables.Add(thing);
            return thing;
        }

        /// <summary>
        /// The Animator is added to the same object and given to the Animationer.
        /// </summary>
        private static Animationer Animated(GameObject obj) => obj.AddComponent<Animationer>().Set("animator", obj.AddComponent<Animator>());

        private static Animator Flyer(string name)
        {
            Animator flyer = Make(name, new Vector3(-10, 5, -10)).AddComponent<Animator>();
            // The flyer starts disabled, and Program.Screen reports it only once it is enabled.
            flyer.enabled = false;
            return flyer;
        }

        /// <summary>
        /// Each button's object is named after its label, which is how Program.Step's "button" word
        /// finds it. A "Label" text child shows the same label.
        /// </summary>
        private static void Buttons(GameObject prompt, params (string label, UnityAction handler)[] buttons)
        {
            foreach ((string label, UnityAction handler) in buttons)
            {
                GameObject button = Panel(label, prompt.transform);
                button.AddComponent<Button>().onClick.AddListener(handler);
                Text("Label", button.transform).text = label;
            }
        }

        private static InteractAction Line(string text) =>
            new InteractAction { type = ActionType.Dialogue, dialogue = new DialogueAction { text = text } };

        /// <summary>
        /// Each choice's position in the list is its choice number, starting at 0. next is the
        /// index into the Interactable's actions that the choice jumps to.
        /// </summary>
        private static InteractAction Choices(params (string text, int next)[] choices)
        {
            var action = new ChoiceAction();
            foreach ((string text, int next) in choices)
                action.choices.Add(new Choice { text = text, nextAction = next });
            return new InteractAction { type = ActionType.Choice, choice = action };
        }
    }
}
