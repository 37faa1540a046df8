/*
 * Each call to OnPlacingObj unparents the next object in materials and tweens it over one second
 * to the matching positions entry, then eases it to that transform's rotation and scale. counter
 * rises only when a move completes. After the last one, level completion follows three seconds
 * later.
 */
using DG.Tweening;
using UnityEngine;

public class PlaceObjOnOtherPos : MonoBehaviour
{
    public GameObject[] materials;
    public Transform[] positions;
    public int counter;
    public void OnPlacingObj()
    {
        if(counter<materials.Length)
        {
            materials[counter].transform.parent=null;
            materials[counter].transform.DOMove(positions[counter].position, 1f).OnComplete(()=>
            {
                materials[counter].transform.DORotate(positions[counter].eulerAngles,0.5f);
                materials[counter].transform.DOScale(positions[counter].localScale,0.5f);
                // A call made while a move is still running targets the same index again, since
                // counter has not yet risen.
                counter++;
                if(counter==materials.Length)
                {
                    Invoke("OnLevelComplete",3);
                }
            });
        }
        else{
            print("Level Complete");
        }
    }
    void OnLevelComplete()
    {
        GameManager.instance.LevelComplete();
    }
}
