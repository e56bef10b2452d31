/*
 * Ends a bed interaction by cancelling it and moving to another scene. Rest picks the scene at
 * random, Sleep always goes to the hotel room, and Cancel only cancels. All three need both
 * assignment calls first.
 */
using UnityEngine;

namespace SuspiriaProfundis
{
    public class SleepThing : MonoBehaviour
    {
        private GameValues values;
        private LevelManager level;
        private BedActivatable activatable;

        public void AssignManagers(GameValues nValues, LevelManager nLevel)
        {
            values = nValues;
            level= nLevel;
        }

        public void AssignOneMoreManager(BedActivatable nActivatable)
        {
            activatable = nActivatable;
        }

        public void Rest()
        {
            // Range over integers returns 0 to 99. So 81 to 99 (19 values) go to SleepTwo, 0 and 1
            // (2 values) go to SleepOne, and 2 to 80 (79 values) go to Bedroom.
            int rand = UnityEngine.Random.Range(0, 100);
            if(rand > 80)
            {
                activatable.Cancel();
                values.SetSpawn(0);
                level.LevelEndup("SleepTwo", true, true);
            }
            else if(rand <= 1)
            {
                activatable.Cancel();
                values.SetSpawn(0);
                level.LevelEndup("SleepOne", true, true);
            }
            else
            {
                activatable.Cancel();
                values.SetSpawn(1);
                level.LevelEndup("Bedroom", true, true);
            }
            
        }

        public void Sleep()
        {
            activatable.Cancel();
            values.SetSpawn(0);
            level.LevelEndup("HotelRoom", true, true);
        }
        public void Cancel()
        {
            activatable.Cancel();
        }
    }
}
