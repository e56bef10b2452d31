/*
 * Holds the two text fields of one choice row: its wording and its number label.
 */
using UnityEngine;
using TMPro;

namespace SuspiriaProfundis
{
    public class ChoiceText : MonoBehaviour
    {
        public TextMeshProUGUI choiceObject;
        public TextMeshProUGUI numberObject;
    }
}
