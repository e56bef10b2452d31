/*
 * Puts a message on the console text, plays the "ConsoleOn" animation, then plays "ConsoleFade"
 * once the given number of seconds has passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

namespace SuspiriaProfundis
{
    public class Console : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI consoleTextObject;
        [SerializeField] private Animationer anim;

        public void ConsoleText(string text, float duration)
        {
            consoleTextObject.text = text;
            anim.PlayAnim("ConsoleOn");

            // Earlier timers are not stopped, so every pending one still plays the fade when it
            // runs out.
            StartCoroutine(ConsoleFade(duration));
        }

        IEnumerator ConsoleFade(float duration)
        {
            yield return new WaitForSeconds(duration);
            anim.PlayAnim("ConsoleFade");
        }
    }
}
