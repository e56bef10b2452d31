/*
 * Accumulates mouse motion into yaw and pitch. It applies both to the camera but only yaw to the
 * orientation transform, so movement based on orientation stays horizontal.
 */
using UnityEngine;

namespace SuspiriaProfundis
{
    public class PlayerLook : MonoBehaviour
    {
        [SerializeField] private Transform orientation;
        [SerializeField] private float horiSens;
        [SerializeField] private float vertiSens;

        private float lookMult = .01f;
        private InputManager input;
        private Transform cam;

        private float horiRotation;
        private float vertiRotation;


        public void LookStartup(InputManager nInput, Transform nCam, Quaternion nRot)
        {
            input = nInput;
            cam = nCam;
            cam.localRotation = nRot;
            orientation.rotation = nRot;
            // Seeding the angles from the spawn rotation keeps the first update from snapping the
            // view.
            vertiRotation = nRot.eulerAngles.x;
            horiRotation = nRot.eulerAngles.y;
        }
        public void LookUpdate()
        {
            //look
            GetLook();
            cam.localRotation = Quaternion.Euler(vertiRotation, horiRotation, 0);
            orientation.rotation = Quaternion.Euler(0, horiRotation, 0);

        }

        private void GetLook()
        {
            // With lookMult 0.01, a horiMouse of 5 and a horiSens of 100 add 5 degrees of yaw.
            horiRotation += input.horiMouse * horiSens * lookMult;
            // Subtracted so that upward mouse motion lowers pitch and looks up. Pitch is clamped
            // so the view cannot flip past straight up or straight down.
            vertiRotation -= input.vertiMouse * vertiSens * lookMult;
            vertiRotation = Mathf.Clamp(vertiRotation, -90, 90);
        }
    }
}
