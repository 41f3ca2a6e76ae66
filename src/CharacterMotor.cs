using UnityEngine;

public class CharacterMotor : MonoBehaviour {
    public float speed = 3;
    // Set each frame by CharacterInputController, on the ground plane.
    public Vector3 direction = Vector3.zero;

    void Update () {
        transform.position += direction * speed * Time.deltaTime;
    }
}
