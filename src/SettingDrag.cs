/*
 * OnDragProperty sets this object's Rigidbody drag to zero one second after it is called.
 */
using UnityEngine;

public class SettingDrag : MonoBehaviour
{
    public void OnDragProperty()
    {
      Invoke("OnSetMyDrag",1);
    }


    void OnSetMyDrag()
    {
        gameObject.GetComponent<Rigidbody>().drag=0;
    }
    
}
