/*
 * Holds a level flag and a reference to the scene's level manager.
 */
using UnityEngine;

namespace SuspiriaProfundis
{
    public class ScenicManager : MonoBehaviour
    {
        public bool gameLevel;
        public LevelManager level;
    }
}
