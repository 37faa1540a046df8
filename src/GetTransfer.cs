/*
 * Copies the player's world position and Euler rotation onto this object every frame, so it
 * follows the player exactly.
 */
using UnityEngine;

public class GetTransfer : MonoBehaviour
{
    public Transform player;
    Quaternion x;
    float y;
    void Start()
    {        
    }

    // Update is called once per frame
    void Update()
    {
        gameObject.transform.position = player.transform.position;
        gameObject.transform.eulerAngles = player.transform.eulerAngles;        
    }
}
