/*
 * Shows the Resume child only when GameManager set canResume, meaning a save exists on scene 0.
 */
using UnityEngine;

public class MenuButtonsManager : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        if (GameManager.instance.canResume)
            transform.Find("Resume").gameObject.SetActive(true);
        else
            transform.Find("Resume").gameObject.SetActive(false);
    }
}
