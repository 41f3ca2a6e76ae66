using UnityEngine;

namespace Steer2D
{
    public abstract class SteeringBehaviour : MonoBehaviour
    {
        protected SteeringAgent agent;

        void Start()
        {
            agent = GetComponent<SteeringAgent>();
        }

        /// <summary>
        /// Steering force that this behaviour adds to the agent's velocity
        /// </summary>
        public abstract Vector3 GetVelocity();
    }
}
