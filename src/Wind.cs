using UnityEngine;

/// <summary>
/// Gale zone that Flammable releases (enables) when its leaves burn away. Starts disabled.
/// </summary>
public class Wind : MonoBehaviour
{
    void OnTriggerEnter2D (Collider2D other)
    {
        // Trigger messages also reach disabled behaviours, so the zone acts only once released.
        if (enabled && other.CompareTag ("Caveman"))
        {
            other.GetComponent<CaveManActor> ().BlowOutTorch ();
        }
    }
}
