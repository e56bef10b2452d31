/*
 * Handles the boat prompt's Ride and Cancel for the water activatable it is given. AssignManagers
 * and AssignOneMoreManager must run first, since every method uses those references. Ride closes
 * the prompt, stores spawnNum in the shared GameValues and ends the level toward sceneName. Cancel
 * calls TurtHacktivate before closing the prompt.
 */
using UnityEngine;

namespace SuspiriaProfundis
{
    public class BoatThing : MonoBehaviour
    {
        [SerializeField] private string sceneName;
        [SerializeField] private int spawnNum;
        private GameValues values;
        private LevelManager level;
        private TurtActivator activatable;

        public void AssignManagers(GameValues nValues, LevelManager nLevel)
        {
            values = nValues;
            level = nLevel;
        }

        public void AssignOneMoreManager(TurtActivator nActivatable)
        {
            activatable = nActivatable;
        }

        public void Startup()
        {
            activatable.TurtActivate();
        }

        public void Ride()
        {
            activatable.Cancel();
            // The spawn is stored before LevelEndup, so it is already in GameValues when the level
            // ends.
            values.SetSpawn(spawnNum);
            level.LevelEndup(sceneName, true, true);
        }

        public void Cancel()
        {
            activatable.TurtHacktivate();
            activatable.Cancel();
        }
    }
}
