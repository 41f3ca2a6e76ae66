using UnityEngine;

namespace Steer2D
{
    public class Flock : SteeringBehaviour
    {
        public float NeighbourRadius = 3; //agents in this radius are the flock
        public float SeparationRadius = 1; //flockmates in this radius are too close

        /// <summary>
        /// Keep apart from flockmates that are too close, go along with their mean velocity and toward their centre
        /// </summary>
        public override Vector3 GetVelocity()
        {
            Vector3 apart = Vector3.zero;
            Vector3 velocity = Vector3.zero;
            Vector3 centre = Vector3.zero;
            int count = 0;
            foreach (SteeringAgent other in FindObjectsOfType<SteeringAgent>())
            {
                float distance = Vector3.Distance(transform.position, other.transform.position);
                if (other == agent || distance > NeighbourRadius)
                {
                    continue;
                }
                if (distance < SeparationRadius)
                {
                    apart += (transform.position - other.transform.position).normalized * agent.MaxVelocity;
                }
                velocity += other.CurrentVelocity;
                centre += other.transform.position;
                count++;
            }

            if (count == 0)
            {
                return Vector3.zero;
            }
            return apart + (velocity / count - agent.CurrentVelocity) + (centre / count - transform.position);
        }
    }
}
