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
                float checker = 0;
                for(int i = 0; i < zCountF; i++)
                {
                    checker += zOffsetF;
                    Vector3 spot = new Vector3(transform.position.x, transform.position.y, transform.position.z + checker);
                    Instantiate(leObject, spot, Quaternion.identity);
                }
                checker = 0;
                for (int i = 0; i < zCountB; i++)
                {
                    checker += zOffsetB;
                    Vector3 spot = new Vector3(transform.position.x, transform.position.y, transform.position.z - checker);
                    Instantiate(leObject, spot, Quaternion.identity);
                }
            }
        }
    }
}
