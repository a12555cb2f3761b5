using System.Collections;
using UnityEngine;

/// <summary>
/// Interactuable inflamable (hojas secas).
/// </summary>
[RequireComponent(typeof(Animator))]
public class Flammable : MonoBehaviour {
    /// <summary>
    /// Optional; when empty, the leaves just burn away.
    /// </summary>
    [SerializeField] private Wind _linkedWind;

    /// <summary>
    /// Referencia al animator de este objeto
    /// </summary>
    private Animator _animator;

    /// <summary>
    /// Guarda la referencia al animator
    /// </summary>
    private void Awake() {
        _animator = GetComponent<Animator>();
    }

    /// <summary>
    /// Si la caveman entra y tiene la antorcha la quema.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other) {
        if (other.CompareTag("Caveman") && other.GetComponent<CaveManActor>().IsTorchEquipped) {
            _animator.SetTrigger("Burn");
            StartCoroutine(Burn());
        }
    }

    /// <summary>
    /// Coroutine que espera un single frame para que se inicie la animación
    /// y mira si ya ha acabado el animator.
    /// Cuando acaba, destruye el objeto.
    /// </summary>
    private IEnumerator Burn() {
        // Without this frame, the animator still reports the previous state after SetTrigger,
        // whose normalizedTime may already be 1, so the leaves could vanish before burning.
        yield return null; // esperamos un single frame a que del tiempo a estar listo

        // mientras que esté en transición o no haya acabado la primera animación
        while (_animator.IsInTransition(0) ||
               _animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1) {
            yield return null;
        }

        if (_linkedWind != null) {
            // activa el vendaval (cuando destruye su hoja)
            _linkedWind.enabled = true;
        }

        // The wind is enabled first because destroying this object also stops this coroutine.
        Destroy(gameObject);
    }
}
