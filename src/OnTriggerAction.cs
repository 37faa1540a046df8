/*
 * Turns this object's BoxCollider into a trigger and invokes one of three UnityEvents when another
 * collider enters, stays in or leaves it. With useTag set, only colliders whose tag is in
 * otherTags count. On enter, the inspector flags are applied to that collider in a fixed order
 * before On_Trigger fires. Without useTag, every contact fires the events and no flags apply.
 * InvoekAnotherFun lets those events schedule a method of this component by name.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(BoxCollider))]
public class OnTriggerAction : MonoBehaviour
{
    public bool useTag;
    public bool deActiveFirstChild;
    public bool destroyOther;
    public bool playOtherTween;
    public bool playOthersTweenOnChild;
    public bool playMoveTransform;
    public bool isKinematic;
    public bool activeMesh;
    public bool deactiveOtherColl;
    public bool otherRdBody;
    public bool onHook;
    public bool switchChild;
    public string[] otherTags;
    public Transform otherTransformForParking;
    [SerializeField] public UnityEvent On_Trigger;
    [SerializeField] public UnityEvent On_Trigger_Stay;
    [SerializeField] public UnityEvent On_Trigger_Exit;

    private bool onceEnter=true;
    private bool onceExit=true;

    private void Awake()
    {
       // Forced here so the trigger callbacks fire whatever the inspector setting is.
       GetComponent<BoxCollider>().isTrigger=true;

       if(isKinematic)
            GetComponent<Rigidbody>().isKinematic=true;
    }

    private void OnTriggerEnter(Collider other)
    {
       

        if (useTag)
        {
            // Only the first matching tag is handled; the break after On_Trigger ends the scan.
            foreach (string otherTag in otherTags)
            {
                if (other.CompareTag(otherTag))
                {
                   
                     if(deactiveOtherColl)
                     {
                      other.GetComponent<BoxCollider>().enabled=false;
                     }

                    if(activeMesh)
                    {
                     other.GetComponent<MeshRenderer>().enabled=true;
                    }

                    if(otherRdBody)
                    {
                      other.GetComponent<Rigidbody>().isKinematic=false;
                      other.GetComponent<Rigidbody>().useGravity=true;
                    }

                    // Destroy takes effect at the end of the frame, so the later steps in this
                    // block still reach the object.
                    if (destroyOther)
                    {
                        Destroy(other.gameObject);
                    }

                    if(playOtherTween)
                    {
                       other.GetComponent<DOTweenAnimation>().DOPlay();
                       // After retagging, this collider no longer matches otherTags in later
                       // enter, stay or exit calls.
                       other.tag="Untagged";
                    }
                    if(playOthersTweenOnChild)
                    {
                       other.transform.GetChild(0).GetComponent<DOTweenAnimation>().DOPlay();
                       other.tag="Untagged";
                    }
                    if(playMoveTransform)
                    {
                    }
                    if(other.transform.childCount>0 && deActiveFirstChild)
                    {
                       other.transform.GetChild(0).gameObject.SetActive(false);
                    }
                    if(onHook)
                    {
                    // A zero-length tween snaps the object onto this transform's position before
                    // it is parented here.
                    other.transform.DOMove(new Vector3(this.transform.position.x,this.transform.position.y,this.transform.position.z),0);
                    other.gameObject.transform.SetParent(this.transform);
                    }
                    if(switchChild)
                    {
                        // Requires the other object to have at least two children: child 0 is
                        // hidden and child 1 shown.
                        other.transform.GetChild(0).transform.gameObject.SetActive(false);
                       other.transform.GetChild(1).transform.gameObject.SetActive(true);
                    }
                    On_Trigger.Invoke();
                    break;
                  
                }
            }
        }
        if(!useTag)
        {
            On_Trigger.Invoke();
        }

        
    }
    private void OnTriggerStay(Collider other)
    {
        if (useTag)
        {
            foreach (string otherTag in otherTags)
            {
                if (other.CompareTag(otherTag))
                {
                    // onceEnter is never reset, so with useTag On_Trigger_Stay fires once in this
                    // component's lifetime. Without useTag it fires on every physics step of any
                    // contact.
                    if(onceEnter)
                    {
                        onceEnter=false;
                        On_Trigger_Stay.Invoke();
                        break;
                    }
                  
                }
            }
        }
        if(!useTag)
        {
            On_Trigger_Stay.Invoke();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (useTag)
        {
            foreach (string otherTag in otherTags)
            {
                if (other.CompareTag(otherTag))
                {
                    On_Trigger_Exit.Invoke();

                    // Like the options on enter, only for a listed tag.
                    if(playOtherTween)
                    {
                        other.GetComponent<DOTweenAnimation>().DOPlay();
                    }
                   
                    break;
               
                }
            }
        }
        if(!useTag)
        {
            On_Trigger_Exit.Invoke();
        }
    }

   /// <summary>
   /// Public wrapper for MonoBehaviour.Invoke so a UnityEvent can run a method of this component,
   /// named by fun, after t seconds.
   /// </summary>
   public void InvoekAnotherFun(string fun,float t)
   {
       Invoke(fun,t);
   }
}
