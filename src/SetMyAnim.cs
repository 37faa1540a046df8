/*
 * SetMySpeed sets the Animator float named by animString to 1.
 */
using UnityEngine;

public class SetMyAnim : MonoBehaviour
{

    public string                       animString;

    public void SetMySpeed()
    {
        gameObject.GetComponent<Animator>().SetFloat(animString,1f);
    }

}
