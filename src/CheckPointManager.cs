/*
 * Reacts only to the object named "Player - Caveman". It shows an optional first child, then
 * either saves progress under _saveId or, on the last checkpoint, starts GameManager's auto-walk.
 */
using UnityEngine;
public class CheckPointManager : MonoBehaviour
{
    [SerializeField]
    int _saveId;
    void Start()
    {
        if (transform.childCount > 0)
        {
            transform.GetChild(0).gameObject.SetActive(false);
        }
    }
    void OnTriggerEnter2D (Collider2D other)
    {
        if (other.name == "Player - Caveman")
        {
            if (transform.childCount > 0)
            {
                transform.GetChild(0).gameObject.SetActive(true);
            }

            //If this is the last CheckPoint of the level, make the player walk to the einbaum
            if (_saveId == transform.parent.childCount - 1)
            {
                StartCoroutine(GameManager.instance.PlayerAutoWalk(true));
            }
            else
            {
                GetComponent<Animator>().SetBool("isActive", true);
                GameManager.instance.SaveScene(_saveId);
            }
        }
    }
}
