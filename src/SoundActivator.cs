/*
 * Plays its assigned audio source whenever it is activated.
 */
using UnityEngine;

namespace SuspiriaProfundis
{
    public class SoundActivator : Activatable
    {
        [SerializeField] private AudioSource audioSource;

        protected override void Activate()
        {
            audioSource.Play();
        }
    }
}
