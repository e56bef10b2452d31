/*
 * Moves the camera rig with the player's head or parks it on a seat. CameraStartup must run before
 * CameraUpdate, which reads the head, and until then Initialized reports false. In Follow mode
 * each update copies the head's position to the rig without touching rotation. Switching to Sit
 * sets the rig and rotateLayer to the seat's pose once, and later updates leave it there.
 */
using UnityEngine;

namespace SuspiriaProfundis
{
    public class CameraManager : MonoBehaviour
    {
        public Transform rotateLayer;
        private Transform head;
        private CameraMode mode;
        private bool initialized;

        public void CameraStartup(Transform nHead)
        {
            head = nHead;
            mode = CameraMode.Follow;
            initialized = true;
        }

        public bool Initialized()
        {
            return initialized;
        }

        public void CameraUpdate()
        {
            if (mode == CameraMode.Follow)
            {
                transform.position = head.position;
            }
        }

        public void SetCameraMode(CameraMode nMode, Transform sitPosition = null)
        {
            mode = nMode;
            if (mode == CameraMode.Sit)
            {
                // Sit needs a non-null sitPosition.
                transform.position = sitPosition.position;
                rotateLayer.rotation = sitPosition.rotation;
            }
        }
    }
}
