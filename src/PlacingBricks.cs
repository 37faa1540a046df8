/*
 * Lets the player build from two stacks. Touching the cement or brick stack spawns a named copy,
 * which is dragged on a camera-facing plane and dropped near placingPosition[counter]. Cement and
 * brick alternate, and each drop arms the other stack by switching which stack's collider is on.
 * On level 3 the copy snaps to the slot, travels to mixturePos and is destroyed; every second
 * piece triggers the blocks animation, and the level ends after the sixth piece. On other levels
 * the slot object is revealed in place of the copy, and completion comes when counter passes the
 * last slot. A drop more than 4 units away sends the copy back and destroys it.
 */
using DG.Tweening;
using UnityEngine;
public class PlacingBricks : MonoBehaviour
{
    public GameObject cement;
    public GameObject brick;
    public Transform[] placingPosition;
    public Transform mixturePos;
    public Transform brickInstPos;
    public Transform cementInstPos;
    /// <summary>
    /// Number of pieces placed so far, which is also the index of the slot the next drop is
    /// measured against.
    /// </summary>
    public int counter;
    public int numPlaced;
    float distance;
    public GameObject brickStack;
    public GameObject cementStack;
    public Animator blocks;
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

        InatilizeCementItems();
    }
    /// <summary>
    /// Opens the cement stack and closes the brick stack; on level 3 it also replays the stack's
    /// tween. Only outside level 3 does it check counter, so level 3 never ends here.
    /// </summary>
    void InatilizeCementItems()
    {
        if(Preferences.Instance.Level==3)
        {
            cementStack.GetComponent<DOTweenAnimation>().DOPlay();
            cementStack.GetComponent<BoxCollider>().enabled = true;
            brickStack.GetComponent<BoxCollider>().enabled = false;
        }
        else if (counter < placingPosition.Length)
        {
            cementStack.GetComponent<BoxCollider>().enabled = true;
            brickStack.GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            // Every slot is laid: the brick stack, still open, is locked.
            brickStack.GetComponent<BoxCollider>().enabled = false;
            Invoke("GamePlay", 3);
        }
    }
    /// <summary>
    /// Mirror of InatilizeCementItems for bricks, with no end-of-level check.
    /// </summary>
    void InatilizeBrickItems()
    {
        if(Preferences.Instance.Level==3)
            {
            brickStack.GetComponent<DOTweenAnimation>().DOPlay();
            cementStack.GetComponent<BoxCollider>().enabled = false;
            brickStack.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            cementStack.GetComponent<BoxCollider>().enabled = false;
            brickStack.GetComponent<BoxCollider>().enabled = true;
        }
    }
    /// <summary>
    /// Restarts the BaseCreator state from time 0. Both stacks stay closed from the drop until
    /// InatilizeCementItems runs five seconds later, or for good after the sixth piece.
    /// </summary>
    void MakeBlocks()
    {
        blocks.SetBool("MakeBlocks",true );
        blocks.Play("BaseCreator", -1, 0f);
        if (counter == 6)
        {
            Invoke("GamePlay", 5);
            print("Brick Complete");
            cementStack.GetComponent<BoxCollider>().enabled = false;
            brickStack.GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            Invoke("InatilizeCementItems", 5);
        }
    }
    void GamePlay()
    {
        GameManager.instance.LevelComplete();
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
                    if (hitInfo.transform.gameObject.tag == "Brick")
                    {
                        // A fresh copy is spawned for each touch; its name, not its tag, later
                        // tells cement from brick.
                        gObj = Instantiate(brick, brickInstPos.position, Quaternion.identity);
                        gObj.name = "Brick";
                        objPlane = new Plane(Camera.main.transform.forward * -1, gObj.transform.position);
                        Ray mRay = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                        float rayDistance;
                        objPlane.Raycast(mRay, out rayDistance);
                        mO = gObj.transform.position - mRay.GetPoint(rayDistance);
                        if(Preferences.Instance.Level==3)
                        {
                            // The stack's tween stays paused until a failed drop restarts it or
                            // the call that arms this stack plays it again.
                            brickStack.GetComponent<DOTweenAnimation>().DOPause();
                        }
                    }

                    else if (hitInfo.transform.gameObject.tag == "Cement")
                    {
                        gObj = Instantiate(cement, cementInstPos.position, Quaternion.identity);
                        gObj.name = "Cement";
                        objPlane = new Plane(Camera.main.transform.forward * -1, gObj.transform.position);
                        Ray mRay = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                        float rayDistance;
                        objPlane.Raycast(mRay, out rayDistance);
                        mO = gObj.transform.position - mRay.GetPoint(rayDistance);
                        if(Preferences.Instance.Level==3)
                        {
                            cementStack.GetComponent<DOTweenAnimation>().DOPause();
                        }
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
                // Every drop is measured against the current slot, whatever kind the copy is.
                distance = Vector3.Distance(gObj.transform.position, placingPosition[counter].position);
                if (Preferences.Instance.Level==3)
                {
                    // 4 world units is the snap radius on every level. A distance of exactly 4
                    // matches neither branch, and the copy stays held.
                    if (distance < 4f)
                    {
                        // The callbacks act on this piece, not on a copy touched meanwhile; both
                        // stacks stay locked until the next one is armed.
                        GameObject placed = gObj;
                        gObj = null;
                        cementStack.GetComponent<BoxCollider>().enabled = false;
                        brickStack.GetComponent<BoxCollider>().enabled = false;
                        placed.transform.DOMove(placingPosition[counter].position, 0.5f).SetEase(Ease.OutQuad)
                        .OnComplete(()=>
                        {
                            print("Working");
                            placed.transform.DOMove(mixturePos.position, 0.5f).
                            OnComplete(() =>
                            {

                                // counter rises only after both half-second moves, about one
                                // second after release. Traced: cement makes it 1, and the
                                // following brick makes it 2 and starts MakeBlocks. Later pairs
                                // end at 4 and 6, and at 6 MakeBlocks ends the level.
                                counter++;
                                // After cement, the brick stack is armed next; after a brick,
                                // either the blocks play or cement is armed again.
                                if (placed.name == "Cement")
                                {
                                    Invoke("InatilizeBrickItems", 1);
                                }
                                else if (placed.name == "Brick")
                                {

                                    if (counter == 2 || counter == 4 || counter == 6)
                                    {
                                        Invoke("MakeBlocks", 2);
                                    }
                                    else
                                    {
                                        Invoke("InatilizeCementItems", 1);
                                    }
                                }
                                Destroy(placed);


                            });
                        });

                    }

                    else if (distance > 4f)
                    {

                        if (gObj.name == "Cement")
                        { 
                            gObj.transform.DOMove(cementInstPos.position, 1).SetEase(Ease.InOutSine);
                            // The copy goes back to the spawn point and is destroyed there.
                            Destroy(gObj, 1);
                            gObj = null;
                            // The stack's collider was never turned off, so the player can try
                            // again at once.
                            cementStack.GetComponent<DOTweenAnimation>().DOPlay();
                        }
                        else if (gObj.name == "Brick")
                        {
                            gObj.transform.DOMove(brickInstPos.position, 1).SetEase(Ease.InOutSine);
                            Destroy(gObj, 1);
                            gObj = null;
                            brickStack.GetComponent<DOTweenAnimation>().DOPlay();
                        }
                    }
                }
                else if (distance < 4f)
                {
                    // On other levels the slot object itself is shown as the placed piece, and the
                    // dragged copy is destroyed.
                    placingPosition[counter].gameObject.SetActive(true);
                    counter++;
                    if (gObj.name == "Cement")
                    {
                        InatilizeBrickItems();
                    }
                    else if (gObj.name == "Brick")
                    {
                        InatilizeCementItems();
                    }
                    // The copy is destroyed at once; only the revealed slot object remains.
                    Destroy(gObj);
                    gObj = null;
                }
                else if (distance > 4f)
                {
                    if (gObj.name == "Cement")
                    {
                        gObj.transform.DOMove(cementInstPos.position, 1).SetEase(Ease.InOutSine);
                        Destroy(gObj, 1);
                        gObj = null;
                    }
                    else if (gObj.name == "Brick")
                    {
                        gObj.transform.DOMove(brickInstPos.position, 1).SetEase(Ease.InOutSine);
                        Destroy(gObj, 1);
                        gObj = null;
                    }
                }
            }

        }
    }
}
