/*
 * Follows the target horizontally with a dead zone. When the target's position within the view
 * leaves the range _targetMinX to _targetMaxX, mirrored while it faces left, the camera moves just
 * enough to bring it back, clamped so the view stays inside 0 to _xBoundary.
 */
using UnityEngine;
[RequireComponent (typeof (Camera))]
public class CameraController : MonoBehaviour
{
    [Range (0, 16)]
    [SerializeField]
    float _targetMinX;
    [Range (0, 16)]
    [SerializeField]
    float _targetMaxX;
    float _cameraWidth;
    [Range (16, 400)]
    [SerializeField]
    int _xBoundary = 100;
    [HideInInspector]
    public Transform target;
    void Awake ()
    {
        Camera camera = GetComponent<Camera> ();
        // View width in world units, rounded, e.g. aspect 16/9 and size 5 give 17.8, which becomes
        // 18.
        _cameraWidth = Mathf.Round (2 * camera.aspect * camera.orthographicSize);
    }
    void Update ()
    {
        if (target == null)
        {
            return;
        }

        float playerPositionInCamera = target.position.x - transform.position.x + (.5f * _cameraWidth);
        float leftBoundary = _targetMinX;
        float rightBoundary = _targetMaxX;
        if (target.localScale.x == -1)
        {
            // Mirrored zone, e.g. width 18 with min 4 and max 6 becomes 12 to 14.
            leftBoundary = _cameraWidth - _targetMaxX;
            rightBoundary = _cameraWidth - _targetMinX;
        }

        // Check if we are outside bounds
        if (playerPositionInCamera < leftBoundary || playerPositionInCamera > rightBoundary)
        {
            float newX = Mathf.Clamp (transform.position.x + (playerPositionInCamera < leftBoundary ? leftBoundary - playerPositionInCamera : playerPositionInCamera - rightBoundary) * (playerPositionInCamera < leftBoundary ? -1 : 1), .5f * _cameraWidth, _xBoundary - .5f * _cameraWidth);
            transform.position = new Vector3 (newX, transform.position.y, transform.position.z);

        }
    }
}
