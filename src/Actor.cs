/*
 * Shared base for the movable characters. Awake caches the required CharacterController2D and
 * Animator and fills the summon countdown. The tuning properties read straight through to
 * movementParameters, and PushObject moves whatever Interactable the controller last hit together
 * with the actor.
 */
using UnityEngine;
[RequireComponent(typeof(CharacterController2D), typeof(Animator))]
public abstract class Actor : MonoBehaviour
{
    [SerializeField]
    protected int _pushStrength = 1;
    protected float _pushSpeed = 3f;
    protected float _summonTime = 0.6f;
    public MovementParameters movementParameters;
    protected CharacterController2D _controller;
    protected Vector2 _velocitySmoothing;
    protected Vector2 _velocity;
    protected Animator _animator;
    protected float _summonTimeLeft;
    //This is used for spirit animals
    internal Actor spiritBond;
    /// <summary>
    /// These are read on every access, so movementParameters must be assigned before any movement
    /// property is used.
    /// </summary>
    public float Gravity { get { return movementParameters.gravity; } }
    public float MovementSpeed { get { return movementParameters.movementSpeed; } }
    public float AccelerationGround { get { return movementParameters.accelerationGround; } }
    public float AccelerationAir { get { return movementParameters.accelerationAir; } }
    public float JumpForce { get { return movementParameters.jumpForce; } }
    public CharacterController2D.CollisionData CollisionData { get { return _controller.collisionData; } }
    protected Interactable CollidingObject { get { return CollisionData.collidingObject; } }
    protected virtual void Awake ()
    {
        _controller = GetComponent<CharacterController2D> ();
        _animator = GetComponent<Animator> ();
        _summonTimeLeft = _summonTime;
    }
    protected void PushObject (Vector2 direction)
    {
        // CollidingObject must be non-null here; callers check it and its weight before calling.
        CollidingObject.Move (direction * _pushSpeed * Time.deltaTime);
        // The actor follows at push speed with a -0.15 downward component, e.g. direction (1,0) at
        // speed 3 gives (3, -0.15) units per second before frame scaling, moved through the
        // controller's collision checks.
        _controller.Move (new Vector2 (1f * direction.x * _pushSpeed, -.15f) * Time.deltaTime);
    }
}
