/*
 * Plays the movement sound while the rigidbody moves faster than 0.05, and stops it once the speed
 * drops to that or below.
 */
using UnityEngine;

namespace SuspiriaProfundis
{
    public class PlayerAudio : MonoBehaviour
    {
        [SerializeField] private AudioSource audioer;
        [SerializeField] private Rigidbody rb;

        public void AudioUpdate()
        {
            if (rb.linearVelocity.magnitude > .05f)
            {
                // Checking isPlaying keeps Play from restarting the clip every frame.
                if (!audioer.isPlaying)
                {
                    audioer.Play();
                }
            }
            else
            {
                if(audioer.isPlaying)
                    audioer.Stop();
            }
        }

        public void StopAudio()
        {
            audioer.Stop();
        }
    }
}
