/*
 * Invokes onDisAble whenever this component or its GameObject is disabled or destroyed.
 */
using UnityEngine;
using UnityEngine.Events;

public class OnDisableEvent : MonoBehaviour
{
    public UnityEvent onDisAble;

  void OnDisable()
    {
        onDisAble.Invoke();
    }
}
