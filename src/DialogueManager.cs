/*
 * Drives the dialogue screen. It shows a speaker's name, portrait and line, and builds one
 * clickable row per choice from a prefab. It tracks which row is highlighted and appends each
 * spoken line and picked reply to a history list. SetDialogue and SetChoices store the last line
 * and choice set, which UpdateTextHistory reads later, so both must run before it. The highlight
 * moves only through ChoiceSelected, which is called by hovered rows and by UIManager's key
 * handling; StopDialogue destroys all rows and entries and hides the screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace SuspiriaProfundis
{
    public class DialogueManager : MonoBehaviour
    {
        /// <summary>
        /// Index of the highlighted row in choiceObjects. SetChoices resets it to 0, and UIManager
        /// reads it to know which choice to take.
        /// </summary>
        [System.NonSerialized] public int selectedChoice;
        [SerializeField] private GameObject dialogueScreenObject;
        [SerializeField] private GameObject textObject;
        [SerializeField] private GameObject choicesObject;
        [SerializeField] private GameObject choiceObject;
        [SerializeField] private GameObject historiesObject;
        [SerializeField] private GameObject historyObject;
        [SerializeField] private TextMeshProUGUI nameText;
        [SerializeField] private TextMeshProUGUI dialogueText;
        [SerializeField] private Image portrait;
        [SerializeField] private Color defaultColor;
        [SerializeField] private Color selectedColor;
        /// <summary>
        /// Kept so UpdateTextHistory can copy the latest line and the chosen reply into the history
        /// after the player answers.
        /// </summary>
        private DialogueAction lastDialogue;
        private ChoiceAction lastChoice;
        /// <summary>
        /// Rows and history entries spawned here, kept so they can be destroyed when cleared.
        /// </summary>
        private List<GameObject> choiceObjects = new List<GameObject>();
        private List<GameObject> historyObjects = new List<GameObject>();

        public void StartDialogue()
        {
            dialogueScreenObject.SetActive(true);
        }

        public void SetDialogue(Character character, DialogueAction action)
        {
            nameText.text = character.screenName;
            portrait.sprite = character.portrait;
            dialogueText.text = action.text;
            lastDialogue = action;
            // Resizes the text panel now, so it fits the new line in this frame.
            LayoutRebuilder.ForceRebuildLayoutImmediate(textObject.GetComponent<RectTransform>());
        }

        /// <summary>
        /// Replaces the current rows with one per choice. Each row reports hover with its
        /// zero-based index and calls the interactable's ClickChoice when clicked. The first row
        /// starts highlighted; with an empty choice list, highlighting row 0 throws an out-of-range
        /// exception.
        /// </summary>
        public void SetChoices(Interactable interactable, ChoiceAction action)
        {
            ClearChoices();
            int i = 0;
            foreach(Choice choice in action.choices)
            {
                GameObject obj = Instantiate(choiceObject, choicesObject.transform);

                ChoiceText text = obj.GetComponent<ChoiceText>();
                text.choiceObject.color = defaultColor;
                text.choiceObject.text = choice.text;
                // Labels are one-based: index 0 shows "1." and index 2 shows "3.".
                text.numberObject.text = (i + 1).ToString() + ".";
                obj.GetComponent<ChoiceButton>().AssignManagers(this, i);
                obj.GetComponent<Button>().onClick.AddListener(interactable.ClickChoice);
                choiceObjects.Add(obj);
                i++;
            }
            selectedChoice = 0;
            choiceObjects[selectedChoice].GetComponent<ChoiceText>().choiceObject.color = selectedColor;
            lastChoice = action;
            // Rebuilds the choice list and then the text panel, so both fit the new rows in this
            // frame.
            LayoutRebuilder.ForceRebuildLayoutImmediate(choicesObject.GetComponent<RectTransform>());
            LayoutRebuilder.ForceRebuildLayoutImmediate(textObject.GetComponent<RectTransform>());
        }

        /// <summary>
        /// Destroy takes effect at the end of the frame. The list is replaced at once, so indices
        /// used afterward count only rows added later.
        /// </summary>
        private void ClearChoices()
        {
            if (choiceObjects.Count > 0)
            {
                foreach (GameObject obj in choiceObjects)
                {
                    Destroy(obj);
                }
                choiceObjects = new List<GameObject>();
            }
        }

        /// <summary>
        /// Works the same way as ClearChoices, but for history entries.
        /// </summary>
        private void ClearHistory()
        {
            if (historyObjects.Count > 0)
            {
                foreach (GameObject obj in historyObjects)
                {
                    Destroy(obj);
                }
                historyObjects = new List<GameObject>();
            }
        }

        /// <summary>
        /// Moves the highlight to choiceNum only if it is a valid row index. UIManager passes
        /// selectedChoice plus or minus 1, so stepping past an end changes nothing. For example,
        /// with 3 rows, pressing down on row 2 asks for 3 and the highlight stays put.
        /// </summary>
        public void ChoiceSelected(int choiceNum)
        {
            ChoiceText text = choiceObjects[selectedChoice].GetComponent<ChoiceText>();
            if (choiceNum >= 0 && choiceNum < choiceObjects.Count)
            {
                text.choiceObject.color = defaultColor;
                selectedChoice = choiceNum;
                text = choiceObjects[selectedChoice].GetComponent<ChoiceText>();
            }
            // Runs in both cases. An out-of-range request therefore reapplies the highlight to the
            // current row, even if ChoiceDeselected cleared its colour when the pointer left.
            text.choiceObject.color = selectedColor;
        }

        /// <summary>
        /// Clears only the colour of the given row. selectedChoice still points at it, so it is
        /// still the choice taken if the player confirms.
        /// </summary>
        public void ChoiceDeselected(int choiceNum)
        {
            ChoiceText text = choiceObjects[choiceNum].GetComponent<ChoiceText>();
            text.choiceObject.color = defaultColor;
        }

        /// <summary>
        /// Adds two entries: the last line under the character's name, then the chosen reply under
        /// "You" in the default colour. It reads lastDialogue, lastChoice and selectedChoice, so it
        /// must follow SetDialogue and SetChoices.
        /// </summary>
        public void UpdateTextHistory(Character character)
        {
            GameObject obj = Instantiate(historyObject, historiesObject.transform);
            HistoryText text = obj.GetComponent<HistoryText>();
            historyObjects.Add(obj);
            text.nameObject.text = character.screenName;
            text.textObject.text = lastDialogue.text;

            obj = Instantiate(historyObject, historiesObject.transform);
            text = obj.GetComponent<HistoryText>();
            historyObjects.Add(obj);
            text.nameObject.text = "You";
            text.nameObject.color = defaultColor;
            text.textObject.text = lastChoice.choices[selectedChoice].text;
            text.textObject.color = defaultColor;
            LayoutRebuilder.ForceRebuildLayoutImmediate(historiesObject.GetComponent<RectTransform>());
        }

        /// <summary>
        /// UIStartup also calls this to hide the screen at startup. Both clears do nothing when
        /// their lists are empty.
        /// </summary>
        public void StopDialogue()
        {
            ClearChoices();
            ClearHistory();
            dialogueScreenObject.SetActive(false);
        }
    }
}
