/*
 * Fires the Burn trigger on this object's Animator.
 */
using UnityEngine;

public class ThornBushManager : MonoBehaviour
{
    public void Burn()
    {
        GetComponent<Animator>().SetTrigger("Burn");
    }
}
