/*
 * Runs a conversation as a list of actions indexed from zero. Activate seats the player, opens the
 * dialogue and starts at action 0. A Dialogue action shows its line and moves straight on to the
 * next index, and a Choice action waits for ClickChoice. Any other type closes the dialogue and
 * releases the player. AssignManagers and AssignPlayer must run first.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SuspiriaProfundis
{
    public class Interactable : Activatable
    {
        [SerializeField] private Character character;
        [SerializeField] private Transform sitPosition;
        [SerializeField] private List<InteractAction> actions = new List<InteractAction>();
        private InputManager input;
        private UIManager ui;
        private PlayerManager player;
        private int currAction;

        public void AssignManagers(InputManager nInput, UIManager nUI)
        {
            input = nInput;
            ui = nUI;
        }

        public void AssignPlayer(PlayerManager nPlayer)
        {
            player = nPlayer;
        }

        protected override void Activate()
        {
            player.StartInteraction(sitPosition);
            ui.StartDialogue(this);
            RunAction(0);
        }

        public void ClickChoice()
        {
            ClickChoice(ui.GetSelectedChoice());
        }

        public void ClickChoice(int choiceNum)
        {
            // Reads the current action's choices, so this is meaningful only while a Choice action
            // is waiting.
            List<Choice> choices = actions[currAction].choice.choices;
            // Choice numbers outside the list are ignored and the conversation stays where it is.
            if (choiceNum >= 0 && choiceNum < choices.Count)
            {
                // The history is updated before the jump to the chosen action's nextAction.
                ui.UpdateTextHistory(character);
                RunAction(choices[choiceNum].nextAction);
            }
        }

        private void RunAction(int actionNum)
        {
            currAction = actionNum;
            InteractAction action = actions[actionNum];
            if (action.type == ActionType.Dialogue)
            {
                ui.SetDialogue(character, action.dialogue);
                // Consecutive Dialogue actions are all shown in this one call, stopping at the
                // next Choice or End.
                RunAction(actionNum + 1);
            }
            else if (action.type == ActionType.Choice)
            {
                ui.SetChoices(action.choice);
            }
            else
            {
                ui.StopDialogue();
                player.StopInteraction();
            }
        }
    }
}
