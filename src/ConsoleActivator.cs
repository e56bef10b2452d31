/*
 * When used, shows its text in the UI console for duration seconds. AssignManagers must supply the
 * UIManager beforehand.
 */
using UnityEngine;

namespace SuspiriaProfundis
{
    public class ConsoleActivator : Activatable
    {
        [SerializeField] private string text;
        [SerializeField] private float duration;
        private UIManager ui;

        public void AssignManagers(UIManager nUI)
        {
            ui = nUI;
        }

        protected override void Activate()
        {
            ui.ConsoleText(text, duration);
        }
    }
}
