/*
 * A persistent object that sets up each game level as it opens. Start keeps it across scene loads,
 * creates the single GameValues shared by every level, subscribes to sceneLoaded and starts the
 * current level. Each later load repeats LevelStart.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

namespace SuspiriaProfundis
{
    public class GameManager : MonoBehaviour
    {
        [SerializeField] private InputManager input;
        [SerializeField] private AudioMixer mixer;
        [SerializeField] private AudioSource musicSource;
        [SerializeField] private SoundtrackManager soundtrack;
        private GameValues values;

        void Start()
        {
            DontDestroyOnLoad(gameObject);
            values = new GameValues();
            SceneManager.sceneLoaded += LevelLoaded;
            LevelStart();
        }

        private void LevelLoaded(Scene scene, LoadSceneMode mode)
        {
            LevelStart();
        }

        private void LevelStart()
        {
            // Every scene must contain a ScenicManager. Only one marked gameLevel gets the shared
            // managers before its LevelStartup runs.
            ScenicManager scenic = FindObjectOfType<ScenicManager>();
            if (scenic.gameLevel)
            {
                UIManager ui = FindObjectOfType<UIManager>();
                scenic.level.AssignManagers(values, input, mixer, ui, musicSource, soundtrack);
                scenic.level.LevelStartup();
            }
        }
    }
}
