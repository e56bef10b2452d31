/*
 * Coordinates the player's look, movement, interaction and footstep audio components.
 * PlayerStartup passes the shared input, camera and selection box to them and leaves the player
 * inactive; LevelManager later calls PlayerActivate. Each frame, PlayerUpdate and
 * PlayerFixedUpdate run the components only while the player is active. The prompt and interaction
 * calls turn active off, hide the selection box and stop footsteps, and the matching Stop calls
 * turn it back on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SuspiriaProfundis
{

    public class PlayerManager : MonoBehaviour
    {
        [SerializeField] private PlayerLook look;
        [SerializeField] private PlayerMove move;
        [SerializeField] private PlayerInteract interact;
        [SerializeField] private PlayerAudio audioer;
        [SerializeField] private Transform head;

        private InputManager input;
        private CameraManager cam;
        private SelectionBox selectionBox;
        private bool active;
        private bool initialized;

        public void PlayerStartup(InputManager nInput, CameraManager nCam, SelectionBox nSelectionBox, Quaternion nRot, bool useGravity)
        {
            input = nInput;
            cam = nCam;
            selectionBox = nSelectionBox;
            // Look and interaction both use the camera's rotate layer, so the interaction ray is
            // cast where the view points.
            look.LookStartup(input, cam.rotateLayer, nRot);
            move.MoveStartup(input, useGravity);
            interact.InteractStartup(this,input, selectionBox, cam.rotateLayer);
            active = false;
            // LevelManager polls Initialized before calling the update methods.
            initialized = true;
        }
        public void PlayerActivate(bool isActive = true)
        {
            active= isActive;
        }

        public bool Initialized()
        {
            return initialized;
        }
        public void StartPromptBox()
        {
            active = false;
            interact.BoxActivate(false);
            StartCoroutine(InteractionDelay());
        }
        /// <summary>
        /// Unlike StopInteraction, this leaves the camera mode unchanged.
        /// </summary>
        public void StopPromptBox()
        {
            active = true;
        }

        /// <summary>
        /// Also switches the camera to sit mode at the given transform; StopInteraction restores
        /// follow mode.
        /// </summary>
        public void StartInteraction(Transform sitPosition)
        {
            active = false;
            cam.SetCameraMode(CameraMode.Sit, sitPosition);
            interact.BoxActivate(false);
            StartCoroutine(InteractionDelay());
            
        }

        /// <summary>
        /// Needed because AudioUpdate no longer runs while the player is inactive, so footsteps
        /// would otherwise keep playing. The stop comes 0.05 seconds after the call.
        /// </summary>
        private IEnumerator InteractionDelay()
        {
            yield return new WaitForSeconds(0.05f);
            audioer.StopAudio();
        }

        public void StopInteraction()
        {
            cam.SetCameraMode(CameraMode.Follow);
            active = true;
        }

        public void PlayerUpdate()
        {
            // Look runs before move, so movement uses this frame's orientation.
            if (active)
            {
                look.LookUpdate();
                move.MoveUpdate();
                interact.InteractUpdate();
                audioer.AudioUpdate();
            }
        }

        public void PlayerFixedUpdate()
        {
            if (active)
            {
                move.MoveFixedUpdate();
            }
        }

        public Transform GetHead()
        {
            return head;
        }
    }
}
