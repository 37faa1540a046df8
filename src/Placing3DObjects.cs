/*
 * A touch drag-and-drop puzzle. The player picks an Oil-tagged object, drags it on a camera-facing
 * plane, and releases it near the current slot in placingPosition to snap it there. counter is the
 * index of the slot and object in play. A successful drop pauses and hides the slot, raises
 * counter and arms the next pair after 1.5 seconds. A drop too far away sends the object back to
 * its recorded start.
 */
using DG.Tweening;
using UnityEngine;

public class Placing3DObjects : MonoBehaviour
{
    public int counter;
    public float distance;
    public float dropDistance=2f;
    public GameObject[] objToPick;
    Vector3[]  objToPickPos;
    public Transform[] placingPosition;
    [Header("Touch Phase")]
    bool activeTouch;
    private GameObject gObj;
    private Plane objPlane;
    private Vector3 mO;
    Ray GenerateMouseRay()
    {
        Vector3 mousePosFar = new Vector3(Input.mousePosition.x,
            Input.mousePosition.y, Camera.main.farClipPlane);
        Vector3 mousePosNear = new Vector3(Input.mousePosition.x,
            Input.mousePosition.y, Camera.main.nearClipPlane);
        Vector3 mousePosF = Camera.main.ScreenToWorldPoint(mousePosFar);
        Vector3 mousePosN = Camera.main.ScreenToWorldPoint(mousePosNear);
        Ray mr = new Ray(mousePosN, mousePosF - mousePosN);
        return mr;
    }
    // Start is called before the first frame update
    void Start()
    {
        // Index 0 is left as it is, so the first slot and object start armed. Every later slot is
        // hidden and its object's collider disabled until InatilizeCementItems reaches it.
        objToPickPos =new Vector3[objToPick.Length];
        for(int i = 1; i <placingPosition.Length; i++)
        {
            placingPosition[i].gameObject.SetActive(false);
            objToPick[i].GetComponent<BoxCollider>().enabled=false;
        }

        for(int i=0;i<objToPick.Length;i++)
        {
            objToPickPos[i]=objToPick[i].transform.position;
        }
    }
    /// <summary>
    /// Called by name through Invoke once a drop lands; past the last slot it does nothing.
    /// </summary>
    void InatilizeCementItems()
    {
        if (counter < placingPosition.Length)
        {
            placingPosition[counter].gameObject.SetActive(true);
            placingPosition[counter].GetComponent<DOTweenAnimation>().DOPlay();
            objToPick[counter].GetComponent<BoxCollider>().enabled=true;
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                Ray mr = GenerateMouseRay();
                RaycastHit hitInfo;
                if (Physics.Raycast(mr.origin, mr.direction, out hitInfo))
                {
                    if (hitInfo.transform.gameObject.tag == "Oil")
                    {
                        gObj = hitInfo.transform.gameObject;
                        // The plane faces the camera and passes through the object, so dragging
                        // keeps the object at the same depth along the view direction.
                        objPlane = new Plane(Camera.main.transform.forward * -1, gObj.transform.position);
                        Ray mRay = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                        float rayDistance;
                        objPlane.Raycast(mRay, out rayDistance);
                        // mO is the offset from the touch point on the plane to the object, so the
                        // object keeps its grip point instead of jumping under the finger.
                        mO = gObj.transform.position - mRay.GetPoint(rayDistance);
                    }

                }

            }

        }
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved && gObj)
            {
                Ray mRay = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                float rayDistance;
                // Raycast returns false when the ray misses the plane, and the object then stays
                // where it was.
                if (objPlane.Raycast(mRay, out rayDistance))
                {
                    gObj.transform.position = mRay.GetPoint(rayDistance) + mO;
                }

            }

        }
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Ended && gObj)
            {
                distance = Vector3.Distance(gObj.transform.position, placingPosition[counter].position);
                // With dropDistance 2, a release 1.5 units from the slot snaps the object and one
                // 3 units away sends it back. Exactly 2 matches neither branch, and the object
                // stays held.
                if (distance < dropDistance)
                {              
                    // Clearing gObj lets the next touch start fresh; the snapping object can't be
                    // grabbed or released again before it lands.
                    GameObject placed = gObj;
                    gObj = null;
                    placed.GetComponent<BoxCollider>().enabled = false;
                    placed.transform.DOMove(placingPosition[counter].position, 0.5f).SetEase(Ease.OutQuad).
                    OnComplete(()=>
                    {
                            placingPosition[counter].GetComponent<DOTweenAnimation>().DOPause();
                            placed.transform.DORotate(placingPosition[counter].localEulerAngles, 0.5f);
                            placingPosition[counter].gameObject.SetActive(false);
                            counter++;
                            Invoke("InatilizeCementItems", 1.5f);

                            
                    });
                }
                else if (distance > dropDistance)
                {
                    // Sends it back to the start point recorded for index counter.
                    gObj.transform.DOMove(objToPickPos[counter],1).SetEase(Ease.InOutSine);
                    gObj = null;
                }

            }

        }
    }
}
