using UnityEngine;

namespace Steer2D
{
    public class Seek : SteeringBehaviour
    {
        public Vector3 TargetPoint = Vector3.zero;
        public GameObject Target; //when set, its position is the target point

        /// <summary>
        /// Seek the target point
        /// </summary>
        public override Vector3 GetVelocity()
        {
            if (Target != null)
            {
                TargetPoint = Target.transform.position;
            }

            return ((TargetPoint - transform.position).normalized * agent.MaxVelocity) - agent.CurrentVelocity;
        }
    }
}
