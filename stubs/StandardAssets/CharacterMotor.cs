// Stand-in for the standard asset CharacterMotor: keeps the input and moves its object; no character physics. Not the asset's code.
using UnityEngine;

public class CharacterMotor : MonoBehaviour
{
    public float speed = 6f;

    [System.NonSerialized]
    public Vector3 inputMoveDirection = Vector3.zero;
    [System.NonSerialized]
    public bool inputJump;

    void Update()
    {
        transform.position += inputMoveDirection * speed * Time.deltaTime;
    }
}
