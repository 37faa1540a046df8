/*
 * Drives a crane from Control Freak 2 axes and runs a pick-and-place sequence with it. Each
 * FixedUpdate rotates the body and boom, slides the arm sections and scales the rope within set
 * limits. The index repeat walks materials: InatializePosAnim offers a material and its marker,
 * OnHook attaches it to the hook, and near the marker OnPlacingPosition detaches its children,
 * which PlacingObjects tweens onto the group's placing positions before advancing repeat. After
 * the last material, GamePlay reports level completion.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MobileCrane : MonoBehaviour
{

    [Header("Hook Controlls")]
    public float placingDistance;
    public float distance;
    public int repeat;

    bool once;
    bool once_1;
    bool once_2;
    public int counter;
    public GameObject[] materials;
    [System.Serializable]
    public struct parent
    {
        public GameObject[] PlacingPos;
    }
    /// <summary>
    /// PlacingObjects indexes childList with PlacingPos, so no PlacingPos list may be longer than
    /// its material's child count; index 0 is also the marker the material is measured against.
    /// </summary>
    public parent[] group;




    [Header("Basic Move Controlls")]
    public GameObject rcc_Ui;
    public GameObject controlsFreak;
    public GameObject trackPad;
    public List<GameObject> childList = new List<GameObject>();
    private float angle;
    private float ropeAngle;
    public Transform body;
    public Transform lBow;
    public Transform ropeRotate;
    public Transform arm2;
    public Transform arm3;

    public float minBody;
    public float maxBody;
    public float minLBow;
    public float minRope;
    public float maxLBow;
    public float maxRope;
    public float maxArmEx;
    public float minArmEx;

    public int StateBody;
    public int StateLBow;
    public int StateRope;
    public int StateArm;
    public GameObject rope;
    public GameObject hook;
    public float maxrod;
    public float minrod;
    public float currentsize;

    public Transform position;
    private float yAxis;
    private Vector3 rodsize;
    private GameObject controls;
    public string bodycontroll;
    public string LBowRotation;
    public string ropecontroll;
    public string ArmEx;
    public float RopeExtensionSpeed;
    public float RopeShortenSpeed;
    Vector3 armspeed = new Vector3(0, 0, 0.05f);
    float yAxis1;
    [Header("Sounds Settings")]
    public AudioClip bodyClip;
    public AudioSource audBody;

    void Start()
    {
        

        trackPad.SetActive(true);
        controlsFreak.SetActive(true);
        
      
        // The first material starts grabbable; InatializePosAnim enables each later collider in
        // turn.
        for (int i = 1; i < materials.Length; i++)
        {
            materials[i].GetComponent<BoxCollider>().enabled = false;
        }
        InatializePosAnim();


    }

    /// <summary>
    /// Disables the hook's collider so nothing else attaches, snaps the object onto the hook and
    /// parents it there, and records in counter how many children materials[repeat] has for
    /// OnPlacingPosition to detach.
    /// </summary>
    public void OnHook(GameObject other)
    {
        hook.GetComponent<BoxCollider>().enabled = false;
        other.gameObject.GetComponent<DOTweenAnimation>().DOKill();
        other.gameObject.transform.DOMove(new Vector3(hook.transform.position.x, hook.transform.position.y , hook.transform.position.z ),0);
        other.gameObject.transform.SetParent(hook.transform);
        counter = materials[repeat].transform.childCount;
    }

    /// <summary>
    /// Releases the material and its children and re-enables the hook for the next pick.
    /// GetChild(0) is taken each time because unparenting the first child shifts the rest down.
    /// </summary>
    public void OnPlacingPosition()
    {
        once_1 = false;

        materials[repeat].transform.parent = null;
        materials[repeat].GetComponent<BoxCollider>().enabled = false;
        hook.GetComponent<BoxCollider>().enabled = true;

        childList.Clear();
        for (int i = 0; i < counter; i++)
        {
            childList.Add(materials[repeat].transform.GetChild(0).gameObject);
            materials[repeat].transform.GetChild(0).transform.parent = null;
        }


        


        if (!once_1)
        {
            once_1 = true;

            Invoke("PlacingObjects", 0.2f);
        }

    }
   
    
    /// <summary>
    /// Hides the emptied material and its marker, tweens child i onto PlacingPos[i]'s position,
    /// rotation and scale over two seconds, then advances repeat so InatializePosAnim moves on.
    /// </summary>
    private void PlacingObjects()
    {
        materials[repeat].SetActive(false);
        group[repeat].PlacingPos[0].SetActive(false);
        for (int i = 0; i < group[repeat].PlacingPos.Length; i++)
        {
            childList[i].transform.DOMove(group[repeat].PlacingPos[i].transform.position, 2f).OnComplete(()=> {

               
            });

            childList[i].transform.DORotate(group[repeat].PlacingPos[i].transform.localEulerAngles, 2f);
            childList[i].transform.DOScale(group[repeat].PlacingPos[i].transform.localScale, 2f);
        }

        repeat++;

        InatializePosAnim();
    }


    /// <summary>
    /// Clears once_2 so FixedUpdate can trigger the next placement; past the last material it
    /// schedules GamePlay three seconds later.
    /// </summary>
    public void InatializePosAnim()
    {
        if (repeat < materials.Length)
        {

            once_2 = false;

            group[repeat].PlacingPos[0].SetActive(true);
            group[repeat].PlacingPos[0].GetComponent<DOTweenAnimation>().DOPlay();
            materials[repeat].tag = "PickMe";
            materials[repeat].GetComponent<BoxCollider>().enabled = true;
            materials[repeat].GetComponent<DOTweenAnimation>().DOPlay();
        }
        else
        {
            Invoke("GamePlay", 3f);
        }
    }

    public void GamePlay()
    {
        GameManager.instance.LevelComplete();
    }


    void FixedUpdate()
    {
        // The int cast truncates, so full deflection gives 1 but 0.7 gives 0 and no movement.
        StateBody = (int)ControlFreak2.CF2Input.GetAxis(bodycontroll);
        StateLBow = (int)ControlFreak2.CF2Input.GetAxis(LBowRotation);
        StateRope = (int)ControlFreak2.CF2Input.GetAxis(ropecontroll);
        StateArm = (int)ControlFreak2.CF2Input.GetAxis(ArmEx);
        // Past the last material distance keeps its last value, and once_2 stays set, so
        // OnPlacingPosition is not triggered again.
        if (repeat<materials.Length)
        {
            distance = Vector3.Distance(materials[repeat].transform.position, group[repeat].PlacingPos[0].transform.position);
        }
        
        if (distance<placingDistance && !once_2)
        {
            once_2 = true;
            OnPlacingPosition();
        }

        if (StateBody == 1)
        {
            // Euler angles come back in 0 to 360, so 350 becomes -10 and compares with signed
            // limits; 0.4 degrees per step is 20 degrees per second at the default 0.02 second
            // fixed step.
            angle = body.transform.localEulerAngles.y;
            angle = (angle > 180) ? angle - 360 : angle;
            if (angle < maxBody)
            {


                body.localEulerAngles += new Vector3(0, 0.4f, 0);
            }
        }

        if (StateBody == -1)
        {
            angle = body.transform.localEulerAngles.y;
            angle = (angle > 180) ? angle - 360 : angle;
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
                // Raising turns ropeRotate with the boom while ropeAngle is below minRope;
                // lowering turns both.
                if (ropeAngle < minRope)
                {
                    ropeRotate.localEulerAngles += new Vector3(0.4f, 0, 0);
                }
            }
        }
        if (StateLBow == -1)
        {
            angle = lBow.transform.localEulerAngles.x;
            angle = (angle > 180) ? angle - 360 : angle;
            if (angle > minLBow)
            {


                lBow.localEulerAngles -= new Vector3(0.4f, 0, 0);
                ropeRotate.localEulerAngles -= new Vector3(0.4f, 0, 0);
            }
        }

        // Axis 1 decreases local z, moving arm2 toward maxArmEx first and then arm3; axis -1 moves
        // arm3 back first, then arm2, up to minArmEx, 0.05 units per step.
        if (StateArm == 1)
        {
            if (arm2.localPosition.z > maxArmEx)
                arm2.localPosition -= armspeed;
            else if (arm3.localPosition.z > maxArmEx)
                arm3.localPosition -= armspeed;
        }
        if (StateArm == -1)
        {

            if (arm3.localPosition.z < minArmEx)
                arm3.localPosition += armspeed;
            else if (arm2.localPosition.z < minArmEx)
                arm2.localPosition += armspeed;
        }
        // yAxis1 starts at 0, so the rope is first lengthened; its y scale moves 0.08 per step
        // between about 1 and 13. The return ends FixedUpdate, skipping nothing as the rope blocks
        // come last.
        if ((StateRope == 1))
        {
            if (yAxis1 <= 1)
            {
                return;
            }

            yAxis1 = yAxis1 - 0.08f;


            var newYaxis = Mathf.Abs(0 - yAxis1);
            rope.transform.localScale = new Vector3(rope.transform.localScale.x, newYaxis, rope.transform.localScale.z);

        }
        if ((StateRope == -1))
        {
            if (yAxis1 >= 13)
            {
                return;
            }
            yAxis1 = yAxis1 + 0.08f;


            var newYaxis = Mathf.Abs(0 - yAxis1);
            rope.transform.localScale = new Vector3(rope.transform.localScale.x, newYaxis, rope.transform.localScale.z);

        }


    }

    
}
