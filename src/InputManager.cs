/*
 * Turns raw keyboard and mouse state into per-frame fields that other components read. InputUpdate
 * must run once each frame before those readers, and LevelManager calls it first in its Update.
 * Movement keys become axis values of -1, 0 or 1, and mouse motion is copied from Unity's axes.
 * Interaction and menu keys are reported only on the frame they go down.
 */
using UnityEngine;

namespace SuspiriaProfundis
{
    public class InputManager : MonoBehaviour
    {
        /// <summary>
        /// Each action maps to an array, so one action can have several keys, as interact does with
        /// E and the right mouse button.
        /// </summary>
        private KeyCode[] left = { KeyCode.A };
        private KeyCode[] right = { KeyCode.D };
        private KeyCode[] down = { KeyCode.S };
        private KeyCode[] up = { KeyCode.W };
        private KeyCode[] interact = { KeyCode.E, KeyCode.Mouse1 };
        private KeyCode[] uiInteract = { KeyCode.Return };
        private KeyCode[] uiDown = { KeyCode.DownArrow };
        private KeyCode[] uiUp = { KeyCode.UpArrow };

        /// <summary>
        /// NonSerialized keeps these public outputs out of the Inspector and scene data; every
        /// InputUpdate rewrites them.
        /// </summary>
        [System.NonSerialized] public float horiAxis;
        [System.NonSerialized] public float vertiAxis;
        [System.NonSerialized] public float horiMouse;
        [System.NonSerialized] public float vertiMouse;
        [System.NonSerialized] public bool interactPress;
        [System.NonSerialized] public bool uiInteractPress;
        [System.NonSerialized] public bool uiDownPress;
        [System.NonSerialized] public bool uiUpPress;


        public void InputUpdate()
        {
            horiAxis = AxisUpdate(left, right);
            vertiAxis = AxisUpdate(down, up);

            horiMouse = Input.GetAxis("Mouse X");
            vertiMouse = Input.GetAxis("Mouse Y");

            interactPress = GetInput(interact, true);
            uiInteractPress = GetInput(uiInteract, true);
            uiDownPress = GetInput(uiDown, true);
            uiUpPress = GetInput(uiUp, true);
        }

        /// <summary>
        /// Holding both opposing keys cancels to 0, so pressing A and D together gives horiAxis 0
        /// rather than favouring one side.
        /// </summary>
        private float AxisUpdate(KeyCode[] negAxis, KeyCode[] posAxis)
        {
            float axisResult = 0;
            if (GetInput(posAxis, false) && GetInput(negAxis, false))
                axisResult = 0;
            else if (GetInput(posAxis, false))
                axisResult = 1;
            else if (GetInput(negAxis, false))
                axisResult = -1;
            return axisResult;
        }

        /// <summary>
        /// With press true, the result is true only on the frame any listed key went down; with
        /// press false, it is true while any listed key is held. An empty array gives false.
        /// </summary>
        private bool GetInput(KeyCode[] input, bool press)
        {
            bool tempBool = false;
            if (press)
            {
                foreach (KeyCode key in input)
                {
                    if (Input.GetKeyDown(key))
                        tempBool = true;
                }
            }
            else
            {
                foreach (KeyCode key in input)
                {
                    if (Input.GetKey(key))
                        tempBool = true;
                }
            }
            return tempBool;
        }
    }   
}
