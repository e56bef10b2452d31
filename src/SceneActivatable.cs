/*
 * On activation, plays an optional sound, stores the spawn index for the next scene, and asks the
 * level manager to leave for the named scene. AssignManagers must run first.
 */
using UnityEngine;

namespace SuspiriaProfundis
{
    public class SceneActivatable : Activatable
    {
        [SerializeField] private string sceneName;
        [SerializeField] private int spawnNum;
        [SerializeField] private bool newThing;
        [SerializeField] private bool changeMusic;
        [SerializeField] private AudioSource sound;
        protected GameValues values;
        protected LevelManager level;
        public void AssignManagers(GameValues nValues, LevelManager nLevel)
        {
            values= nValues;
            level= nLevel;
        }
        protected override void Activate()
        {
            // sound is optional and is skipped when unassigned.
            if(sound != null)
            {
                sound.Play();
            }
            values.SetSpawn(spawnNum);
            level.LevelEndup(sceneName, newThing, changeMusic);
        }
    }
}
