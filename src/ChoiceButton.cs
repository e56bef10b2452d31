/*
 * Forwards pointer hover events on one choice button to the dialogue manager, tagged with that
 * button's index, so hovering highlights the choice and leaving clears it. AssignManagers must run
 * before any pointer event arrives.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace SuspiriaProfundis
{
    public class ChoiceButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        DialogueManager dialogue;
        int choiceNum;

        public void AssignManagers(DialogueManager nDialogue, int nChoiceNum)
        {
            dialogue = nDialogue;
            choiceNum = nChoiceNum;
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            dialogue.ChoiceSelected(choiceNum);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            dialogue.ChoiceDeselected(choiceNum);
        }
    }
}
