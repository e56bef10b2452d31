/*
 * Moves a creature between grazing spots. It idles for random intervals and plays a paw animation
 * a random number of times. It then picks a random spot and is pushed toward it by physics until
 * it is within 1 unit, when grazing starts again. The grazing flag, shared by Update, FixedUpdate
 * and the WaitNewGraze coroutine, switches between the two phases.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SuspiriaProfundis
{
    public class SpiderGuy : MonoBehaviour
    {
        [SerializeField] private Rigidbody rb;
        [SerializeField] private Animator anim;

        [SerializeField] private Transform[] grazingSpots;
        private Vector3 goalSpot;
        private bool grazing;
        private int grazesLeft;

        // Start is called before the first frame update
        void Start()
        {
            grazing = true;

            // Integer Random.Range excludes its maximum, so the first stop paws 0 to 2 times and
            // later stops 0 to 3 times.
            grazesLeft = Random.Range(0, 3);

            StartCoroutine(WaitNewGraze());
        }

        // Update is called once per frame
        void Update()
        {
            anim.SetBool("Walking", !grazing);

            // Sets the target at the creature's own height, so arrival depends only on horizontal
            // distance.
            Vector3 flatPos = new Vector3(goalSpot.x, transform.position.y, goalSpot.z);
            if (!grazing && Vector3.Distance(transform.position, flatPos) < 1f)
            {
                grazing = true;

                grazesLeft = Random.Range(0, 4);

                StartCoroutine(WaitNewGraze());
            }
        }

        void FixedUpdate()
        {
            if (!grazing)
            {
                Vector3 flatPos = new Vector3(goalSpot.x, transform.position.y, goalSpot.z);
                // Pushes with a constant acceleration of 15 toward the target every physics step
                // while walking.
                rb.AddForce((flatPos - transform.position).normalized * 15f, ForceMode.Acceleration);

                // Turns at most 1 degree per physics step while more than 1 unit from the goal.
                // This distance includes height, unlike the arrival check in Update.
                if (Vector3.Distance(transform.position, goalSpot) > 1f)
                {
                    transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation((flatPos - transform.position).normalized), 1f);
                }
            }
        }

        /// <summary>
        /// Each call waits 5 to 20 seconds and reschedules itself after each paw, so a stop lasts
        /// one wait per paw plus one final wait.
        /// </summary>
        IEnumerator WaitNewGraze()
        {
            yield return new WaitForSeconds(Random.Range(5f, 20f));
            if (grazesLeft > 0)
            {
                anim.SetTrigger("Paw");
                grazesLeft -= 1;

                StartCoroutine(WaitNewGraze());
            }
            else
            {
                GetNewSpot();
                grazing = false;
            }
        }

        private void GetNewSpot()
        {
            goalSpot = grazingSpots[Random.Range(0, grazingSpots.Length)].position;
        }
    }
}
