/*
 * Shows or hides the object this component sits on, one method per state.
 */
using UnityEngine;

namespace SuspiriaProfundis
{
    public class Turtle : MonoBehaviour
    {
        public void TurtActivate()
        {
            gameObject.SetActive(true);
        }

        public void TurtHacktivate()
        {
            gameObject.SetActive(false);
        }
    }
}
