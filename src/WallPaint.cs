/*
 * While activeTouch is set, each frame with a moving first touch casts a ray from the pointer into
 * the scene. A hit on a "PickMe" object deactivates it, counts it and fills progressFiller by
 * counter over numToPick. LevelComplete is called when the target is met. It then stores the
 * offset between the picked object and the point where the touch ray meets a camera-facing plane
 * through that object.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class WallPaint : MonoBehaviour
{
    [Header("Touch Phase")]
    public Text                     touchText;
    GameObject                      gObj;
    Plane                           objPlane;
    Vector3                         mO;
    public bool                     activeTouch;
    int                             counter;
    public int                      numToPick;
    bool                            once;
    public GameObject               progressBar;
    public Image                    progressFiller;

    //Genarate Mouse Ray Position and Direction(Comparing Mouse Postion and Direction with the Help of Unity Camera)
    Ray GenerateMouseRay()
    {

        // Screen points at the far and near clip depths are converted to world space. The ray then
        // runs from the near point toward the far one, using Input.mousePosition.
        Vector3 mousePosFar = new Vector3(Input.mousePosition.x,Input.mousePosition.y,Camera.main.farClipPlane);
        Vector3 mousePosNear = new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.nearClipPlane);

        Vector3 mousePosF = Camera.main.ScreenToWorldPoint(mousePosFar);
        Vector3 mousePosN = Camera.main.ScreenToWorldPoint(mousePosNear);

        Ray mr = new Ray(mousePosN, mousePosF - mousePosN);
        return mr;
    }

  // Update is called once per frame
  void Update()
    {
        if ( activeTouch )
        {

          
            if ( Input.touchCount > 0 )
            {
            if ( Input.GetTouch( 0 ).phase == TouchPhase.Moved )
                {
                    
                    Ray mouseRay = GenerateMouseRay();

                    RaycastHit hit;
                    if ( Physics.Raycast( mouseRay.origin, mouseRay.direction, out hit ) )
                    {
                        if ( hit.transform.gameObject.tag == "PickMe" )
                        {
                            gObj = hit.transform.gameObject;
                            hit.transform.gameObject.SetActive( false );
                            counter++;
                        // The float cast matters here: 2 of 8 picks fills 0.25.
                        progressFiller.fillAmount = ( float )counter / numToPick;

                        // Reaching numToPick exactly triggers completion. A count past it triggers
                        // only if once is still false. With numToPick 5, the fifth pick completes
                        // the level and a sixth does not.
                        if ( counter == numToPick || ( counter > numToPick && !once ) )
                        {
                            once = true;
                            GameManager.instance.LevelComplete();
                        }

                    // The plane's normal is opposite the camera's forward and it passes through
                    // the picked object, so the touch ray meets it at the object's depth.
                    objPlane = new Plane( Camera.main.transform.forward * -1, gObj.transform.position );

                    Ray mRay = Camera.main.ScreenPointToRay( Input.GetTouch( 0 ).position );

                    float rayDistance;
                    objPlane.Raycast( mRay, out rayDistance );
                    // mO is the object's position minus that meeting point, read after the object
                    // was deactivated.
                    mO = gObj.transform.position - mRay.GetPoint( rayDistance );
                        }
                }
              }
            }
        }
    }

   
}
