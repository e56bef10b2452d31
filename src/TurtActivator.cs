/*
 * When activated, opens the UI panel with a "Take a Ride?" prompt, starts the boat and puts the
 * player into prompt-box mode; Cancel undoes the UI and player parts. TurtActivate and
 * TurtHacktivate pass straight through to the turtle. AssignPlayer must run before activation.
 * Start hands this instance to boatThing through AssignOneMoreManager.
 */
using UnityEngine;

namespace SuspiriaProfundis
{
    public class TurtActivator : Activatable
    {
        [SerializeField] private UIManager ui;
        [SerializeField] private BoatThing boatThing;
        [SerializeField] private Turtle turt;
        PlayerManager player;
        public void AssignPlayer(PlayerManager nPlayer)
        {
            player = nPlayer;
        }

        void Start()
        {
            boatThing.AssignOneMoreManager(this);
        }

        protected override void Activate()
        {
            ui.StartPanel();
            ui.ActivatePrompt("Take a Ride?");
            boatThing.Startup();
            player.StartPromptBox();
        }

        public void TurtActivate()
        {
            turt.TurtActivate();
        }

        public void TurtHacktivate()
        {
            turt.TurtHacktivate();
        }

        public void Cancel()
        {
            ui.SetPrompt(false);
            ui.StopPanel();
            player.StopPromptBox();
        }
    }
}
