/*
 * Serializable group of tunable movement, jump and gravity values; a negative gravity pulls
 * downward.
 */
using UnityEngine;

[System.Serializable]
public class MovementParameters
{
    [Header("Movement")]
    public float movementSpeed = 5;
    public float accelerationGround = 0.15f;
    public float accelerationAir = 0.1f;

    [Header("Jump")]
    public float jumpForce = 5;
    public Vector2 wallJumpForce = new Vector2(5, 2);

    public float gravity = -12;
}
