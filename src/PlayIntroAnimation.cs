using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class PlayIntroAnimation : MonoBehaviour
{
    #region Private Serialized Fields
    [SerializeField]
    private Animator _playerAnimator;
    [SerializeField]
    private Animator _bubbleAnimator;
    #endregion

    #region Private Fields
    /// <summary>
    /// Taken from this object, which RequireComponent guarantees has an Animator.
    /// </summary>
    private Animator _treeAnimator;
    private GameObject _torch;
    #endregion

    #region Unity Callbacks
    /// <summary>
    /// Gets the tree animator and hides the player's torch until the cutscene hands it over
    /// </summary>
    private void Awake()
    {
        _treeAnimator = GetComponent<Animator>();
        // The player must have a child named "Torch".
        _torch = _playerAnimator.transform.FindChild("Torch").gameObject;
        _torch.SetActive(false);
    }

    /// <summary>
    /// Disables player control, plays the intro animations of tree and player and starts moving the player
    /// </summary>
    private void Start()
    {
        // Player control stays off for the whole cutscene; this script does not turn it back on.
        _playerAnimator.GetComponent<Actor>().enabled = false;

        _treeAnimator.SetTrigger("Intro");
        _playerAnimator.SetTrigger("Intro");

        StartCoroutine(MovePlayer());
    }
    #endregion
    /// <summary>
    /// Moves the player to the right in steps, gives the torch to the player,
    /// then walks the player and the speech bubble to the right.
    /// Destroys this component afterwards.
    /// </summary>
    /// <returns></returns>
    private IEnumerator MovePlayer()
    {
        // Scripted walk: 2 s at 2 units/s (about 4 units), a 1.5 s pause, then 1.9 s at 1.7
        // units/s (about 3.2 units).
        yield return new WaitForSeconds(0.5f);
        float time = 0;

        while (time < 2)
        {
            _playerAnimator.transform.position += Vector3.right * Time.deltaTime * 2;
            time += Time.deltaTime;
            yield return null;
        }

        yield return new WaitForSeconds(1.5f);
        time = 0;

        while (time < 1.9f)
        {
            _playerAnimator.transform.position += Vector3.right * Time.deltaTime * 1.7f;
            time += Time.deltaTime;
            yield return null;
        }
        _playerAnimator.SetBool("HasTorch", true);
        // Waits for the torch-taking animation on layer 0 to finish once before the torch appears.
        // A frame first, as the animator still reports the previous state in the frame the bool is set.
        yield return null;
        while (_playerAnimator.IsInTransition(0) || _playerAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
        {
            yield return null;
        }
        _torch.SetActive(true);

        _playerAnimator.SetBool("Walking", true);

        time = 0;

        while (time < 10)
        {
            _playerAnimator.transform.position += Vector3.right * Time.deltaTime * 2.2f;

            // After 5 seconds the speech bubble shows and travels with the player at the same 2.2
            // units/s.
            if (time > 5)
            {
                if (!_bubbleAnimator.GetBool("isOn"))
                {
                    _bubbleAnimator.SetBool("isOn", true);
                }
                _bubbleAnimator.transform.position += Vector3.right * Time.deltaTime * 2.2f;
            }
            time += Time.deltaTime;
            yield return null;
        }
        // Removes only this component; the objects and the Animator stay.
        Destroy(this);
    }
}
