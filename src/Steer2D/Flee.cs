using UnityEngine;

namespace Steer2D
{
    public class Flee : SteeringBehaviour
    {
        public bool DrawGizmos;
        public Vector3 TargetPoint = Vector3.zero; //target where to flee from
        public float FleeRadius = 1; //if target get in this radius then flee


        /// <summary>
        /// Flee from target if in flee radius
        /// </summary>
        public override Vector3 GetVelocity()
        {
            float distance = Vector3.Distance(transform.position, TargetPoint);
            if (distance < FleeRadius)
            {
                // Negated seek force toward TargetPoint. It is applied only while inside
                // FleeRadius, otherwise zero.
                return -((((TargetPoint - transform.position).normalized * agent.MaxVelocity) - agent.CurrentVelocity));
            }

            return Vector3.zero;
        }

        void OnDrawGizmos()
        {
            if (DrawGizmos)
            {
                Gizmos.color = Color.blue;
                Gizmos.DrawWireSphere(TargetPoint, FleeRadius);
            }
        }
    }
}
