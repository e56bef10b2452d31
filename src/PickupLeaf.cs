/*
 * On activation, marks this leaf as collected in the shared switches and refreshes the leaf UI. An
 * ordinary leaf destroys itself at once. A road leaf instead hides its sprite, sets the road
 * switch, and runs a timed sequence that ends in a scene change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SuspiriaProfundis
{

    public class PickupLeaf : Activatable
    {
        [SerializeField] private LeafUI leaf;
        [SerializeField] private SpriteRenderer sprite;
        [SerializeField] private ValueAccessor accessor;
        [SerializeField] private GameObject thingMesh;
        [SerializeField] private SceneActivatable sceneChanger;
        [SerializeField] private int whichLeaf;
        [SerializeField] private bool isRoad;
        protected override void Activate()
        {
            // The switch key is built from the number, so whichLeaf 3 sets "Leaf3".
            accessor.values.switches["Leaf" + whichLeaf.ToString()] = true;
            leaf.LeafMessage();
            leaf.ReloadLeaf();
            if(isRoad)
            {
                sprite.enabled= false;
                accessor.values.switches["RoadConstruction"] = true;
                StartCoroutine(WaitAndDrop());
            }
            else
                Destroy(gameObject);
        }

        /// <summary>
        /// The mesh disappears after half a second, and the scene changer fires two seconds after
        /// that, 2.5 seconds from activation. Destroying the object comes last because the
        /// coroutine runs on it.
        /// </summary>
        private IEnumerator WaitAndDrop()
        {
            yield return new WaitForSeconds(.5f);
            thingMesh.SetActive(false);
            yield return new WaitForSeconds(2f);
            sceneChanger.PublicActivate();
            Destroy(gameObject);

        }
    }
}
