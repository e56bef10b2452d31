/*
 * When an object tagged Player enters this trigger, stores the spawn index and asks the level
 * manager to load the named scene, using the configured fade and music flags. LevelManager
 * supplies the managers at startup.
 */
using UnityEngine;

namespace SuspiriaProfundis
{
    public class SceneAutoActive : MonoBehaviour
    {
        [SerializeField] private string sceneName;
        [SerializeField] private int spawnNum;
        [SerializeField] private bool newThing;
        [SerializeField] private bool changeMusic;
        private GameValues values;
        private LevelManager level;
        public void AssignManagers(GameValues nValues, LevelManager nLevel)
        {
            values = nValues;
            level = nLevel;
        }
        private void OnTriggerEnter(Collider other)
        {
            if (other.tag == "Player")
            {
                values.SetSpawn(spawnNum);
                level.LevelEndup(sceneName, newThing, changeMusic);
            }
        }
    }
}
