/*
 * Progress kept across levels: four leaf switches starting false, a first-scene flag, two
 * sceneStart flags, musicLeftOff, and the spawn index that BoatThing sets for the next level.
 */
using System.Collections.Generic;

namespace SuspiriaProfundis
{
    public class GameValues
    {
        public Dictionary<string, bool> switches = new Dictionary<string, bool>
        {
            { "Leaf1", false }, { "Leaf2", false }, { "Leaf3", false }, { "Leaf4", false }
        };
        public bool firstScene = true;
        public bool[] sceneStart = new bool[2];
        public float musicLeftOff;
        private int spawn;

        public void SetSpawn(int nSpawn)
        {
            spawn = nSpawn;
        }

        public int GetSpawn()
        {
            return spawn;
        }
    }
}
