using UnityEngine;

namespace Steer2D
{
    public class SteeringAgent : MonoBehaviour
    {
        public float MaxVelocity = 3;
        public Vector3 CurrentVelocity = Vector3.zero;

        /// <summary>
        /// Add up the forces of the enabled behaviours and move by the resulting velocity
        /// </summary>
        void Update()
        {
            Vector3 force = Vector3.zero;
            foreach (SteeringBehaviour behaviour in GetComponents<SteeringBehaviour>())
            {
                if (behaviour.enabled)
                {
                    force += behaviour.GetVelocity();
                }
            }

            CurrentVelocity = Vector3.ClampMagnitude(CurrentVelocity + force, MaxVelocity);
            transform.position += CurrentVelocity * Time.deltaTime;
        }
    }
}
