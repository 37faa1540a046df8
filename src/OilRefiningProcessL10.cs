/*
 * Steps through a scene by freezing and resuming this object's Animator. Each animation event
 * stops the clip and, by counter, starts a prop's tween and opens touch, and at 6 reports level
 * completion. Unlike OilRefiningProcess, stages 4 and 5 replay a tween on fillHandle and switch
 * its collider on, so those stages also end with a tap in Update, which accepts only PickMe-tagged
 * hits. OnFillBtn remains as a second way to raise counter and resume the clip with particles on.
 */
using DG.Tweening;
using UnityEngine;

public class OilRefiningProcessL10 : MonoBehaviour
{
    public GameObject filler1;
    public GameObject filler2;
    public GameObject needle;
    public GameObject filler3;
    public GameObject fillerButton;
    public GameObject fillHandle;
    public ParticleSystem soapParticles_1;
    [Header("Touch Phase")]
    public bool activeTouch;
    public int counter;
    private GameObject gObj;
    private Plane objPlane;
    private Vector3 mO;
    /// <summary>
    /// Playback rate used whenever the clip runs; 0.1 is one tenth of normal speed.
    /// </summary>
    public float animSpeed = 0.1f;
    /// <summary>
    /// The two points lie on the near and far clip planes under the cursor, and the ray runs from
    /// the near one toward the far one.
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
        // Speed 0 freezes the clip until a tap or OnFillBtn resumes it. Counters above 6 match no
        // branch.
        this.gameObject.GetComponent<Animator>().speed = 0;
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
            fillHandle.GetComponent<DOTweenAnimation>().DOPlay();
            // Update turns off the collider of every object it accepts, so the handle's collider
            // must be switched back on here for stage 5 after being tapped at stage 4.
            fillHandle.GetComponent<BoxCollider>().enabled = true;
            activeTouch = true;
        }
        else if (counter == 5)
        {//Fill Button Active
            fillHandle.GetComponent<DOTweenAnimation>().DOPlay();
            fillHandle.GetComponent<BoxCollider>().enabled = true;
            activeTouch = true;
        }
        else if (counter == 6)
        {
            GamePlay();
        }
    }
    public void OnFillBtn()
    {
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
        if (activeTouch)
        {
            if (Input.GetMouseButtonDown(0))
            {
                Ray mr = GenerateMouseRay();
                RaycastHit hitInfo;
                if (Physics.Raycast(mr.origin, mr.direction, out hitInfo))
                {
                    if (hitInfo.transform.gameObject.tag == "PickMe")
                    {
                        // Touch closes before counter rises, so one stage can advance only once
                        // per animation event.
                        activeTouch = false;
                        counter++;
                        this.gameObject.GetComponent<Animator>().speed = animSpeed;
                        // The tapped object stops its tween and loses its collider so it cannot be
                        // hit again.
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
