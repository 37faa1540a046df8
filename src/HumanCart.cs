/*
 * Drives two character Animators from the speed of the RCC car controller on this object.
 */
using UnityEngine;

public class HumanCart : MonoBehaviour
{
    public RCC_CarControllerV3 myRcc;
    public Animator char_1;
    public Animator char_2;
    public string AnimString;

    void Start()
    {
        myRcc = GetComponent<RCC_CarControllerV3>();
    }

    // Update is called once per frame
    void Update()
    {
        // char_1 gets the value 7 only above speed 2 and is never reset in this script, while
        // char_2 receives 7 every frame.
        if(myRcc.speed > 2f)
        {
            char_1.SetInteger(AnimString, 7);
        }
        char_2.SetFloat(AnimString, 7f);
    }
}
