/*
 * Drives the Animator's "Forward" float from the W key on every frame: 0.5 while the key is held,
 * 0 otherwise.
 */
using UnityEngine;

public class SetAnimator : MonoBehaviour
{
    public  Animator                      myAnim;
    int                                   state;
    bool                                  anim;
    bool                                  once;

    void Start()
    {
        // This replaces any Animator assigned in the Inspector with the one on this object. Update
        // throws if this object has none.
        myAnim = GetComponent<Animator>();
    }

    void Update()
    {
            // Forward is 0.5 while W is held and 0 once it is released.
            if ( Input.GetKey( KeyCode.W ) )
            {
                state = 1;
            }else
            {
                state = 0;
            }

            if (state > 0 )
            {
                myAnim.SetFloat("Forward", 0.5f);  
            }else
            {
                myAnim.SetFloat("Forward", 0);
            }
        
    }
}
