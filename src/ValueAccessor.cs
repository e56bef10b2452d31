/*
 * Base component holding a GameValues reference, with an empty virtual Check for subclasses to
 * override.
 */
using UnityEngine;

namespace SuspiriaProfundis
{
    public class ValueAccessor : MonoBehaviour
    {
        [System.NonSerialized] public GameValues values;

        public virtual void Check()
        { }
    }
}
