using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Has no behaviour in the shown code.
/// </summary>
public class MenuController : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

}
