/*
 * Plays an Animator state by name on the animator it is given.
 */
using UnityEngine;

namespace SuspiriaProfundis
{
    public class Animationer : MonoBehaviour
    {
        [SerializeField] private Animator animator;

        public void PlayAnim(string animName)
        {
            animator.Play(animName);
        }
    }
}
