/*
 * Player-controlled actor that reads input, applies gravity and moves through the controller, and
 * pushes objects it walks into if they are light enough. It hands control back to the spirit bond
 * when it falls below y = -3 or is held down long enough on the ground.
 */
using UnityEngine;

public class MammothActor : Actor
{
    protected override void Awake()
    {
        base.Awake();
    }

    private void Update()
    {
        if (transform.position.y < -3)
        {
            RemoveSelf();
        }

        HandleInput();

        _velocity.y += Gravity * Time.deltaTime;
        _controller.Move(_velocity * Time.deltaTime);

        if (CollisionData.top || CollisionData.bottom)
            _velocity.y = 0;

        if (CollisionData.left || CollisionData.right)
        {
            // The sign is read before velocity is zeroed, since it is the only record of which way
            // the actor was heading.
            var sign = Mathf.Sign(_velocity.x);
            _velocity.x = 0;
            _velocitySmoothing.x = 0;

            if (CollidingObject != null && CollidingObject.weight <= _pushStrength)
            {
                PushObject(Vector2.right * sign);
            }
        }
    }

    private void HandleInput()
    {
        var input = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));

        // The acceleration value is used as SmoothDamp's smooth time, so a smaller value reaches
        // full speed sooner.
        _velocity.x = Mathf.SmoothDamp(_velocity.x, input.x * MovementSpeed, ref _velocitySmoothing.x, CollisionData.bottom ? AccelerationGround : AccelerationAir);

        if (input.x != 0)
            transform.localScale = new Vector3(Mathf.Sign(input.x), transform.localScale.y, transform.localScale.z);

        _animator.SetBool("Walking", input.x != 0);

        // Only pure down input on the ground counts the timer down; any other input resets it to
        // the full summon time.
        if (input.y == -1 && input.x == 0)
        {
            if (CollisionData.bottom)
            {
                _summonTimeLeft -= Time.deltaTime;

                if (_summonTimeLeft <= 0)
                {
                    RemoveSelf();
                }
            }
        }
        else
            _summonTimeLeft = _summonTime;

        if (Input.GetButtonDown("Jump"))
        {
            if (CollisionData.bottom)
            {
                _velocity.y = JumpForce;
                _animator.SetTrigger("Jump");
            }
        }


    }

    void RemoveSelf()
    {
        // Re-enables the spirit bond, points the camera at it and clears its Summon flag before
        // this actor is destroyed.
        spiritBond.enabled = true;
        Camera.main.GetComponent<CameraController>().target = spiritBond.transform;

        spiritBond.GetComponent<Animator>().SetBool("Summon", false);

        Destroy(gameObject);
    }
}
