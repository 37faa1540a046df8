/*
 * Player-side helpers driven by UI buttons and messages: showing the chosen control UI, counting
 * progress toward numberToPlant, kicking hitObjs, toggling water particles and, with
 * ActiveMoveControls set, rotating body and lBow from Control Freak 2 axes. Control UI is shown in
 * Awake and OnEnable and hidden in OnDisable. OnProgressBar and MsgFromParticleCol add to the same
 * counter and share the once flag, so the level completes a single time whichever source reaches
 * the target.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class myControls3rdPerson : MonoBehaviour
{
    //Main Move Btn
    public GameObject moveBtn;

    //TrackPad Move Controls
    public bool isTrackPad;
    public GameObject trackPad;

    //Control Freak Connection
    public bool isCf;
    public GameObject cF;

    public Transform myPos;

    //Bucket ProgressBar for Level_1 Player
    public int numberToPlant;
    private int counter;

    public bool isProgress;
    public GameObject progressBar_UI;
    public Image progressBar;
    bool once;

    //Animator
    bool once1;
    public Animator myAnim;

    //Other Animator
    public Animator otherAnim;

    //Watering ParticlWater
    public ParticleSystem waterPrticl;
    private bool isWaterActive;
    public Sprite waterOnSprt;
    public Sprite waterOffSprt;
    public GameObject waterBtn;

    public GameObject kickBtn;
    public GameObject hitObjs;

    public GameObject ObjOther;
    public GameObject ObjInHand;
    public GameObject ObjPlacPos;

    [Header("Basic Move Controls")]
    public bool ActiveMoveControls;
    public string cF2BodyString;
    public string cF2StateLBow;
    public Transform body;
    public Transform lBow;

    public float minBody;
    public float maxBody;
    public float maxLBow;
    public float minLBow;

    private int StateBody;
    private int StateLBow;
    private int DownUpStat;
    private int hangerStat;
    private float angle;
    float yAxis = 0.3210275f;
    float yAxis1 = 0.3766888f;

    void Awake()
    {
        myAnim = GetComponent<Animator>();
        if (isTrackPad)
        {
            trackPad.SetActive(true);
        }
        if (isCf)
        {
            cF.SetActive(true);
        }
    }
    void Start()
    {
        if (isProgress)
        {
            progressBar_UI.SetActive(true);
            progressBar.fillAmount = 0;
        }
        moveBtn.SetActive(true);
    }

    public void OnPickAction()
    {
    }

    /// <summary>
    /// Sets the Rigidbody's drag to zero one second later through OnSetMyDrag.
    /// </summary>
    public void OnDragProperty()
    {

        Invoke("OnSetMyDrag", 1f);
    }
    void OnSetMyDrag()
    {
        gameObject.GetComponent<Rigidbody>().drag = 0;
    }
   public void OnPlaceAction()
   {
        

        // otherAnim is enabled on the first place action; later calls just log.
        if (!once1)
        {
            once1 = true;
            otherAnim.enabled = true;
        }





        print("On Place Action");
    }

    /// <summary>
    /// Adds count and shows counter / numberToPlant; the float cast avoids integer division, so 3
    /// of 10 fills 0.3 instead of 0.
    /// </summary>
    public void OnProgressBar(int count)
    {
        counter = counter + count;

        progressBar.fillAmount = (float)counter / numberToPlant;

        // Reaching or passing numberToPlant completes the level once.
        if ((counter == numberToPlant || counter > numberToPlant) && !once)
        {
            once = true;
            GameManager.instance.LevelComplete();
        }
    }

    public void OnReplayAnimatorAnim()
    {
        print("Calling" + otherAnim.name);
        otherAnim.SetTrigger("Play");

    }

    public void OnKickAnim()
    {
        gameObject.GetComponent<Animator>().SetBool("Kick", true);

        Invoke("SetOffKickAnim", 1f);
    }

    /// <summary>
    /// Pushes hitObjs along the player's forward with force 10000 as the kick flag clears. The
    /// complement of FreezePosition clears the three position flags and keeps the rotation flags,
    /// so the body can move but not rotate.
    /// </summary>
    void SetOffKickAnim()
    { hitObjs.GetComponent<Rigidbody>().AddForce(transform.forward * 10000);
        gameObject.GetComponent<Animator>().SetBool("Kick", false);
        gameObject.GetComponent<Rigidbody>().constraints = ~RigidbodyConstraints.FreezePosition;
    }

    private void MsgFromParticleCol()
    {
        counter = counter + 1;

        progressBar.fillAmount = (float)counter / numberToPlant;

        if ((counter == numberToPlant || counter > numberToPlant) && !once)
        {
            once = true;
            GameManager.instance.LevelComplete();
            

        }
    }


    /// <summary>
    /// Coroutine: after one second clears Pick, hides the given object and schedules GamePlay three
    /// seconds later.
    /// </summary>
    IEnumerator RestAnim(GameObject other)
    {
        yield return new WaitForSeconds(1);
        myAnim.SetBool("Pick", false);
        other.gameObject.SetActive(false);
        Invoke("GamePlay", 3f);
    }

    void OnTriggerExit(Collider other)
    {
        
    }

    public void GamePlay()
    {
        

    }
    /// <summary>
    /// Shows the chosen control UI again when this player is enabled again.
    /// </summary>
    void OnEnable()
    {
        if (isTrackPad)
        { trackPad.SetActive(true); }
        if (isCf)
        { cF.SetActive(true); }
        moveBtn.SetActive(true);
    }
    /// <summary>
    /// OnDisable also runs while the scene is torn down, when these UI objects may already be
    /// destroyed, hence the null checks.
    /// </summary>
    void OnDisable()
    {
        if (moveBtn != null)
        { moveBtn.SetActive(false); }
        if (trackPad != null)
        { trackPad.SetActive(false); }
        if (cF != null)
        { cF.SetActive(false); }
    }

    /// <summary>
    /// The emission module is a struct but writes through to the particle system, so setting
    /// enabled on the local copy takes effect.
    /// </summary>
    public void OnWaterBtn(){
        
        if (!isWaterActive)
        {
            var em = waterPrticl.emission;
            em.enabled = true;
            isWaterActive = true;
            waterBtn.gameObject.GetComponent<Image>().sprite = waterOnSprt;
        }

        else if (isWaterActive)
        {
            var em = waterPrticl.emission;
            em.enabled = false;
            isWaterActive = false;
            waterBtn.gameObject.GetComponent<Image>().sprite = waterOffSprt;
        }
    }

    /// <summary>
    /// Angles above 180 become negative before comparing with the limits, each step turns 0.4
    /// degrees, and only full axis deflection moves anything because the int cast truncates.
    /// </summary>
    void FixedUpdate()
    {
        if (ActiveMoveControls)
        {
            StateBody = (int)ControlFreak2.CF2Input.GetAxis(cF2BodyString);
            StateLBow = (int)ControlFreak2.CF2Input.GetAxis(cF2StateLBow);
            if (StateBody == 1)
            {
                angle = body.transform.localEulerAngles.y;
                angle = (angle > 180) ? angle - 360 : angle;
                print("MAX: " + angle);
                if (angle < maxBody)
                {
                    body.localEulerAngles += new Vector3(0, 0.4f, 0);
                }
            }

            if (StateBody == -1)
            {
                angle = body.transform.localEulerAngles.y;
                angle = (angle > 180) ? angle - 360 : angle;
                print("MIN: " + angle);
                if (angle > minBody)
                {
                    body.localEulerAngles -= new Vector3(0, 0.4f, 0);
                }
            }
            if (StateLBow == 1)
            {
                angle = lBow.transform.localEulerAngles.x;
                angle = (angle > 180) ? angle - 360 : angle;

                if (angle < maxLBow)
                {
                    lBow.localEulerAngles += new Vector3(0.4f, 0, 0);
                }
            }

            if (StateLBow == -1)
            {
                angle = lBow.transform.localEulerAngles.x;
                angle = (angle > 180) ? angle - 360 : angle;


                if (angle > minLBow)
                {


                    lBow.localEulerAngles -= new Vector3(0.4f, 0, 0);
                }
            }
        }
    }
}
