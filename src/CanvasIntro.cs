/*
 * Plays the intro splash while the EventSystem is disabled. Each child of _splash is activated in
 * turn and revealed by fading the last child's Image from opaque to clear over about one second.
 * After three seconds the Image fades back in over about half a second and the child is hidden. At
 * the third child the sequence stops and menu input is enabled.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class CanvasIntro : MonoBehaviour
{
    [SerializeField]
    Transform _splash;
    [SerializeField]
    EventSystem _eSystem;
    [SerializeField]
    GameObject _startButton;
    [SerializeField]
    GameObject _resumeButton;
    Color _offColor;
    Color _onColor;
    void Start ()
    {
        _onColor = new Color (0, 0, 0, 1);
        _offColor = new Color (0, 0, 0, 0);
        _splash.GetChild (0).gameObject.SetActive (false);
        _splash.GetChild (1).gameObject.SetActive (false);
        _eSystem.enabled = false;

        StartCoroutine (Splash ());
    }
    IEnumerator Splash ()
    {
        Image black = _splash.GetChild (_splash.childCount - 1).GetComponent<Image> ();
        for (int i = 0; i < _splash.childCount; i++)
        {
            // Restarted at 1 on every pass; the fade loops end once alpha passes 0 or 1.
            float alfa = 1f;
            _splash.GetChild (i).gameObject.SetActive (true);
            yield return new WaitForSeconds (1f);
            while (black.color.a > _offColor.a)
            {
                alfa -= Time.deltaTime;
                black.color = new Color (0, 0, 0, alfa);
                yield return null;
            }
            //Dirty check because the second one is the report
            if (i == 2)
            {
                _eSystem.enabled = true;
                // Resume is selected when it is active, otherwise start, giving the EventSystem an
                // initial selection.
                if (_resumeButton.activeSelf)
                {
                    _eSystem.SetSelectedGameObject (_resumeButton);
                }
                else
                {
                    _eSystem.SetSelectedGameObject (_startButton);
                }
                break;
            }

            // Wait a little before loading the fade in again
            yield return new WaitForSeconds (3f);
            while (black.color.a < _onColor.a)
            {
                alfa += Time.deltaTime * 2;
                black.color = new Color (0, 0, 0, alfa);
                yield return null;
            }
            _splash.GetChild (i).gameObject.SetActive (false);
        }
    }
}
