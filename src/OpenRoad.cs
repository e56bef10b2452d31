/*
 * When activated, spawns one copy of the prefab at this position. If offsetZ is set, it also
 * spawns rows of extra copies along the world z axis, in front and behind. For example, zOffsetF
 * 10 with zCountF 2 adds copies at z+10 and z+20, and zOffsetB 5 with zCountB 1 adds one at z-5.
 */
using UnityEngine;

namespace SuspiriaProfundis
{
    public class OpenRoad : Activatable
    {
        [SerializeField] private GameObject leObject;
        [SerializeField] private bool offsetZ;
        [SerializeField] private float zOffsetF;
        [SerializeField] private float zOffsetB;
        [SerializeField] private int zCountF;
        [SerializeField] private int zCountB;
        protected override void Activate()
        {
            Instantiate(leObject, transform.position, Quaternion.identity);
            if(offsetZ)
            {
                // offset accumulates, so each copy sits one step further out than the last; it is
                // reset before the backward row.
                float offset = 0;
                for(int i = 0; i < zCountF; i++)
                {
                    offset += zOffsetF;
                    Vector3 spot = new Vector3(transform.position.x, transform.position.y, transform.position.z + offset);
                    Instantiate(leObject, spot, Quaternion.identity);
                }
                offset = 0;
                for (int i = 0; i < zCountB; i++)
                {
                    offset += zOffsetB;
                    Vector3 spot = new Vector3(transform.position.x, transform.position.y, transform.position.z - offset);
                    Instantiate(leObject, spot, Quaternion.identity);
                }
            }
        }
    }
}
