/*
 * Shows four leaf images based on the "Leaf1" to "Leaf4" switches in GameValues, and posts a
 * found-leaf message to the console through UIManager. AssignManagers must run first; UIManager
 * does that at startup and then calls ReloadLeaf.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SuspiriaProfundis
{
    public class LeafUI : MonoBehaviour
    {
        [SerializeField] private Image leaf1;
        [SerializeField] private Image leaf2;
        [SerializeField] private Image leaf3;
        [SerializeField] private Image leaf4;

        [SerializeField] private bool isActive;
        private GameValues values;
        private UIManager ui;

        public void AssignManagers(GameValues nValues, UIManager nUI)
        {
            values = nValues;
            ui = nUI;
        }

        public void LeafMessage()
        {
            ui.ConsoleText("Found a fragment of an ancient leaf...", 1.5f);
        }

        public void ReloadLeaf()
        {
            // When isActive is off, the images keep whatever enabled state they already had.
            if(isActive)
            {
                leaf1.enabled = values.switches["Leaf1"];
                leaf2.enabled = values.switches["Leaf2"];
                leaf3.enabled = values.switches["Leaf3"];
                leaf4.enabled = values.switches["Leaf4"];
            }
        }
    }
}
