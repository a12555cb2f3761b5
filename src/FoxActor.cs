/*
 * Drives a summoned spirit animal that can jump, stick briefly to walls and wall-jump. Each frame
 * it reads input, adds gravity, moves through the controller and then reacts to the new collision
 * flags. Holding down while grounded for _summonTime, or falling below y -3, calls RemoveSelf,
 * which returns control and the camera to the linked spiritBond and destroys the fox.
 */
using System.Collections;
using UnityEngine;
public class FoxActor : Actor
{
    public CaveManActor caveMan;
    bool _isSticking;
    Coroutine _unstickRoutine;
    /// <summary>
    /// Seconds that horizontal input is ignored after touching a wall in mid-air.
    /// </summary>
    public float wallStickTime = .3f;
    public Vector2 WallJumpForce { get { return movementParameters.wallJumpForce; } }    
    protected override void Awake ()
    {
        base.Awake ();
        _summonTimeLeft = _summonTime;
    }
    void Update ()
    {
        //I was too lazy to make the fall trigger an animation
        if (transform.position.y < -3)
        {
            // Destroy takes effect at the end of the frame, so the rest of Update still runs.
            RemoveSelf ();
        }

        // Pass velocity and get wanted output from the input
        HandleInput ();

        // Apply gravity
        _velocity.y += Gravity * Time.deltaTime;

        // Move the controller taking account of framerate
        _controller.Move (_velocity * Time.deltaTime);

        // Landing or hitting a ceiling ends any wall stick; Grounded is only set when it was
        // false.
        if(CollisionData.top || CollisionData.bottom)
        {
            _velocity.y = 0;
            _isSticking = false;
            if(_unstickRoutine != null)
            {
                StopCoroutine(_unstickRoutine);
            }
            if (CollisionData.bottom && !_animator.GetBool("Grounded"))
            {
                _animator.SetBool("Grounded", true);
            }
        }
        if (!CollisionData.bottom)
        {
            _animator.SetBool("Grounded", false);
        }
        if (CollisionData.left || CollisionData.right)
        {
            // The direction is taken before zeroing; Mathf.Sign returns 1 for 0, so a stopped
            // actor pushes right.
            float direction = Mathf.Sign(_velocity.x);
            _velocity.x = 0f;
            _velocitySmoothing.x = 0f;
            if (CollidingObject != null && CollidingObject.weight <= _pushStrength)
            {
                PushObject(Vector2.right * direction);
            }

            //Wall sticking
            if(!CollisionData.bottom && !_isSticking)
            {
                // The _isSticking guard keeps one Unstick running at a time, and its handle lets a
                // landing or leaving the wall cancel it early.
                _unstickRoutine = StartCoroutine(Unstick());
            }
        }
    }
    IEnumerator Unstick()
    {
        _isSticking = true;
        yield return new WaitForSeconds(wallStickTime);
        _isSticking = false;
    }
    void HandleInput ()
    {
        Vector2 input = new Vector2 (Input.GetAxisRaw ("Horizontal"), Input.GetAxisRaw ("Vertical"));
        // Apply horizontal velocity
        float smoothedX = Mathf.SmoothDamp (_velocity.x, input.x * MovementSpeed, ref _velocitySmoothing.x, CollisionData.bottom ? AccelerationGround : AccelerationAir);

        // Mirror when flipping direction
        if (input.x != 0)
        {
            transform.localScale = new Vector3 (Mathf.Sign (input.x), transform.localScale.y, transform.localScale.z);
        }

        _animator.SetBool("Walking", input.x != 0);

        //Spirit summon
        if (input.y == -1 && input.x == 0 && CollisionData.bottom)
        {
            // Any frame without down held, no horizontal input and ground contact resets the
            // timer, so at 0.6 s the hold must last about 36 frames at 60 fps.
            _summonTimeLeft -= Time.deltaTime;
            if (_summonTimeLeft <= 0)
            {
                RemoveSelf();
                
            }
        }
        else
        {
            _summonTimeLeft = _summonTime;
        }

        if (!_isSticking)
        {
            // While sticking, smoothedX is discarded but SmoothDamp has still updated
            // _velocitySmoothing.x.
            _velocity.x = smoothedX;
        }

        if (Input.GetButtonDown("Jump"))
        {
            if (CollisionData.bottom)
            {
                _velocity.y = JumpForce;
                _animator.SetTrigger ("Jump");
            }
            //Wall jumping, first poll left wall, then right wall
            else if (_controller.FireRays(Vector2.left, .03f))
            {
                // Ground jumps take priority; a left wall uses +WallJumpForce.x and a right wall
                // uses its negation.
                _velocity.x = WallJumpForce.x;
                _velocity.y = WallJumpForce.y;
                _animator.SetTrigger("Walljump");
            }
            else if (_controller.FireRays(Vector2.right, .03f))
            {
                _velocity.x = -WallJumpForce.x;
                _velocity.y = WallJumpForce.y;
                _animator.SetTrigger("Walljump");
            }

        }
        //Cancel wall sticking as soon as the player stops colliding with a wall
        if(!(_controller.FireRays(Vector2.left, .03f) || _controller.FireRays(Vector2.right, .03f)))
        {
            _isSticking = false;
            if (_unstickRoutine != null)
            {
                StopCoroutine(_unstickRoutine);
            }
        }
    }
    void RemoveSelf()
    {

        // spiritBond is set by the summoner; this re-enables the caveman component it disabled on
        // summoning.
        spiritBond.enabled = true;
        Camera.main.GetComponent<CameraController>().target = spiritBond.transform;
        spiritBond.GetComponent<Animator>().SetBool("Summon", false);
        Destroy(gameObject);
    }
}
