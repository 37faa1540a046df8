/*
 * Activates this object at start and deactivates it time seconds later (3 by default) through a
 * delayed Invoke.
 */
using UnityEngine;

public class SetFalseMe : MonoBehaviour
{
    public float                        time = 3;
    // Use this for initialization
    void Start()
    {
        gameObject.SetActive(true);
        Invoke("SetFalse",time);
    }


    public void SetFalse()
    {
        gameObject.SetActive(false);
    }
}
