/*
 * Runs a level scene. Once AssignManagers has handed in the managers, LevelStartup wires UI, audio
 * and every activatable, spawns the player at the spawn point stored in GameValues, and chooses
 * how audio starts based on how the previous scene ended. After startup, Update and FixedUpdate
 * drive input, camera, player and menu input in a fixed order. LevelEndup leaves the level and
 * records in GameValues whether the next scene should fade in and restart music.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering;
using UnityEngine.Audio;

namespace SuspiriaProfundis
{

    public class LevelManager : MonoBehaviour
    {
        [SerializeField] private GameObject playerObj;
        [SerializeField] private CameraManager cam;
        [SerializeField] private Camera actualCam;
        [SerializeField] private Camera overyLay;
        [SerializeField] private Volume dofVolume;
        [SerializeField] private Canvas canvas;
        [SerializeField] private SelectionBox selectionBox;
        [SerializeField] private LevelAudioManager levelAudio;
        [SerializeField] private Transform[] spawnPoint;
        [SerializeField] private List<ValueAccessor> valuers = new List<ValueAccessor>();
        [SerializeField] private List<Activatable> activatables = new List<Activatable>(); 
        [SerializeField] private List<SceneAutoActive> levelMovers = new List<SceneAutoActive>();
        [SerializeField] private SleepThing sleepThing;
        [SerializeField] private BoatThing boatThing;
        [SerializeField] private Soundtrack levelTrack;
        [SerializeField] private bool noGravity;
        /// <summary>
        /// These are all null until AssignManagers runs, so it must be called before LevelStartup.
        /// </summary>
        private GameValues values;
        private InputManager input;
        private AudioMixer mixer;
        private UIManager ui;
        private AudioSource levelAudioSource;
        private SoundtrackManager soundtrack;
        private PlayerManager player;
        /// <summary>
        /// Gates Update and FixedUpdate so that nothing is driven before LevelStartup has finished.
        /// </summary>
        private bool initialized;
        /// <summary>
        /// The UI's seeking and not-seeking events toggle this flag; while it is true, Update also
        /// forwards menu input to the UI.
        /// </summary>
        private bool seekingUIInput;


        public void AssignManagers(GameValues nValues, InputManager nInput, AudioMixer nMixer, UIManager nUI, AudioSource nLevelSource, SoundtrackManager nSoundtrack)
        {
            values = nValues;
            input = nInput;
            mixer = nMixer;
            ui = nUI;
            levelAudioSource = nLevelSource;
            soundtrack = nSoundtrack;
        }

        /// <summary>
        /// Returns null until LevelStartup has spawned the player.
        /// </summary>
        public PlayerManager ReturnPlayerLazy()
        {
            return player;
        }


        public void LevelStartup()
        {
            levelAudio.AssignSource(soundtrack, levelAudioSource);
            ui.UIStartup(values, input, actualCam, overyLay, dofVolume);
            // Hooking these events lets the UI switch this manager's menu-input polling on and
            // off.
            ui.seekingInput.AddListener(UIInputOn);
            ui.notSeekingInput.AddListener(UIInputOff);

            foreach(Activatable activatableThing in activatables)
            {
                // The tag decides which type the activatable is cast to and which managers it
                // receives, so each tag must match the component's actual type for the cast to
                // succeed.
                if(activatableThing.tag == "Interactable")
                {
                    Interactable interacter = activatableThing as Interactable;
                    interacter.Initialize();
                    interacter.AssignManagers(input, ui);
                }
                else if(activatableThing.tag == "SceneActivate")
                {
                    SceneActivatable sceneActivater = activatableThing as SceneActivatable;
                    sceneActivater.Initialize();
                    sceneActivater.AssignManagers(values, this);
                }
                else if (activatableThing.tag == "ConsoleActivate")
                {
                    ConsoleActivator consoleActivater = activatableThing as ConsoleActivator;
                    consoleActivater.Initialize();
                    consoleActivater.AssignManagers(ui);
                }
                else
                {
                    activatableThing.Initialize();
                }

                // Startup activation happens after initialization and manager assignment, within
                // the same iteration.
                if(activatableThing.activateOnStartup)
                {
                    activatableThing.PublicActivate();
                }
            }

            foreach(SceneAutoActive autoActive in levelMovers)
            {
                autoActive.AssignManagers(values, this);
            }

            // The player is spawned as a child of the chosen spawn point, so GetSpawn's value must
            // be a valid index into spawnPoint.
            player = Instantiate(playerObj, spawnPoint[values.GetSpawn()]).GetComponent<PlayerManager>();
            AudioSource spawnSound;
            if (spawnPoint[values.GetSpawn()].gameObject.TryGetComponent<AudioSource>(out spawnSound))
            {
                spawnSound.Play();
            }
            
            cam.CameraStartup(player.GetHead());
            // The spawn point's rotation becomes the starting look direction, and the inverse of
            // noGravity becomes the player's gravity setting.
            player.PlayerStartup(input, cam, selectionBox, spawnPoint[values.GetSpawn()].rotation, !noGravity);
            selectionBox.SelectionStartup(canvas, actualCam);

            // sceneStart holds the newThing and changeMusic flags saved by the previous
            // LevelEndup. The first scene, or a scene reached with newThing true, opens with the
            // faded audio startup.
            if(values.firstScene || values.sceneStart[0])
            {
                StartCoroutine(AudioStartup());
            }
            else
            {
                // Without newThing, music restarts only when the previous scene asked for a
                // change. The player is then enabled at once and detached from the spawn point.
                if(values.sceneStart[1])
                {
                    levelAudio.SetMusic(true, levelTrack);
                }
                ui.NeutralEyes();
                levelAudio.SetSceneAudio(true);
                player.PlayerActivate();
                player.transform.parent = null;
            }
            

            if(sleepThing != null)
            {
                sleepThing.AssignManagers(values, this);
            }

            if(boatThing != null)
            {
                boatThing.AssignManagers(values, this);
            }
            

            // Set only after all wiring, so Update never runs on a half-built level. firstScene is
            // cleared so that later scenes use sceneStart instead.
            initialized = true;
            values.firstScene = false;

            // Accessors receive GameValues last; only those tagged standaloneChecker run Check
            // immediately.
            foreach(ValueAccessor valueAccess in valuers)
            {
                valueAccess.values = values;
                if(valueAccess.tag == "standaloneChecker")
                {
                    valueAccess.Check();
                }
            }
        }

        /// <summary>
        /// Waits one physics step, silences both mixer groups, and starts music and scene audio
        /// from that silence. Log10(0.0001) times 20 is -80, which is the decibel value set here.
        /// </summary>
        private IEnumerator AudioStartup()
        {
            yield return new WaitForFixedUpdate();
            ui.CloseEye(false);
            mixer.SetFloat("MusicVolume", Mathf.Log10(0.0001f) * 20);
            mixer.SetFloat("SFXVolume", Mathf.Log10(0.0001f) * 20);
            levelAudio.SetMusic(true, levelTrack);
            levelAudio.SetSceneAudio(true);
            // Both fades start in parallel, and the player is enabled one second after they begin.
            StartCoroutine(FadeMixerGroup.StartFade(mixer, "MusicVolume", 3, 1f, 0.2f));
            StartCoroutine(FadeMixerGroup.StartFade(mixer, "SFXVolume", 3, 1f, 0.2f));
            yield return new WaitForSeconds(1);
            player.PlayerActivate();

        }

        /// <summary>
        /// The player is disabled first, so no input acts during the exit.
        /// </summary>
        public void LevelEndup(string nScene, bool newThing, bool changeMusic)
        {
            player.PlayerActivate(false);
            // Stored so the next LevelStartup can read whether to fade in and whether to change
            // music.
            values.sceneStart = new bool[2] {newThing, changeMusic };
            if (newThing)
            {
                StartCoroutine(SceneEnder(nScene));
            }
            else
            {
                // On a direct load without a music change, the current playback point is kept in
                // GameValues.
                if(!changeMusic)
                {
                    values.musicLeftOff = levelAudio.GetMusicPoint();
                }
                SceneManager.LoadScene(nScene);
            }
        }

        /// <summary>
        /// Closes the eye, starts fading both mixer groups, and loads the scene two seconds later.
        /// </summary>
        private IEnumerator SceneEnder(string nScene)
        {
            ui.CloseEye(true);
            StartCoroutine(FadeMixerGroup.StartFade(mixer, "MusicVolume", 1.5f, 0, 0));
            StartCoroutine(FadeMixerGroup.StartFade(mixer, "SFXVolume", 1.5f, 0, 0));
            yield return new WaitForSeconds(2);
            SceneManager.LoadScene(nScene);
        }


        private void Update()
        {
            if(initialized)
            {
                // Input is refreshed first, so the camera, player and UI all read this frame's
                // values.
                input.InputUpdate();
                if (cam.Initialized())
                    cam.CameraUpdate();

                if (player.Initialized())
                    player.PlayerUpdate();

                if (seekingUIInput)
                    ui.ChoiceInputUpdate();
            }
        }
        private void FixedUpdate()
        {
            if (initialized)
            {
                
                // Rigidbody movement runs here, at the physics rate, rather than in Update.
                if (player.Initialized())
                    player.PlayerFixedUpdate();
            }
        }

        private void UIInputOn()
        {
            seekingUIInput = true;
        }

        private void UIInputOff()
        {
            seekingUIInput = false;
        }
    }
}
