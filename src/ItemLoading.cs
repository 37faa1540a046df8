/*
 * Runs a two-phase loading scene from touch input. A scripted camera move ends by offering the
 * first itemsToPick1 piece; tapping a piece tagged LoadMe tweens it into its itemPos1 slot,
 * parents it to objToParent and later offers the next. One counter indexes the current piece in
 * both phases: a driver move that ends with counter above 7 resets it to 0, after which
 * InatializeDragObjs offers itemsToPick2 pieces tagged PickMe to be dragged onto their itemPos2
 * markers. activeTouch gates all input, and numPlaced must equal counter for a drop to count.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using RootMotion.FinalIK;
using UnityEngine;
using UnityEngine.UI;

public class ItemLoading : MonoBehaviour
{
    [Header("Touch Phase")]
    public Text touchText;

    private GameObject gObj;
    private Plane objPlane;
    private Vector3 mO;
    public bool activeTouch;
    private int numPlaced = -1;

    [Header("Others")]
    public GameObject tappingHands;
    public GameObject dragHands;
    public GameObject dragObject;
    public GameObject driver;

    public Transform[] driverPos;
    private int driverPosCounter;

    public GameObject myCam;
    public Transform CamPos1_L1;
    public Transform CamPos2_L1;
    public Transform CamPos3_L1;
    private int counter;
    public Transform objToParent;
    public GameObject[] itemsToPick1;
    public Transform[] itemPos1;

    public GameObject[] itemsToPick2;
    public Transform[] itemPos2;
    public Transform defaultPos;

    /// <summary>
    /// Casts from the near clip plane toward the far clip plane through Input.mousePosition, not
    /// through the touch position that the drag code reads.
    /// </summary>
    Ray GenerateMouseRay()
    {
        Vector3 mousePosFar = new Vector3(Input.mousePosition.x,
                                            Input.mousePosition.y,
                                            Camera.main.farClipPlane);

        Vector3 mousePosNear = new Vector3(Input.mousePosition.x,
                                            Input.mousePosition.y,
                                            Camera.main.nearClipPlane);

        Vector3 mousePosF = Camera.main.ScreenToWorldPoint(mousePosFar);
        Vector3 mousePosN = Camera.main.ScreenToWorldPoint(mousePosNear);

        Ray mr = new Ray(mousePosN, mousePosF - mousePosN);
        return mr;
    }
    public InteractionSystem isystem;
    public InteractionObject button;
    public bool interrupt;
    void Start()
    {
        isystem.StartInteraction(FullBodyBipedEffector.LeftHand, button, interrupt);

        Ray ray = GenerateMouseRay();
        // Rotates to the first point at once and moves there after one second, then spends two
        // seconds on each later point; the final completion offers the first load piece and shows
        // the tapping hint.
        myCam.transform.DORotate(CamPos1_L1.localEulerAngles, 0);
        myCam.transform.DOMove(CamPos1_L1.position, 0f).SetDelay(1f).OnComplete(() => {
            myCam.transform.DORotate(CamPos2_L1.localEulerAngles, 2f);
            myCam.transform.DOMove(CamPos2_L1.position, 2f).OnComplete(() => {
                myCam.transform.DORotate(CamPos3_L1.localEulerAngles, 2f);
                myCam.transform.DOMove(CamPos3_L1.position, 2f).OnComplete(() =>
                {
                    InatilizeItemAtShop();
                    tappingHands.SetActive(true);
                 });

             });

        });
        // Start positions let a missed drop return its piece; item2DefPos has nine slots, so more
        // than nine drag pieces make this loop throw IndexOutOfRangeException.
        for (int i = 0; i < itemsToPick2.Length; i++)
        {
            item2DefPos[i] = itemsToPick2[i].transform.position;
        }
        // Marker 0 stays visible and InatializeDragObjs shows each later one; itemPos2 must be at
        // least as long as itemsToPick2.
        for (int i = 1; i < itemsToPick2.Length; i++)
        {
            itemPos2[i].transform.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// once is set by the first load tap, which hides the tapping hint, and cleared by a later drag
    /// release, which hides the drag hint; once_1 lets InatializeDragObjs show the drag hint on its
    /// first call.
    /// </summary>
    private bool once;
    private bool once_1;
    Vector3[] item2DefPos = new Vector3[9];
    void Update()
    {
        if (activeTouch)
        {
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {

                    Ray ray = GenerateMouseRay();
                    RaycastHit hit;
                    if (Physics.Raycast(ray.origin, ray.direction, out hit))
                    {

                        if (hit.transform.gameObject.tag == "PickMe")
                        {
                            // Stops the offered piece's idle tween; the plane through the object
                            // faces the camera, and mO keeps the object's offset from the touch
                            // point on it so the object does not jump to the finger.
                            itemsToPick2[counter].GetComponent<DOTweenAnimation>().DOKill();

                            gObj = hit.transform.gameObject;

                            objPlane = new Plane(Camera.main.transform.forward * -1, gObj.transform.position);

                            Ray dragRay = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);

                            float rayDistance;
                            objPlane.Raycast(dragRay, out rayDistance);

                            mO = gObj.transform.position - dragRay.GetPoint(rayDistance);
                        }
                        else if (hit.transform.gameObject.tag == "LoadMe")
                        {
                            if (!once)
                            {
                                once = true;
                                tappingHands.SetActive(false);
                            }
                            // Touch stays off while the piece bounces to defaultPos for three
                            // seconds and reaches its slot in half a second; the callbacks read
                            // counter when they run, still the tapped index since input is off,
                            // and InatilizeItemAtShop turns touch back on.
                            activeTouch = false;
                            itemsToPick1[counter].GetComponent<DOTweenAnimation>().DOKill();
                            itemsToPick1[counter].tag = "Untagged";
                            itemsToPick1[counter].transform.DOMove(defaultPos.position, 3f).SetEase(Ease.InBounce).OnComplete(() =>
                             {
                                 itemsToPick1[counter].transform.DOMove(itemPos1[counter].position, 0.5f).SetEase(Ease.Flash).OnComplete(() =>
                                  {
                                      itemsToPick1[counter].transform.parent = objToParent;
                                      counter++;
                                      Invoke("InatilizeItemAtShop", 2f);

                                  });
                             });

                        }

                    }
                }
            }

            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Moved && gObj)
                {
                    Ray dragRay = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);

                    float rayDistance;

                    if (objPlane.Raycast(dragRay, out rayDistance))
                    {
                        gObj.transform.position = dragRay.GetPoint(rayDistance) + mO;
                    }
                }
            }

            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Ended && gObj)
                {
                    // Within 18 units, and while counter equals numPlaced, the piece snaps onto
                    // the marker's position, rotation and scale and the next is offered three
                    // seconds later; farther away it returns to its start. Exactly 18, or a
                    // mismatched counter, leaves the piece held.
                    float distance = Vector3.Distance(gObj.transform.position, itemPos2[counter].position);

                    if (distance < 18 && counter == numPlaced)
                    {
                        print("Placing Obj" );
                        gObj.transform.DOMove(itemPos2[counter].position, 1f).SetEase(Ease.InQuad);

                        gObj.transform.DORotate(itemPos2[counter].localEulerAngles, 1f);
                        gObj.transform.DOScale(itemPos2[counter].localScale, 1f);
                        itemPos2[counter].transform.gameObject.SetActive(false);
                        // The placed piece can't be picked again.
                        gObj.tag = "Untagged";
                        gObj.GetComponent<BoxCollider>().enabled = false;

                        gObj = null;
                        counter++;
                        Invoke("InatializeDragObjs", 3f);
                    }
                    else if (distance > 18 && counter == numPlaced)
                    {

                        gObj.transform.DOMove(item2DefPos[counter], 1f).SetEase(Ease.InOutSine);
                        gObj = null;
                    }

                    if (once)
                    {
                        once = false;
                        dragHands.SetActive(false);
                        dragObject.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Offers itemsToPick1[counter] and turns touch on; at counter 4 the driver also moves to
    /// driverPos[1]. When counter reaches the array length nothing is offered and the driver moves
    /// to driverPos[2].
    /// </summary>
    void InatilizeItemAtShop()
    {

        if (counter < itemsToPick1.Length)
        {
            itemsToPick1[counter].transform.tag = "LoadMe";
            itemsToPick1[counter].GetComponent<DOTweenAnimation>().DOPlay();
            activeTouch = true;
            if (counter==4)
            {
                ChangeDriverPos(1);
            }
        }
        else
        {
            ChangeDriverPos(2);
        }
      
    }
    /// <summary>
    /// Offers the drag piece at counter with its marker, tag and collider, and raises numPlaced to
    /// match counter so its release can be accepted; past the end nothing is offered.
    /// </summary>
    public void InatializeDragObjs()
    {
        if (counter < itemsToPick2.Length)
        {
            itemPos2[counter].transform.gameObject.SetActive(true);
            itemPos2[counter].GetComponent<DOTweenAnimation>().DOPlay();
            itemsToPick2[counter].GetComponent<DOTweenAnimation>().DOPlay();
            itemsToPick2[counter].tag = "PickMe";

            itemsToPick2[counter].GetComponent<BoxCollider>().enabled = true;
            numPlaced++;
            print("Number" + numPlaced);
        }
        else
        {
            print("Calling From Drag Int");

        }
        if (!once_1)
        {
            once_1 = true;
            dragHands.SetActive(true);
            dragObject.SetActive(true);
        }
    }

    /// <summary>
    /// Sets CitizenAnim to 7 for the two-second move to driverPos[i], then to 2. A move ending with
    /// counter above 7 resets counter to 0, so the drag arrays are indexed from the start, and
    /// hides the driver.
    /// </summary>
    public void ChangeDriverPos(int i)
    {
        driver.GetComponent<Animator>().SetInteger("CitizenAnim", 7);

        driver.transform.DORotate(driverPos[i].localEulerAngles, 2f);
        driver.transform.DOMove(driverPos[i].position, 2f).OnComplete(() =>
        {
            driver.GetComponent<Animator>().SetInteger("CitizenAnim", 2);
            if (counter >7)
            {
                print("Calling From Drier Change Pos");
                counter = 0;
                driver.SetActive(false);
            }
        });
    }
}
