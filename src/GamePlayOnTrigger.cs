/*
 * Hides its own object the first time a collider tagged Player or PlayerBody enters it.
 */
using UnityEngine;

public class GamePlayOnTrigger : MonoBehaviour
{
    
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player" || other.gameObject.tag == "PlayerBody")
        {
            this.gameObject.SetActive(false);
        }
    }
}
