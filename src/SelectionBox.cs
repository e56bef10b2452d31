/*
 * Draws a labelled selection box over a world object on a canvas. ActivateBox shows or hides it
 * and spreads four corner borders to a scaled size. MoveBox places it at the object's screen
 * position and shrinks it with the object's distance from the player. SelectionStartup must run
 * before MoveBox, because it caches the box transform, the canvas rect and the camera.
 */
using UnityEngine;
using TMPro;

namespace SuspiriaProfundis
{
    public class SelectionBox : MonoBehaviour
    {
        [SerializeField] private GameObject theBox;
        [SerializeField] private TextMeshProUGUI text;
        [SerializeField] private RectTransform[] borders;
        [SerializeField] private float defaultWidth;
        [SerializeField] private float defaultHeight;
        RectTransform boxTransform;
        private Canvas canvas;
        private RectTransform canvasRect;
        private Camera cam;

        public void SelectionStartup(Canvas nCanvas, Camera nCam)
        {
            boxTransform = theBox.GetComponent<RectTransform>();
            canvas = nCanvas;
            canvasRect = canvas.GetComponent<RectTransform>();
            cam = nCam;
        }

        public void ActivateBox(bool activate)
        {
            // Toggles only on a change, so repeated calls with the same value do nothing.
            if (theBox.activeSelf != activate)
            {
                theBox.SetActive(activate);
            }
        }

        /// <summary>
        /// Corners sit at plus or minus defaultWidth*scaleX and defaultHeight*scaleY from the
        /// centre. For example, a width of 50 and scaleX of 2 put the left corners at x = -100 and
        /// the right ones at x = 100. The label and borders are left untouched when hiding.
        /// </summary>
        public void ActivateBox(bool activate, string objectName, float scaleX, float scaleY)
        {
            if (theBox.activeSelf != activate)
            {
                theBox.SetActive(activate);
            }
            if (activate)
            {
                text.text = objectName;

                borders[0].anchoredPosition = new Vector3(defaultWidth * scaleX * -1, defaultHeight * scaleY * -1, 0); // bottom left
                borders[1].anchoredPosition = new Vector3(defaultWidth * scaleX * -1, defaultHeight * scaleY, 0); // top left
                borders[2].anchoredPosition = new Vector3(defaultWidth * scaleX, defaultHeight * scaleY, 0); // top right
                borders[3].anchoredPosition = new Vector3(defaultWidth * scaleX, defaultHeight * scaleY * -1, 0); // bottom right
            }
        }

        public void MoveBox(Vector3 pos, Vector3 playerPos)
        {
            Vector2 viewportPosition = cam.WorldToViewportPoint(pos);
            // Maps the viewport point (0 to 1 on each axis) to canvas units measured from the
            // middle. On an 800-wide canvas, x 0.75 gives 0.75*800 - 400 = 200. This matches
            // anchoredPosition only when the box is anchored at the canvas centre.
            Vector3 canvasPos = new Vector2((viewportPosition.x * canvasRect.sizeDelta.x) - (canvasRect.sizeDelta.x * 0.5f), (viewportPosition.y * canvasRect.sizeDelta.y) - (canvasRect.sizeDelta.y * 0.5f));

            Vector3 flatPos = new Vector3(pos.x, 0, pos.z);
            Vector3 flatPlayer = new Vector3(playerPos.x, 0, playerPos.z);
            // Measures distance on the ground plane only, ignoring height.
            float distm = Vector3.Distance(flatPos, flatPlayer);

            // Scale is 2 divided by the distance: at 4 units the box is half size, and at 1 unit
            // it is double. At zero distance the division gives infinity.
            boxTransform.localScale = Vector3.one / (distm * 0.5f);
            boxTransform.anchoredPosition = canvasPos;
        }
    }
}
