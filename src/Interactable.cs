/*
 * Applies gravity every frame to a body moved by CharacterController2D, and offers Move for
 * outside pushes that shift the body without changing its own velocity.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterController2D))]
public class Interactable : MonoBehaviour
{
    #region Parameters
    public float gravity = -5;
    /// <summary>
    /// Compared by MammothActor against its push strength, so only pieces with a low enough weight
    /// get pushed.
    /// </summary>
    [Range(1, 3)] public int weight = 1;
    #endregion

    #region private variables
    private Vector2 _velocity;
    private CharacterController2D _controller;

    public CharacterController2D.CollisionData CollisionData
    {
        get { return _controller.collisionData; }
    }
    #endregion

    #region Unity Callbacks
    protected virtual void Awake()
    {
        _controller = GetComponent<CharacterController2D>();
    }

    protected virtual void Update()
    {
        _velocity.y += gravity * Time.deltaTime;
        _controller.Move(_velocity * Time.deltaTime);

        // Clearing vertical speed on floor or ceiling contact stops gravity from building up while
        // the body rests.
        if (CollisionData.top || CollisionData.bottom)
            _velocity.y = 0;
    }
    #endregion

    /// <summary>
    /// Move Interactable by given velocity
    /// </summary>
    /// <param name="velocity"></param>
    public void Move(Vector2 velocity)
    {
        _controller.Move(velocity);
    }
}
