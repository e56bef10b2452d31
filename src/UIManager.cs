/*
 * Switches the cursor, crosshair, depth-of-field volume, overlay camera and main-camera layers
 * between free-look and panel or dialogue modes. It forwards dialogue, console, eye and prompt
 * calls to their components, and reads keys to move and confirm dialogue choices. UIStartup must
 * run first, because it stores the input, camera and volume references the other methods use and
 * puts everything in the closed state. StartDialogue sets the current Interactable, which receives
 * confirmed choices.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;

namespace SuspiriaProfundis
{
    public class UIManager : MonoBehaviour
    {
        /// <summary>
        /// Invoked 0.05 seconds after StartDialogue and at the start of StopDialogue, respectively.
        /// </summary>
        public UnityEvent seekingInput;
        public UnityEvent notSeekingInput;

        [SerializeField] private DialogueManager dialogue;
        [SerializeField] private Console console;
        [SerializeField] private GameObject promptHolder;
        [SerializeField] private TextMeshProUGUI promptText;
        [SerializeField] private GameObject crosshair;
        [SerializeField] private Animationer eyeAnimator;
        [SerializeField] private Texture2D cursor;
        [SerializeField] private LeafUI leaf;
        private GameValues values;
        private InputManager input;
        private Camera mainCam;
        private Camera overlayCam;
        private Volume dofVolume;
        private Interactable currInteractable;

        public void UIStartup(GameValues nValues, InputManager nInput, Camera nMainCam, Camera nOverlayCam, Volume nDOFVolume)
        {
            values = nValues;
            input = nInput;
            mainCam = nMainCam;
            overlayCam = nOverlayCam;
            dofVolume = nDOFVolume;
            // Places the cursor hotspot at the texture's top-left corner.
            Cursor.SetCursor(cursor, Vector2.zero, CursorMode.Auto);
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
            currInteractable = null;
            // Hides the dialogue screen and removes any leftover rows or history.
            dialogue.StopDialogue();
            overlayCam.enabled = false;
            dofVolume.enabled = false;
            leaf.AssignManagers(values, this);
            leaf.ReloadLeaf();
            SetPrompt(false);
        }

        /// <summary>
        /// Does nothing until an interactable is set. Up and down step the highlight and rely on
        /// ChoiceSelected to ignore indices past either end. Confirm sends the highlighted choice,
        /// and keys 1 to 5 highlight and send that choice directly.
        /// </summary>
        public void ChoiceInputUpdate()
        {
            if (currInteractable != null)
            {
                if (input.uiUpPress)
                {
                    dialogue.ChoiceSelected(dialogue.selectedChoice - 1);
                }
                if (input.uiDownPress)
                {
                    dialogue.ChoiceSelected(dialogue.selectedChoice + 1);
                }

                // Arrow movement has already been applied in this call, so up plus confirm in the
                // same frame sends the newly highlighted choice. The else-if chain sends at most
                // one choice per call.
                if (input.interactPress || input.uiInteractPress)
                {
                    currInteractable.ClickChoice();
                }
                else if (Input.GetKeyDown(KeyCode.Alpha1))
                {
                    // A number past the last row leaves the highlight unchanged, but its index is
                    // still passed to ClickChoice.
                    dialogue.ChoiceSelected(0);
                    currInteractable.ClickChoice(0);
                }
                else if (Input.GetKeyDown(KeyCode.Alpha2))
                {
                    dialogue.ChoiceSelected(1);
                    currInteractable.ClickChoice(1);
                }
                else if (Input.GetKeyDown(KeyCode.Alpha3))
                {
                    dialogue.ChoiceSelected(2);
                    currInteractable.ClickChoice(2);
                }
                else if (Input.GetKeyDown(KeyCode.Alpha4))
                {
                    dialogue.ChoiceSelected(3);
                    currInteractable.ClickChoice(3);
                }
                else if (Input.GetKeyDown(KeyCode.Alpha5))
                {
                    dialogue.ChoiceSelected(4);
                    currInteractable.ClickChoice(4);
                }
            }
        }

        /// <summary>
        /// Frees the cursor, turns on depth of field and hides the crosshair. It does not switch on
        /// the overlay camera or change layers as dialogue does.
        /// </summary>
        public void StartPanel()
        {
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            dofVolume.enabled = true;
            crosshair.SetActive(false);
        }

        public void StopPanel()
        {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
            dofVolume.enabled = false;
            crosshair.SetActive(true);
        }

        public void StartDialogue(Interactable nInteractable)
        {
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            // Drops the "OverlayCam" layer from the main camera while the overlay camera is on;
            // StopDialogue adds it back.
            mainCam.cullingMask = LayerMask.GetMask("Default", "TransparentFX", "Ignore Raycast", "Water", "UI", "Ground", "Interactable");
            dofVolume.enabled = true;
            overlayCam.enabled = true;
            crosshair.SetActive(false);

            currInteractable = nInteractable;
            dialogue.StartDialogue();
            // seekingInput fires 0.05 seconds later, not immediately.
            StartCoroutine(SeekInput());
        }

        IEnumerator SeekInput()
        {
            yield return new WaitForSeconds(0.05f);
            seekingInput.Invoke();
        }

        /// <summary>
        /// UIStartup does not call this, so the main camera keeps its scene culling mask until the
        /// first dialogue ends.
        /// </summary>
        public void StopDialogue()
        {
            notSeekingInput.Invoke();
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
            overlayCam.enabled = false;
            mainCam.cullingMask = LayerMask.GetMask("Default", "TransparentFX", "Ignore Raycast", "Water", "UI", "Ground", "Interactable", "OverlayCam");
            dofVolume.enabled = false;
            crosshair.SetActive(true);

            dialogue.StopDialogue();
        }

        public void SetDialogue(Character character, DialogueAction action)
        {
            dialogue.SetDialogue(character, action);
        }

        public void SetChoices(ChoiceAction action)
        {
            // Ignored when no interactable is set, because each row's click is wired to that
            // interactable.
            if (currInteractable != null)
            {
                dialogue.SetChoices(currInteractable, action);
            }
        }

        public void UpdateTextHistory(Character character)
        {
            dialogue.UpdateTextHistory(character);
        }

        /// <summary>
        /// Index of the highlighted row, which is 0 right after SetChoices.
        /// </summary>
        public int GetSelectedChoice()
        {
            return dialogue.selectedChoice;
        }

        public void ConsoleText(string text, float duration)
        {
            console.ConsoleText(text, duration);
        }

        public void CloseEye(bool close)
        {
            if (close)
            {
                eyeAnimator.PlayAnim("CloseEye");
            }
            else
            {
                eyeAnimator.PlayAnim("OpenEye");
            }
        }

        /// <summary>
        /// Plays "EyeOpen", a different state from the "OpenEye" used by CloseEye(false).
        /// </summary>
        public void NeutralEyes()
        {
            eyeAnimator.PlayAnim("EyeOpen");
        }

        public void SetPrompt(bool onOff)
        {
            promptHolder.SetActive(onOff);
        }

        public void ActivatePrompt(string nText)
        {
            SetPrompt(true);
            promptText.text = nText;
        }
    }
}
