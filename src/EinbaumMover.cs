/*
 * Carries a rider and ends the level. Each frame, one object on the carrier layer up to 3 units
 * above is shifted by the distance this object moved since the previous frame.
 */
using UnityEngine;
public class EinbaumMover : MonoBehaviour
{
    Transform _caveman;
    Vector3 _lastPos;
    BoxCollider2D _boxCollider;
    [SerializeField]
    LayerMask carrier;
    void Start ()
    {
        _caveman = FindObjectOfType<CaveManActor> ().transform;
        _boxCollider = transform.GetComponent<BoxCollider2D> ();
        _lastPos = transform.position;
    }
    void Update ()
    {
        RaycastHit2D hit = Physics2D.BoxCast (transform.position, _boxCollider.size, 0f, Vector2.up, 3f, carrier);
        // Past x 26.8 it moves toward the third SpawnPoints child at 3 units per second, and the
        // camera is handed back to the caveman.
        if (transform.position.x > 26.8f)
        {
            transform.position = Vector3.MoveTowards (transform.position, GameObject.Find ("SpawnPoints").transform.GetChild (2).position, Time.deltaTime * 3f);
            Camera.main.GetComponent<CameraController> ().target = _caveman;
        }
        if (transform.position.x > 137f)
        {
            GameManager.instance.LoadScene (0);
        }
        Vector3 diff = transform.position - _lastPos;
        if (hit)
        {
            hit.transform.position += diff;
        }
        _lastPos = transform.position;
    }
}
