/*
 * Base for things the player can use. PublicActivate runs the subclass's Activate only after
 * Initialize has been called, so any use before then does nothing.
 */
using UnityEngine;

namespace SuspiriaProfundis
{
    public abstract class Activatable : MonoBehaviour
    {
        public string activatableName;
        public float scaleX = 1;
        public float scaleY = 1;
        public bool activateOnStartup;
        protected bool initialized;

        public void Initialize()
        {
            initialized = true;
        }

        public void PublicActivate()
        {
            if (initialized)
            {
                Activate();
            }
        }

        protected abstract void Activate();
    }
}
