// Stand-in for the Unity engine's components and settings that show or play something. Nothing is
// drawn or heard: what a screen or speaker would give stays readable state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        private float startedAt, from;

        public bool isPlaying { get; private set; }

        // The point reached in the clip, in seconds: it runs on while playing.
        public float time
        {
            get => isPlaying ? from + Time.time - startedAt : from;
            set
            {
                from = value;
                startedAt = Time.time;
            }
        }

        public void Play()
        {
            isPlaying = true;
            startedAt = Time.time;
        }

        public void Stop()
        {
            isPlaying = false;
            from = 0;
        }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public string state { get; private set; }
        public List<string> triggers { get; } = new List<string>();

        public void Play(string stateName) => state = stateName;
        public void SetBool(string boolName, bool value) => bools[boolName] = value;
        public bool GetBool(string boolName) => bools.GetValueOrDefault(boolName);
        public void SetTrigger(string triggerName) => triggers.Add(triggerName);
    }

    public class Camera : Behaviour
    {
        public int cullingMask = -1;
        public float fieldOfView = 60;
        public float aspect = 16f / 9;

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = transform.rotation.Inverse() * (position - transform.position);
            float height = 2 * MathF.Tan(fieldOfView * MathF.PI / 360) * local.z;
            return new Vector3(0.5f + local.x / (height * aspect), 0.5f + local.y / height, local.z);
        }
    }

    public class Canvas : Behaviour { }

    public class SpriteRenderer : Behaviour { }

    public enum CursorLockMode { None, Locked }

    public enum CursorMode { Auto }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;

        /// <summary>
        /// The body is empty, so the stub keeps no cursor image, while Unity replaces the mouse
        /// cursor with the texture at the given hotspot.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
    }

    public static class RenderSettings
    {
        public static Material skybox;
        public static Color fogColor;
        public static float fogDensity;

        internal static void Reset()
        {
            skybox = null;
            fogColor = default;
            fogDensity = 0;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        // The scene is built at the end of the frame.
        public static void LoadScene(string sceneName) => Engine.loading = sceneName;

        internal static void Loaded(string sceneName) => sceneLoaded?.Invoke(new Scene { name = sceneName }, LoadSceneMode.Single);
        internal static void Reset() => sceneLoaded = null;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
                call();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    public static class LayoutRebuilder
    {
        // Layout is drawing: nothing to do here.
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}

namespace UnityEngine.Rendering
{
    public class VolumeProfile : Object { }

    public class Volume : Behaviour
    {
        public VolumeProfile profile;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        /// <summary>
        /// Any name is stored and reported as a success, and GetFloat below returns true for every
        /// name as well; Unity returns false from both when the name is not an exposed parameter of
        /// the mixer.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }

        // An exposed parameter that was never set sits at 0 dB.
        public bool GetFloat(string name, out float value)
        {
            value = parameters.GetValueOrDefault(name);
            return true;
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text;
        public UnityEngine.Color color;
    }
}
