/*
 * Holds the speaker-name and text fields of one dialogue history entry.
 */
using UnityEngine;
using TMPro;

namespace SuspiriaProfundis
{
    public class HistoryText : MonoBehaviour
    {
        public TextMeshProUGUI textObject;
        public TextMeshProUGUI nameObject;
    }
}
