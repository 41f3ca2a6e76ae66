/*
 * Moves this object to the world point of each left click and hands that point to whichever of
 * AgentSeek and AgentArrive is assigned. Start gives them the initial position.
 */
using UnityEngine;
using Steer2D;

public class Target : MonoBehaviour
{
    public Seek AgentSeek;
    public Arrive AgentArrive;

    // Use this for initialization
    void Start()
    {
        if (AgentSeek != null)
        {
            AgentSeek.TargetPoint = this.transform.position;
        }
        if (AgentArrive != null)
        {
            AgentArrive.TargetPoint = this.transform.position;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Vector3 v3 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // The mouse position has zero depth, so the world point sits at the camera's z;
            // zeroing puts it on the 2D plane.
            v3.z = 0;

            this.transform.position = v3;
            if (AgentSeek != null)
            {
                AgentSeek.TargetPoint = v3;
            }
            if (AgentArrive != null)
            {
                AgentArrive.TargetPoint = v3;
            }
        }
    }
}
