/*
 * Each update casts a ray from the camera's rotation transform along its forward direction,
 * against the interactable layers. On a hit, it shows the selection box, sized and labelled by the
 * hit Activatable, and activates that object if interact was pressed this frame. On a miss, the
 * box is hidden. InteractStartup must run first to supply the references.
 */
using UnityEngine;

namespace SuspiriaProfundis
{
    public class PlayerInteract : MonoBehaviour
    {

        [SerializeField] private LayerMask interactable;
        private PlayerManager player;
        private InputManager input;
        private SelectionBox selectionBox;
        private Transform camRot;
        private RaycastHit selectHit;

        public void InteractStartup(PlayerManager nPlayer ,InputManager nInput, SelectionBox nSelectionBox, Transform nCamRot)
        {
            player = nPlayer;
            input = nInput;
            selectionBox = nSelectionBox;
            camRot = nCamRot;
        }
        public void InteractUpdate()
        {
            Vector3 spot = camRot.position;
            Vector3 rot = camRot.forward.normalized;
            // The reach is 2.5 minus 0.15, which is 2.35 units.
            if (Physics.Raycast(spot, rot, out selectHit, 2.5f - .15f,interactable)) 
            {
                HandleSelection();
                HandleActivation();
            }
            else
            {
                selectionBox.ActivateBox(false);
            }
        }
        public void BoxActivate(bool setActive = true)
        {
            selectionBox.ActivateBox(setActive);
        }

        private void HandleSelection()
        {
            // The hit object must carry an Activatable component so its name and box scale can be
            // read.
            Activatable infoStuff = selectHit.transform.GetComponent<Activatable>();
            selectionBox.ActivateBox(true, infoStuff.activatableName, infoStuff.scaleX, infoStuff.scaleY );
            // The box is placed using the hit object's position and this player's position.
            selectionBox.MoveBox(selectHit.transform.position, transform.position);
        }

        private void HandleActivation()
        {
            if(input.interactPress)
            {
                Activatable activatable = selectHit.transform.GetComponent<Activatable>();
                // These tagged types need the player passed in before activation, and each tag
                // must match its component type for the cast to work.
                if (activatable.transform.tag == "Interactable")
                {
                    (activatable as Interactable).AssignPlayer(player);
                }
                if(activatable.transform.tag == "PanelActivate")
                {
                    (activatable as BedActivatable).AssignPlayer(player);
                }
                if (activatable.transform.tag == "PanelActivate2")
                {
                    (activatable as TurtActivator).AssignPlayer(player);
                }
                activatable.PublicActivate();
            }
        }
    }
}
