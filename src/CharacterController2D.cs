using UnityEngine;
/// <summary>
/// The velocity passed to Move is a per-frame displacement, not units per second.
/// </summary>
public class CharacterController2D : RaycastingObject
{
    public CollisionData collisionData;
    Transform _transform;
    protected override void Awake ()
    {
        base.Awake ();
        _transform = transform;
    }
    public void Move (Vector2 velocity)
    {
        // Reset clears only the four flags. collidingObject keeps its last value until another
        // horizontal hit.
        collisionData.Reset ();

        UpdateRayOrigins ();
        if (velocity.x != 0)
        {
            // Horizontal goes first so the vertical rays can be offset by the already clipped
            // velocity.x.
            CheckHorizontalCollisions (ref velocity);
        }

        if (velocity.y != 0)
        {
            CheckVerticalCollisions (ref velocity);
        }

        _transform.Translate (velocity);
    }
    void CheckHorizontalCollisions (ref Vector2 velocity)
    {
        // Horizontal direction the character is going in
        int direction = velocity.x > 0 ? 1 : -1;

        // Make sure the horizontal ray is the same or longer than velocity
        float rayLength = Mathf.Abs (velocity.x) + SkinWidth;

        // Check the amount of horizontal rays fit
        for (uint i = 0; i < rayCount.x; i++)
        {
            // Rays fan downward from the leading top corner, spaced raySpacing.x apart.
            Vector2 rayOrigin = (direction == 1) ? rayOrigins.topRight : rayOrigins.topLeft;

            // Shift RayOrigin down by raySpace.x because they take the whole Raycast lenght regardless of settings
            rayOrigin.y -= raySpacing.x * i;

            // Create the RayCast, towards right or left depending on velocity direction
            RaycastHit2D hit = Physics2D.Raycast (rayOrigin, Vector2.right * direction, rayLength, _collisionMask);

            // If we hit something,
            if (hit)
            {
                // Set the ray length to match distance to target
                rayLength = hit.distance - SkinWidth;

                // Zero out horizontal velocity
                velocity.x = direction == 1 ? rayLength : -rayLength;

                // Save data
                collisionData.right = direction == 1;
                collisionData.left = direction == -1;
                collisionData.collidingObject = hit.transform.GetComponent<Interactable> ();
            }
        }
    }
    void CheckVerticalCollisions (ref Vector2 velocity)
    {
        // Now use the same logic for up/down
        int direction = velocity.y > 0 ? 1 : -1;

        // Make sure the vertical ray is the same or longer than velocity
        float rayLength = Mathf.Abs (velocity.y) + SkinWidth;

        // Check the amount of vertical rays fit
        for (uint i = 0; i < rayCount.y; i++)
        {
            Vector2 rayOrigin = (direction == 1) ? rayOrigins.topLeft : rayOrigins.bottomLeft;

            // Shift RayOrigin right by raySpace.y and by the horizontal movement
            rayOrigin.x += raySpacing.y * i + velocity.x;

            // Create the RayCast, towards up or down depending on velocity direction
            RaycastHit2D hit = Physics2D.Raycast (rayOrigin, Vector2.up * direction, rayLength, _collisionMask);

            // If we hit something,
            if (hit)
            {
                // Set the ray length to match distance to target
                rayLength = hit.distance - SkinWidth;

                // Zero out vertical velocity
                velocity.y = direction == 1 ? rayLength : -rayLength;

                // Save data
                collisionData.top = direction == 1;
                collisionData.bottom = direction == -1;
            }
        }
    }
    /// <summary>
    /// Probes without moving and without touching collisionData. Origins switch only on direction.x
    /// == 1 exactly, so pass unit left or right.
    /// </summary>
    public bool FireRays (Vector2 direction, float rayLength = 0.03f)
    {
        for (uint i = 0; i < rayCount.x; i++)
        {
            Vector2 rayOrigin = (direction.x == 1) ? rayOrigins.topRight : rayOrigins.topLeft;

            // Shift RayOrigin down by raySpace.x because they take the whole Raycast lenght regardless of settings
            rayOrigin.y -= raySpacing.x * i;

            // Create the RayCast, towards right or left depending on velocity direction
            RaycastHit2D hit = Physics2D.Raycast (rayOrigin, direction, rayLength, _collisionMask);

            // If we hit something,
            if (hit)
            {
                return true;
            }
        }
        return false;
    }
    [System.Serializable]
    public struct CollisionData
    {
        public bool left, right, top, bottom;
        public Interactable collidingObject;
        public void Reset ()
        {
            left = right = top = bottom = false;
        }
    }
}
