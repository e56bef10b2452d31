/*
 * Controls a level's music source and its list of ambient scene sources. AssignSource must be
 * called before any music method, because the music source and the soundtrack lookup arrive only
 * through it; LevelManager does this at the start of LevelStartup.
 */
using UnityEngine;

namespace SuspiriaProfundis
{
    public class LevelAudioManager : MonoBehaviour
    {
        [SerializeField] private AudioSource[] sceneAudios;
        private SoundtrackManager soundtrack;
        private AudioSource musicSource;
        public void AssignSource(SoundtrackManager nSoundtrack, AudioSource nSource)
        {
            soundtrack = nSoundtrack;
            musicSource= nSource;
        }
        public void SetMusic(bool onOff, Soundtrack track)
        {
            if(onOff)
            {
                // The clip comes from the soundtrack lookup by enum value, and Play starts it from
                // the beginning.
                musicSource.clip = soundtrack.ReturnTrack(track);
                musicSource.Play();
            }
            else
            {
                musicSource.Stop();
            }
                
        }

        /// <summary>
        /// Only moves the playback position; it does not start playback.
        /// </summary>
        public void PlayMusicFromPoint(float point)
        {
            musicSource.time = point;
        }

        public float GetMusicPoint()
        {
            return musicSource.time;
        }

        public void AssignMusic(AudioClip track)
        {
            musicSource.clip = track;
        }
        public void SetSceneAudio(bool onOff)
        {
            foreach(AudioSource audios in sceneAudios)
            {
                if (onOff)
                {
                    audios.Play();
                    
                }
                else
                {
                    audios.Stop();
                }
            }
        }

        /// <summary>
        /// which indexes sceneAudios directly, so it must be within the array's bounds.
        /// </summary>
        public void SetSceneAudioSpecific(int which, bool onOff)
        {
            if (onOff)
            {
                sceneAudios[which].Play();
            }
            else
            {
                sceneAudios[which].Stop();
            }
        }

    }
}
