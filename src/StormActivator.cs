/*
 * The first time an object tagged Player enters this trigger, switches the scene to rain: a new
 * skybox, fog colour and density, post-processing profile, and ambient sounds.
 */
using UnityEngine;
using UnityEngine.Rendering;

namespace SuspiriaProfundis
{
    public class StormActivator : MonoBehaviour
    {
        [SerializeField] private LevelAudioManager levelAudio;
        [SerializeField] private Material rainSky;
        [SerializeField] private Volume volume;
        [SerializeField] private VolumeProfile rainProfile;

        [SerializeField] private AudioSource onAudio;
        [SerializeField] private AudioSource offAudio;
        [SerializeField] private Color fogColor;
        private void OnTriggerEnter(Collider other)
        {
            if (other.tag == "Player")
            {
                RenderSettings.skybox = rainSky;
                RenderSettings.fogColor = fogColor;
                RenderSettings.fogDensity = .1f;
                // Stopping and then starting restarts the track from the beginning with the given
                // clip.
                levelAudio.SetMusic(false, Soundtrack.daorNepo);
                levelAudio.SetMusic(true, Soundtrack.daorNepo);
                volume.profile = rainProfile;
                onAudio.Play();
                offAudio.Stop();
                // Destroying only this component keeps the object but stops the trigger from
                // firing again.
                Destroy(this);
            }
        }
    }
}
