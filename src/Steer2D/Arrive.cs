/*
 * Computes a steering correction that brings the agent to TargetPoint and eases it to a stop.
 * Outside SlowRadius it wants full MaxVelocity, between SlowRadius and StopRadius the speed
 * shrinks linearly, and inside StopRadius it wants to stand still. The returned vector is desired
 * minus current velocity, so it also brakes the inherited agent.
 */
using UnityEngine;

namespace Steer2D
{
    public class Arrive : SteeringBehaviour
    {
        public bool DrawGizmos;
        public Vector3 TargetPoint = Vector3.zero;
        public float SlowRadius = 1;
        public float StopRadius = 0.2f;

        /// <summary>
        /// Arrive at the target point
        /// </summary>
        public override Vector3 GetVelocity()
        {
            Vector3 desireVelocity;
            float distance = Vector3.Distance(transform.position, TargetPoint);
            desireVelocity = (TargetPoint - transform.position).normalized;

            if (distance < StopRadius)
            {
                desireVelocity = Vector3.zero;
            }
            else if (distance < SlowRadius)
            {
                // Linear ramp from full speed at SlowRadius to zero at StopRadius; e.g. SlowRadius
                // 1, StopRadius 0.2, distance 0.6 gives 0.4/0.8 = 0.5, so half of MaxVelocity.
                desireVelocity = (desireVelocity * agent.MaxVelocity) * ((distance - StopRadius) / (SlowRadius - StopRadius));
            }
            else
            {
                desireVelocity *= agent.MaxVelocity;
            }


            // Inside StopRadius this is -CurrentVelocity, which pushes the agent to rest.
            return desireVelocity - agent.CurrentVelocity;
        }

        void OnDrawGizmos()
        {
            if (DrawGizmos)
            {
                Gizmos.color = Color.blue;
                Gizmos.DrawWireSphere(TargetPoint, SlowRadius);
                Gizmos.color = Color.red;
                Gizmos.DrawWireSphere(TargetPoint, StopRadius);
            }
        }
    }
}
