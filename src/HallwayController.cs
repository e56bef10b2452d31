/*
 * When an object tagged Player enters this trigger, two rooms and two activator groups swap: one
 * of each is shown and the other hidden.
 */
using UnityEngine;

namespace SuspiriaProfundis
{
    public class HallwayController : MonoBehaviour
    {
        [SerializeField] private GameObject roomActive;
        [SerializeField] private GameObject roomDeactive;
        [SerializeField] private GameObject activatorsActive;
        [SerializeField] private GameObject activatorsDecative;
        private void OnTriggerEnter(Collider other)
        {
            // Any other collider entering the trigger leaves all four objects unchanged.
            if (other.tag == "Player")
            {
                roomActive.SetActive(true);
                roomDeactive.SetActive(false);
                activatorsActive.SetActive(true);
                activatorsDecative.SetActive(false);
            }
        }
    }
}
