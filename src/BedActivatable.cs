/*
 * A bed the player can use. Activating it opens the UI panel and a prompt with its question and
 * puts the player into prompt mode, and Cancel undoes all three. AssignPlayer must have run before
 * either is called.
 */
using UnityEngine;

namespace SuspiriaProfundis
{
    public class BedActivatable : Activatable
    {
        [SerializeField] private UIManager ui;
        [SerializeField] private SleepThing sleepThing;
        [SerializeField] private string question;
        PlayerManager player;
        public void AssignPlayer(PlayerManager nPlayer)
        {
            player = nPlayer;
        }

        void Start()
        {
            // Registers this bed with its SleepThing when the scene starts.
            sleepThing.AssignOneMoreManager(this);
        }

        protected override void Activate()
        {
            ui.StartPanel();
            ui.ActivatePrompt(question);
            player.StartPromptBox();
        }

        public void Cancel()
        {
            ui.SetPrompt(false);
            ui.StopPanel();
            player.StopPromptBox();
        }
    }
}
