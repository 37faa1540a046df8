/*
 * Sets the Animator integer "Abc" to 1 for a pick and 2 for a throw, logging each call.
 * OnThrowAnim schedules OnThrow one second later.
 */
using UnityEngine;

public class ThrowAnim : MonoBehaviour
{
    public Animator  anm;
    
    public void OnThrowAnim()
    {
        Invoke("OnThrow",1);   
    }

    public void OnPickAnim()
    {
        anm.SetInteger("Abc", 1);
        print("Calling Pick:"+anm.GetInteger("Abc")); 
    }

    public void OnThrowAnimSwitch()
    {
        anm.SetInteger("Abc",2);
        print("Calling Throw: "+anm.GetBool("ISpICK")); 
    }

    void OnThrow()
    {

    }
}
