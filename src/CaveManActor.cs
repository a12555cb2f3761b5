using UnityEngine;
public class CaveManActor : Actor
{
    public Actor spiritAnimal;
    GameObject _torch;
    Transform _holsterSearchEmitter;
    [SerializeField]
    LayerMask _holsterMask;
    bool _canHolster;
    public bool IsTorchEquipped { get { return _torch.activeSelf; } }
    protected override void Awake ()
    {
        base.Awake ();
        // The camera follows the caveman from the start. SummonAnimal hands it to the spirit, and
        // the spirit's RemoveSelf hands it back.
        Camera.main.GetComponent<CameraController> ().target = transform;
        _torch = transform.FindChild ("Torch").gameObject;
        _holsterSearchEmitter = transform.FindChild ("HolsterSearch");
        _summonTimeLeft = _summonTime;
        _canHolster = true;
    }
    void Update ()
    {
        // Pass velocity and get wanted output from the input
        HandleInput ();

        // Apply gravity
        _velocity.y += Gravity * Time.deltaTime;

        // Move the controller taking account of framerate
        _controller.Move (_velocity * Time.deltaTime);

        // Dirty, messy, nasty collision checks
        if (CollisionData.top || CollisionData.bottom)
        {
            _velocity.y = 0;
        }

        if (CollisionData.left || CollisionData.right)
        {
            // Direction is read before velocity is zeroed. Mathf.Sign(0) is 1, so zero velocity
            // pushes right.
            float direction = Mathf.Sign (_velocity.x);
            _velocity.x = 0f;
            _velocitySmoothing.x = 0f;

            if (CollidingObject != null && CollidingObject.weight <= _pushStrength)
            {
                PushObject (Vector2.right * direction);
            }
        }

        if (Input.GetButtonDown("Pause"))
        {
            GameManager.instance.PauseGame();
        }

        // Falling below y = -3 counts as a pit death. The actor reports it, then destroys itself.
        if (transform.position.y < -3)
        {
            GameManager.instance.KillPlayer(GameManager.PlayerKillMethod.Pit);
            Destroy(gameObject);
        }
    }
    void HandleInput ()
    {
        Vector2 input = new Vector2 (Input.GetAxisRaw ("Horizontal"), Input.GetAxisRaw ("Vertical"));
        // Apply horizontal velocity
        _velocity.x = Mathf.SmoothDamp (_velocity.x, input.x * MovementSpeed, ref _velocitySmoothing.x, CollisionData.bottom ? AccelerationGround : AccelerationAir);

        // Mirror when flipping direction
        if (input.x != 0)
        {
            // Facing is stored as localScale.x = ±1. The camera and DetectHolsters read it.
            transform.localScale = new Vector3 (Mathf.Sign (input.x), transform.localScale.y, transform.localScale.z);
        }

        _animator.SetBool ("Walking", input.x != 0);

        //Make sure the jump button is an actual button, and not an axis input, also do grounded checkes for ALL jumps
        if (Input.GetButtonDown ("Jump"))
        {
            if (CollisionData.bottom)
            {
                _velocity.y = JumpForce;
            }
        }

        //This just helps with not re-triggering the summon animation
        if (input.y <= 0)
        {
            // Releasing up re-arms the holster check, so holding up triggers it only once.
            _canHolster = true;
        }

        if (input.y != -1)
        {
            // The timer restarts whenever down is not fully held. While airborne it neither counts
            // nor resets.
            _summonTimeLeft = _summonTime;
        }

            //Be able to pull the 'Torch' from another person's holster
            if (input.y == 1 && input.x == 0 && _canHolster)
        {
            DetectHolsters ();
            _canHolster = false;
        }
        //Spirit summon
        else if (input.y == -1 && input.x == 0)
        {
            if (CollisionData.bottom)
            {
                _summonTimeLeft -= Time.deltaTime;
                if (_summonTimeLeft <= 0)
                {
                    SummonAnimal ();
                }
            }
        }
    }
    public void DetectHolsters ()
    {
        // Raycast size for holster detection
        Vector2 startPoint = _holsterSearchEmitter.position;
        float h = Mathf.Sign (transform.localScale.x);

        // Searches 0.7 units ahead of the HolsterSearch child, only on _holsterMask layers.
        RaycastHit2D objectSearch = Physics2D.Raycast (startPoint, Vector2.right * h, .7f, _holsterMask);
        Debug.DrawRay (startPoint, Vector2.right * h * .7f, Color.red);

        if (objectSearch)
        {
            // With a torch equipped, it is handed to the hit object's Torch child if that child
            // exists and is inactive (an empty holster). Otherwise a torch is taken only if that
            // child exists and is active.
            if (IsTorchEquipped)
            {
                Transform holsterTorch = objectSearch.transform.FindChild ("Torch");
                if (holsterTorch && !holsterTorch.gameObject.activeSelf)
                {
                    _torch.SetActive (false);
                    holsterTorch.gameObject.SetActive (true);
                    _animator.SetBool ("HasTorch", false);
                }
            }
            else
            {
                //Dirty check in case it hits another object that is not a holster
                Transform torch = objectSearch.transform.FindChild ("Torch");
                if (torch && torch.gameObject.activeSelf)
                {
                    torch.gameObject.SetActive (false);
                    _torch.SetActive (true);
                    _animator.SetBool ("HasTorch", true);
                }
            }
        }
    }
    void SummonAnimal ()
    {
        // No spirit is granted until an altar puzzle is solved.
        if (spiritAnimal == null)
        {
            return;
        }
        _animator.SetBool ("Summon", true);

        spiritBond = Instantiate (spiritAnimal, transform.position, transform.rotation);
        // The spirit needs this back-reference to re-enable the caveman when it is dismissed.
        spiritBond.spiritBond = this;
        Camera.main.GetComponent<CameraController> ().target = spiritBond.transform;
        // The timer resets so the next summon needs a full hold again.
        _summonTimeLeft = _summonTime;
        //If we did manage to summon a spirit animal, reset the summon timer and disable this component
        //(so the player doesn't accidentaly spawn two spirits, and so the animation doesn't replay)
        this.enabled = false;
    }
    public void BlowOutTorch ()
    {
        GameManager.instance.KillPlayer(GameManager.PlayerKillMethod.Torch);
    }
}
