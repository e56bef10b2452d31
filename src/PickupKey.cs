/*
 * On activation, sets the named switch to true in the shared game values and then destroys this
 * object.
 */
using UnityEngine;

namespace SuspiriaProfundis
{
    public class PickupKey : Activatable
    {
        [SerializeField] private ValueAccessor accessor;
        [SerializeField] private string whichKey;
        protected override void Activate()
        {
            accessor.values.switches[whichKey] = true;

            Destroy(gameObject);
        }
    }
}
