/*
 * Drives a step-by-step scene by pausing and resuming this object's Animator. Each animation event
 * freezes the clip. Depending on counter, it then starts a prop's tween and opens touch, shows the
 * fill button, or at 6 reports level completion. A click on a PickMe-tagged collider, or a call to
 * OnFillBtn, raises counter by one and restarts the Animator at animSpeed, so the next animation
 * event picks the next stage. counter and activeTouch are the state shared by the event handler,
 * the input handler and the button.
 */
using DG.Tweening;
using UnityEngine;

public class OilRefiningProcess : MonoBehaviour
{    public GameObject filler1;
    public GameObject filler2;
    public GameObject needle;
    public GameObject filler3;
    public GameObject fillerButton;    public ParticleSystem soapParticles_1;
    [Header("Touch Phase")]
    public bool activeTouch;    public int counter;
    private GameObject gObj;
    private Plane objPlane;
    private Vector3 mO;
    /// <summary>
    /// Playback rate used whenever the clip runs; the default of 0.1 plays it at one tenth of
    /// normal speed.
    /// </summary>
    public float animSpeed=0.1f;
    /// <summary>
    /// ScreenToWorldPoint takes z as the distance from the camera, so the two points lie on the
    /// near and far clip planes under the cursor, and the ray runs from the near one toward the far
    /// one.
    /// </summary>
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
        this.gameObject.GetComponent<Animator>().speed = animSpeed;
    }
    public void OnAnimationEvent()
    {
        // Speed 0 holds the clip here until a tap or the fill button sets it back to animSpeed. A
        // counter above 6 matches no branch and leaves the clip frozen.
        this.gameObject.GetComponent<Animator>().speed = 0;
        // counter 0 to 3 each offer one tappable prop. Counters 4 and 5 wait on the fill button
        // instead, and 6 completes the level.
        if (counter == 0)
        {
            filler1.GetComponent<DOTweenAnimation>().DOPlay();
            activeTouch = true;
        }
        else if (counter == 1)
        {
            filler2.GetComponent<DOTweenAnimation>().DOPlay();
            activeTouch = true;
        }
        else if (counter == 2)
        {
            needle.GetComponent<DOTweenAnimation>().DOPlay();
            activeTouch = true;
        }
        else if (counter == 3)
        {
            filler3.GetComponent<DOTweenAnimation>().DOPlay();
            activeTouch = true;
        }
        else if (counter == 4)
        {//Fill Button Active
            fillerButton.SetActive(true);
        }
        else if (counter == 5)
        {//Fill Button Active
            fillerButton.SetActive(true);
        }
        else if (counter == 6)
        {
            GamePlay();
        }
    }
    public void OnFillBtn()
    {
        // Moves past stage 4 or 5, resumes the clip and turns on the particle emission.
        counter++;
        this.gameObject.GetComponent<Animator>().speed = animSpeed;
        var particle = soapParticles_1.emission;
        particle.enabled = true;

    }
    void GamePlay()
    {
        GameManager.instance.LevelComplete();
    }
    // Update is called once per frame
    void Update()
    {
        if(activeTouch)
        {
            if (Input.GetMouseButtonDown(0))
            {
                Ray mr = GenerateMouseRay();
                RaycastHit hitInfo;
                if (Physics.Raycast(mr.origin, mr.direction, out hitInfo))
                {
                    if (hitInfo.transform.gameObject.tag == "PickMe")
                    {
                        // Touch closes before counter rises, so a second click in the same stage
                        // cannot advance twice. The next animation event reopens it.
                        activeTouch = false;
                        counter ++;
                        this.gameObject.GetComponent<Animator>().speed = animSpeed;
                        // The prop's tween is paused and its collider turned off so the same prop
                        // cannot be hit again.
                        hitInfo.transform.GetComponent<DOTweenAnimation>().DOPause();
                        hitInfo.transform.gameObject.GetComponent<BoxCollider>().enabled = false;
                        gObj = hitInfo.transform.gameObject;
                        objPlane = new Plane(Camera.main.transform.forward * -1, gObj.transform.position);
                        Ray mRay = Camera.main.ScreenPointToRay(Input.mousePosition);
                        float rayDistance;
                        objPlane.Raycast(mRay, out rayDistance);
                        mO = gObj.transform.position - mRay.GetPoint(rayDistance);
                    }
                }

            }
        }
    }
}
