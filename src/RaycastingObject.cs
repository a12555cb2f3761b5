using UnityEngine;

/// <summary>
/// Base for raycast collision. The body is forced kinematic so physics never moves it.
/// </summary>
[RequireComponent(typeof(Rigidbody2D), typeof(BoxCollider2D))]
public abstract class RaycastingObject : MonoBehaviour
{
    #region Constant
    /// <summary>
    /// Rays start this far inside the collider so a flush contact is still detected.
    /// </summary>
    public const float SkinWidth = .015f;
    #endregion

    #region Serialized Fields
    [SerializeField]
    protected Vector2 rayCount = new Vector2(4, 4);
    [SerializeField]
    protected LayerMask _collisionMask;
    #endregion
    #region Optimization Structs
    internal RayOrigins rayOrigins;
    internal Vector2 raySpacing;
    #endregion
    #region Private Components
    private BoxCollider2D _collider;
    #endregion
    #region Unity Callbacks
    protected virtual void Awake()
    {
        _collider = GetComponent<BoxCollider2D>();
        GetComponent<Rigidbody2D>().isKinematic = true;
        CalculateRaySpacing();
    }
    #endregion

    #region Optimization Methods
    /// <summary>
    /// Calculates the ray spacing.
    /// </summary>
    public void CalculateRaySpacing()
    {
        Bounds bounds = _collider.bounds;
        bounds.Expand(SkinWidth * -2);

        // Spacing between rays of the character
        raySpacing.x = bounds.size.y / (rayCount.x - 1);
        raySpacing.y = bounds.size.x / (rayCount.y - 1);
    }

    /// <summary>
    /// Updates the ray origin positions.
    /// </summary>
    public void UpdateRayOrigins()
    {
        // Bounds are read fresh each call, so this should run after the object moves.
        Bounds bounds = _collider.bounds;
        bounds.Expand(SkinWidth * -2);

        rayOrigins.topLeft = new Vector2(bounds.min.x, bounds.max.y);   //Upper left corner of collider
        rayOrigins.topRight = new Vector2(bounds.max.x, bounds.max.y);  //Upper right corner of collider
        rayOrigins.bottomLeft = new Vector2(bounds.min.x, bounds.min.y);//Lower left corner of collider
        rayOrigins.bottomRight = new Vector2(bounds.max.x, bounds.min.y);//Lower right cornet of collider
    }
    #endregion

    #region Optimization Structs
    internal struct RayOrigins
    {
        public Vector2 topLeft;
        public Vector2 topRight;
        public Vector2 bottomLeft;
        public Vector2 bottomRight;
    }

    #endregion
}
