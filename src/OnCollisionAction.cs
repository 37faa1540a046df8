/*
 * Fires the On_Collision UnityEvent when this Rigidbody's object collides. It fires on any
 * collision, or with useTag set only for objects whose tag is in otherTags, optionally destroying
 * that object first.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(Rigidbody))]
public class OnCollisionAction : MonoBehaviour
{
    public bool useTag;
    public bool destroyOther;

    public string[] otherTags;
    public Transform otherTransformForParking;
    [SerializeField] public UnityEvent On_Collision;

    private bool onceEnter=true;
    private bool onceExit=true;

    private void Awake()
    {
    }
    private void OnCollisionEnter(Collision other)
    {
        if (useTag)
        {
            // With no break, a tag listed twice in otherTags fires the event twice for one
            // collision.
            foreach (string otherTag in otherTags)
            {
                if (other.gameObject.CompareTag(otherTag))
                {
                    if (destroyOther)
                    {
                        Destroy(other.gameObject);
                    }

                    On_Collision.Invoke();
                }
            }
        }

        if (!useTag)
        {
            On_Collision.Invoke();
        }
    }

    void OnLevelFail()
    {
        GameManager.instance.GameOver();
    }
}
