/*
 * When activated, turns on the first animator at once and the second three seconds later, through
 * a coroutine running on this component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SuspiriaProfundis
{

    public class FlyerActivator : Activatable
    {
        [SerializeField] private Animator thing1;
        [SerializeField] private Animator thing2;
        protected override void Activate()
        {
            thing1.enabled= true;
            StartCoroutine(SecondOne());
        }

        private IEnumerator SecondOne()
        {
            yield return new WaitForSeconds(3);
            thing2.enabled= true;
        }
    }
}
