/*
 * Quits the application when an object tagged "Player" enters this trigger collider;
 * Application.Quit does nothing inside the Editor.
 */
using UnityEngine;

namespace SuspiriaProfundis
{
    public class die : MonoBehaviour
    {
        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.CompareTag("Player"))
            {
                Application.Quit();
            }
        }
    }
}
