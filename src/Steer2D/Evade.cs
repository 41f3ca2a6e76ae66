/*
 * Steers the agent away from where TargetAgent is predicted to be, but only while TargetAgent is
 * within FleeRadius of this agent. Otherwise it contributes nothing.
 */
using UnityEngine;

namespace Steer2D
{
    public class Evade : SteeringBehaviour
    {
        public SteeringAgent TargetAgent;
        public bool DrawGizmos;
        public float FleeRadius = 1;

        /// <summary>
        /// Predict target point and then flee
        /// </summary>
        public override Vector3 GetVelocity()
        {
            float distance = Vector3.Distance(transform.position, TargetAgent.transform.position);
            if (distance < FleeRadius)
            {
                // Looks further ahead the farther the target is; e.g. distance 2 and target
                // MaxVelocity 4 predict 0.5 s along its current velocity.
                float predictionTime = distance / TargetAgent.MaxVelocity;
                Vector3 predictedPoint = TargetAgent.transform.position + (TargetAgent.CurrentVelocity * predictionTime);
                // A seek-toward-prediction force, negated as a whole, so the current-velocity term
                // is negated too.
                return -((((predictedPoint - transform.position).normalized * agent.MaxVelocity) - agent.CurrentVelocity));
                
            }

            return Vector3.zero;
        }

        void OnDrawGizmos()
        {
            if (DrawGizmos)
            {
                Gizmos.color = Color.blue;
                Gizmos.DrawWireSphere(TargetAgent.transform.position, FleeRadius);
            }
        }
    }
}
