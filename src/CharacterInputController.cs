using UnityEngine;

public class CharacterInputController : MonoBehaviour {
    CharacterMotor motor;
    zombieBehaviour zombie;

    void Start () {
        motor = GetComponent<CharacterMotor>();
        zombie = GetComponent<zombieBehaviour>();
    }

    // Horizontal drives x and Vertical drives z. A bot horde takes no input.
    void Update () {
        if (zombie.isBOT) return;
        motor.direction = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
    }
}
