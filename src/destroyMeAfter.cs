/*
 * Schedules its object's destruction time seconds after each enable.
 */
using UnityEngine;

public class destroyMeAfter : MonoBehaviour
{
    public float time = 3f;

    private void OnEnable()
    {
        Destroy(gameObject, time);
    }

    private void DestroyMe()
    {
    }
}
