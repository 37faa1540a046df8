/*
 * Redraws a path during each gizmo pass. It gathers every active Transform under this one,
 * excluding this one, into paht_objs in hierarchy order. It then joins consecutive entries with
 * lines in rayColor and marks each entry after the first with a 0.3-radius wire sphere.
 */
using System.Collections.Generic;
using UnityEngine;

public class WayPoints : MonoBehaviour {

     
    Transform[]                   thaArray;
    public Color                  rayColor = Color.red;
    public List<Transform>        paht_objs = new List<Transform>();

    void OnDrawGizmos()
    {
        Gizmos.color = rayColor;
        thaArray = GetComponentsInChildren<Transform>();
        // The list is cleared first so repeated gizmo passes don't add the same children again.
        paht_objs.Clear();

        foreach (Transform obj in thaArray)
        {
            if (obj != transform)
            {
                paht_objs.Add(obj);
            }
        }

        for (int i = 0; i < paht_objs.Count; i++)
        {
            Vector3 position = paht_objs[i].position;

            if (i>0)
            {
                Vector3 previos = paht_objs[i-1].position;
                Gizmos.DrawLine(previos,position);
                Gizmos.DrawWireSphere(position,0.3f);
            }
        }

        
    }
}
