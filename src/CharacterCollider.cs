using UnityEngine;

public class CharacterCollider : MonoBehaviour {
    public float radius = 0.5f;

    // The trigger collider lets contacts reach zombieBehaviour.OnTriggerEnter.
    void Awake () {
        if (GetComponent<Collider>() == null)
        {
            SphereCollider trigger = gameObject.AddComponent<SphereCollider>();
            trigger.radius = radius;
            trigger.isTrigger = true;
        }
    }
}
