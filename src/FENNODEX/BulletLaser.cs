using UnityEngine;

namespace FENNODEX
{
    /// <summary>
    /// A laser bullet: drawn from its own position to the Target end, which the shooter moves onto
    /// the hit point.
    /// </summary>
    public class BulletLaser : MonoBehaviour
    {
        public Transform Target;

        private void Awake()
        {
            if (Target == null)
            {
                Target = new GameObject("Target").transform;
                Target.parent = transform;
            }
        }
    }
}
