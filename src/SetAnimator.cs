using UnityEngine;

/// <summary>
/// Sets the Animator "Forward" float from the W key.
/// </summary>
public class SetAnimator : MonoBehaviour
{
    public  Animator                      myAnim;
    int                                   state;
    bool                                  anim;
    bool                                  once;

    void Start()
    {
        myAnim = GetComponent<Animator>();
    }

    void Update()
    {
            // GetKeyDown is true only on the frame the key goes down, so Forward is 0.5 for that
            // single frame and 0 again on the next.
            if ( Input.GetKeyDown( KeyCode.W ) )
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
