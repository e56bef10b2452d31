/*
 * Maps each Soundtrack enum value to an audio clip assigned in the Inspector, so music code can
 * request tracks by name without holding the clips itself. LevelAudioManager uses this lookup when
 * it starts music.
 */
using UnityEngine;

namespace SuspiriaProfundis
{
    public class SoundtrackManager : MonoBehaviour
    {
        [SerializeField] private AudioClip withering;
        [SerializeField] private AudioClip hotel;
        [SerializeField] private AudioClip bathroom;
        [SerializeField] private AudioClip openRoad;
        [SerializeField] private AudioClip daorNepo;
        [SerializeField] private AudioClip sleep;
        [SerializeField] private AudioClip outside;
        [SerializeField] private AudioClip entryway;
        [SerializeField] private AudioClip ufo;
        [SerializeField] private AudioClip backHome;
        [SerializeField] private AudioClip bathBlues;
        public AudioClip ReturnTrack(Soundtrack track)
        {
            // Each case returns at once, so no break is needed. A new enum value needs its own
            // case and clip field here.
            switch(track)
            {
                case Soundtrack.withering:
                    return withering;
                
                case Soundtrack.hotel:
                    return hotel;
                
                case Soundtrack.bathroom:
                    return bathroom;
                
                case Soundtrack.openRoad:
                    return openRoad;
                
                case Soundtrack.daorNepo:
                    return daorNepo;
                
                case Soundtrack.sleep:
                    return sleep;
                
                case Soundtrack.outside:
                    return outside;
                
                case Soundtrack.entryway:
                    return entryway;
                
                case Soundtrack.ufo:
                    return ufo;
                
                case Soundtrack.backHome:
                    return backHome;
                
                // The bathroomBlues value reads from the bathBlues field.
                case Soundtrack.bathroomBlues:
                    return bathBlues;

                // Any value without a case falls back to the hotel clip rather than returning
                // null.
                default:
                    return hotel;
            }
        }
    }
}
