// Stand-in for the CharacterMotor script of Unity's standard assets (Character Controllers):
// only its movement settings, which MoveUp reads.
using System;
using UnityEngine;

public class CharacterMotor : MonoBehaviour
{
    public CharacterMotorMovement movement = new CharacterMotorMovement();
}

[Serializable]
public class CharacterMotorMovement
{
    public float maxForwardSpeed;
    public float maxSidewaysSpeed;
    public float maxBackwardsSpeed;
    public float maxGroundAcceleration;
    public float maxAirAcceleration;
    public float gravity;
    public float maxFallSpeed;
}
