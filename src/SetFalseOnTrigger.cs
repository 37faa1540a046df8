/*
 * Deactivates this object when a collider tagged "Player" or "PlayerBody" enters its trigger.
 */
using UnityEngine;

public class SetFalseOnTrigger : MonoBehaviour
{

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player" || other.gameObject.tag == "PlayerBody")
        {
            gameObject.SetActive(false);
        }
    }
}
