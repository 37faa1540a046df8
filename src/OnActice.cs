/*
 * Each time this object is enabled, it opens touch on oBjToCall's ItemLoading and calls its
 * InatializeDragObjs.
 */
using UnityEngine;

public class OnActice : MonoBehaviour
{
   public GameObject oBjToCall;
   private void OnEnable()
    {
        oBjToCall.GetComponent<ItemLoading>().activeTouch=true;
        oBjToCall.GetComponent<ItemLoading>().InatializeDragObjs();
    }
}
